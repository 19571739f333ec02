/*
 * Loads the gold table once into a dictionary keyed by level id, for lookups that give null when a
 * level is missing.
 */
using LFramework;
using System.Collections.Generic;

/// <summary>
/// 金币表的一行
/// </summary>
public class GoldConfig
{
    public int id;  //等级
    public long glod_value;  //每次击杀的金币
    public long glod_gain;  //离线收益：每10秒glod_gain/6
    public string value_expend;  //金币价值升级价格
    public string gain_expend;  //收益升级价格
}

public class GoldConfigManager
{
    public Dictionary<int, GoldConfig> dict = new Dictionary<int, GoldConfig>();

    public GoldConfigManager()
    {
    }

    /// <summary>
    /// 加载数据到内存
    /// </summary>
    public void LoadData()
    {
        List<GoldConfig> dataList = ConfigLoadManager.Load<GoldConfig>();

        for (int i = 0; i < dataList.Count; i++)
        {
            // Dictionary.Add throws on a repeated id, so two rows for the same level stop the
            // load.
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
    public GoldConfig GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
}
