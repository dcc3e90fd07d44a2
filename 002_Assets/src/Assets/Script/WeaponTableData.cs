using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一件武器（或载具、夜视仪）的全部数据：基础数据行加各升级部件的逐级数据行。
/// WeaponData 表中同一 tableName 的行属于同一件武器：
/// weaponDataType 为 BaseData 的行是基础数据；其余行按 weaponDataType 归入升级部件
/// （DamageUpgrade 为部件 0 …… FrequencyUpgrade 为部件 9），同一部件的行按表中先后依次为第 1、2、3…级。
/// 升级行里的数值是该级带来的增量，当前数据 = 基础数据 + 已升级各级的增量。
/// </summary>
public class WeaponTableData
{
    /// <summary>
    /// 武器状态里最多可记录的部件数（PlayerDataManager.GetUpgrade 每部件 4 位）
    /// </summary>
    private const int PartCount = 12;

    private WeaponData mBaseData;
    private List<WeaponData>[] mUpdateLists;

    private WeaponTableData(WeaponData baseData)
    {
        mBaseData = baseData;
        mUpdateLists = new List<WeaponData>[PartCount];
        for (int i = 0; i < PartCount; i++)
        {
            mUpdateLists[i] = new List<WeaponData>();
        }
    }

    public WeaponData BaseData
    {
        get { return mBaseData; }
    }

    /// <summary>
    /// 按玩家保存的武器状态算出的当前数据
    /// </summary>
    public WeaponData CurrentData
    {
        get { return GetUpgradeData(PlayerDataManager.GetWeaponState(mBaseData.tableName)); }
    }

    /// <summary>
    /// 按给定的武器状态（是否拥有 + 各部件等级）算出数据
    /// </summary>
    public WeaponData GetUpgradeData(long state)
    {
        WeaponData data = mBaseData.Copy();
        for (int i = 0; i < PartCount; i++)
        {
            int level = Mathf.Min(PlayerDataManager.GetUpgrade(state, i), mUpdateLists[i].Count);
            for (int j = 0; j < level; j++)
            {
                AddUpgrade(data, mUpdateLists[i][j]);
            }
        }
        return data;
    }

    /// <summary>
    /// 所有部件升满后的数据
    /// </summary>
    public WeaponData GetMaxData()
    {
        WeaponData data = mBaseData.Copy();
        for (int i = 0; i < PartCount; i++)
        {
            for (int j = 0; j < mUpdateLists[i].Count; j++)
            {
                AddUpgrade(data, mUpdateLists[i][j]);
            }
        }
        return data;
    }

    /// <summary>
    /// 部件 index 的全部升级行（没有该部件时为空表）
    /// </summary>
    public List<WeaponData> GetUpdateWeaponList(int index)
    {
        if (index < 0 || index >= PartCount)
        {
            return new List<WeaponData>();
        }
        return mUpdateLists[index];
    }

    /// <summary>
    /// 部件 index 第 level 级（从 1 起）的升级行；没有这一级时为 null
    /// </summary>
    public WeaponData GetUpdateWeaponData(int index, int level)
    {
        List<WeaponData> list = GetUpdateWeaponList(index);
        if (level < 1 || level > list.Count)
        {
            return null;
        }
        return list[level - 1];
    }

    /// <summary>
    /// 部件 index 升级时是否换装部件模型
    /// </summary>
    public bool GetUpdatePartState(int index)
    {
        List<WeaponData> list = GetUpdateWeaponList(index);
        return list.Count > 0 && list[0].isNeedUpdatePart;
    }

    /// <summary>
    /// 按保存的状态，所有部件是否都已升到最高级
    /// </summary>
    public bool IsUpgradeFinishData()
    {
        long state = PlayerDataManager.GetWeaponState(mBaseData.tableName);
        for (int i = 0; i < PartCount; i++)
        {
            if (PlayerDataManager.GetUpgrade(state, i) < mUpdateLists[i].Count)
            {
                return false;
            }
        }
        return true;
    }

    private static void AddUpgrade(WeaponData data, WeaponData upgrade)
    {
        data.damage += upgrade.damage;
        data.Shake += upgrade.Shake;
        data.shock += upgrade.shock;
        data.minPower += upgrade.minPower;
        data.maxPower += upgrade.maxPower;
        data.magazineCapacity += upgrade.magazineCapacity;
        data.loadSpeed += upgrade.loadSpeed;
        data.Quality += upgrade.Quality;
        data.batteryLife += upgrade.batteryLife;
        data.PutOnTime += upgrade.PutOnTime;
        data.frequency += upgrade.frequency;
    }

    /// <summary>
    /// 把 WeaponData 表的行按 tableName 组成各件武器；names 按类型列出各武器的 tableName（表中先后）
    /// </summary>
    public static Dictionary<string, WeaponTableData> GetAllTables(List<WeaponData> list, out Dictionary<WeaponData.WeaponType, List<string>> names)
    {
        Dictionary<string, WeaponTableData> tables = new Dictionary<string, WeaponTableData>();
        names = new Dictionary<WeaponData.WeaponType, List<string>>();
        foreach (WeaponData.WeaponType type in Enum.GetValues(typeof(WeaponData.WeaponType)))
        {
            names[type] = new List<string>();
        }
        if (list == null)
        {
            return tables;
        }

        // 先建基础行，升级行可以写在基础行之前或之后
        for (int i = 0; i < list.Count; i++)
        {
            WeaponData data = list[i];
            if (data.weaponDataType != WeaponData.WeaponDataType.BaseData || string.IsNullOrEmpty(data.tableName))
            {
                continue;
            }
            if (tables.ContainsKey(data.tableName))
            {
                Debug.LogError("WeaponData: two base rows for " + data.tableName);
                continue;
            }
            tables.Add(data.tableName, new WeaponTableData(data));
            names[WeaponData.GetType(data.weaponType)].Add(data.tableName);
            // 特价：discountType 0、1、2 即 DisCount1、DisCount2、DisCount3 周的特价列表（UISpecialStore）
            if (data.discountType > -1)
            {
                names[WeaponData.WeaponType.DisCount1 + data.discountType].Add(data.tableName);
            }
        }

        for (int i = 0; i < list.Count; i++)
        {
            WeaponData data = list[i];
            if (data.weaponDataType == WeaponData.WeaponDataType.BaseData || string.IsNullOrEmpty(data.tableName))
            {
                continue;
            }
            WeaponTableData table;
            int part = (int)data.weaponDataType - 1;
            if (!tables.TryGetValue(data.tableName, out table))
            {
                Debug.LogError("WeaponData: upgrade row without base row " + data.tableName);
                continue;
            }
            if (part < 0 || part >= PartCount)
            {
                Debug.LogError("WeaponData: bad upgrade type " + data.weaponDataType + " in " + data.tableName);
                continue;
            }
            table.mUpdateLists[part].Add(data);
        }
        return tables;
    }
}
