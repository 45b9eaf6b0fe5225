/*
 * Holds level entries keyed by level number; subclasses fill the table in InitConfig and callers
 * look entries up by level or read the count.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseConfig
{
    protected Dictionary<int, LevelData> Config = new Dictionary<int, LevelData>();
    public BaseConfig()
    {

    }

    /// <summary>
    /// 初始化配置表数据
    /// </summary>
    public virtual void InitConfig()
    {

    }

    /// <summary>
    /// 获取当前关卡数据，简化代码
    /// </summary>
    /// <returns></returns>
    public LevelData GetLevelDataWitchLevel(int _Level)
    {
        // Throws KeyNotFoundException for a level not in the table.
        return Config[_Level];
    }

    /// <summary>
    /// 获取数量
    /// </summary>
    /// <returns></returns>
    public int GetLevelCount()
    {
        return Config.Count;
    }
}
