using UnityEngine;

/// <summary>
/// 根据机器配置（内存、显存）决定画质等级，游戏各处按等级削减效果
/// </summary>
public class PerformanceManager
{
    /// <summary>
    /// 画质等级，由低到高，可作下标 (0..3)
    /// </summary>
    public enum PerformanceLevel
    {
        Lowest = 0,
        Low = 1,
        Medium = 2,
        High = 3,
    }

    // 各等级所需的最少系统内存（MB）
    private static readonly int[] MinSystemMemory = new int[] { 0, 768, 1536, 2560 };

    // 各等级所需的最少显存（MB）；显存未知（0）时不作限制
    private static readonly int[] MinGraphicsMemory = new int[] { 0, 64, 128, 256 };

    private PerformanceLevel mLevel = PerformanceLevel.Lowest;
    private bool isInit = false;

    public void Init()
    {
        int systemMemory = SystemInfo.systemMemorySize;
        int graphicsMemory = SystemInfo.graphicsMemorySize;

        int level = 0;
        for (int i = MinSystemMemory.Length - 1; i > 0; i--)
        {
            if (systemMemory >= MinSystemMemory[i] &&
                (graphicsMemory <= 0 || graphicsMemory >= MinGraphicsMemory[i]))
            {
                level = i;
                break;
            }
        }
        mLevel = (PerformanceLevel)level;
        isInit = true;
        Debug.Log("Performance level " + mLevel + " (memory " + systemMemory + "MB, graphics " + graphicsMemory + "MB)");
    }

    public PerformanceLevel GetCurrentPerFormanceLevel()
    {
        if (!isInit)
        {
            Init();
        }
        return mLevel;
    }
}
