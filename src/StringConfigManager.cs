/*
 * Keeps string config rows in memory keyed by id, filled by LoadData from ConfigLoadManager.Load.
 */
using LFramework;
using System.Collections.Generic;
using UnityEngine;

public class StringConfigManager
{
    public Dictionary<int, StringConfig> dict = new Dictionary<int, StringConfig>();

    public StringConfigManager()
    {
    }

    /// <summary>
    /// 加载数据到内存
    /// </summary>
    public void LoadData()
    {
        List<StringConfig> dataList = ConfigLoadManager.Load<StringConfig>();

        for (int i = 0; i < dataList.Count; i++)
        {
            // A duplicate id makes Dictionary.Add throw, so calling LoadData again with the same
            // data throws.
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
    public StringConfig GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        // Unknown ids return null instead of throwing.
        return null;
    }
}
