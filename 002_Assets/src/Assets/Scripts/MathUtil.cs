using UnityEngine;

/// <summary>
/// 角度、朝向与插值的小工具
/// </summary>
public static class MathUtil
{
    /// <summary>
    /// 把角度折算到 (-180, 180]
    /// </summary>
    public static float WrapDegrees(float degrees)
    {
        degrees = Mathf.Repeat(degrees, 360f);
        if (degrees > 180f)
        {
            degrees -= 360f;
        }
        return degrees;
    }

    /// <summary>
    /// 从 from 转到 to 的最短方向：1 逆时针（角度增大），-1 顺时针，0 已对准
    /// </summary>
    public static float RotationDir(float from, float to)
    {
        float delta = WrapDegrees(to - from);
        if (delta > 0f)
        {
            return 1f;
        }
        if (delta < 0f)
        {
            return -1f;
        }
        return 0f;
    }

    /// <summary>
    /// 水平朝向（绕 y 轴的角度，z 轴正方向为 0）
    /// </summary>
    public static float Heading(Vector3 direction)
    {
        return Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
    }

    public static Vector3 HeadingToVector3(float heading)
    {
        float rad = heading * Mathf.Deg2Rad;
        return new Vector3(Mathf.Sin(rad), 0f, Mathf.Cos(rad));
    }

    /// <summary>
    /// 向量与水平面的夹角，向上为正
    /// </summary>
    public static float Pitch(Vector3 direction)
    {
        float horizontal = Mathf.Sqrt(direction.x * direction.x + direction.z * direction.z);
        return Mathf.Atan2(direction.y, horizontal) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// 两端缓和的插值
    /// </summary>
    public static float SmoothLerp(float from, float to, float t)
    {
        t = Mathf.Clamp01(t);
        t = t * t * (3f - 2f * t);
        return from + (to - from) * t;
    }

    /// <summary>
    /// 起步快、到达时减速的插值
    /// </summary>
    public static float SmoothLerpTo(float from, float to, float t)
    {
        t = Mathf.Clamp01(t);
        t = Mathf.Sin(t * Mathf.PI * 0.5f);
        return from + (to - from) * t;
    }

    public static Vector3 SmoothStep(Vector3 from, Vector3 to, float t)
    {
        return new Vector3(Mathf.SmoothStep(from.x, to.x, t),
                           Mathf.SmoothStep(from.y, to.y, t),
                           Mathf.SmoothStep(from.z, to.z, t));
    }

    /// <summary>
    /// 把 value 从 [inMin, inMax] 线性映射到 [outMin, outMax]，超出范围取端点
    /// </summary>
    public static float ClampScale(float value, float inMin, float inMax, float outMin, float outMax)
    {
        if (Mathf.Abs(inMax - inMin) < 1E-06f)
        {
            return value < inMin ? outMin : outMax;
        }
        float t = Mathf.Clamp01((value - inMin) / (inMax - inMin));
        return outMin + (outMax - outMin) * t;
    }
}
