/*
 * Keeps player config rows in memory keyed by id once LoadData fills the map from
 * ConfigLoadManager.Load; lookups by id then test for a row or return it.
 */
using LFramework;
using System.Collections.Generic;
using UnityEngine;

public class PlayerConfig
{
    public int id;
    public float shotSpeed;
    public int bulletCount;
    public string shotPrice;
    public string atk;
    public string atkPrice;

}

public class PlayerConfigManager
{
    public Dictionary<int, PlayerConfig> dict = new Dictionary<int, PlayerConfig>();

    public PlayerConfigManager()
    {
    }

    /// <summary>
    /// 加载数据到内存
    /// </summary>
    public void LoadData()
    {
        List<PlayerConfig> dataList = ConfigLoadManager.Load<PlayerConfig>();

        for (int i = 0; i < dataList.Count; i++)
        {
            // Dictionary.Add throws on a duplicate id, so a repeated id in the data or a second
            // LoadData call ends loading with an exception.
            dict.Add(dataList[i].id, dataList[i]);
        }
    }

    /// <summary>
    /// 判断是否有数据
    /// </summary>
    /// <param name="id">Id.</param>
    public bool JudgeHasData(int id)
    {
        return dict.ContainsKey(id);
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    /// <param name="id">Id.</param>
    public PlayerConfig GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        // A missing id gives null rather than an exception.
        return null;
    }
}
