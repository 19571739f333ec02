/*
 * Loads the weapon limit table into a dictionary keyed by weapon type 0 to 9, giving each weapon's
 * drop weight and its top firepower and strength levels; GetData gives null for a missing type.
 */
using LFramework;
using System.Collections.Generic;

/// <summary>
/// 武器上限表的一行
/// </summary>
public class limitConfig
{
    public int id;  //武器类型 0..9
    public int drop_probability;  //掉落权重
    public int firepower_highest;  //火力最高等级
    public int strength_highest;  //强度最高等级
}

public class limitConfigManager
{
    public Dictionary<int, limitConfig> dict = new Dictionary<int, limitConfig>();

    public limitConfigManager()
    {
    }

    /// <summary>
    /// 加载数据到内存
    /// </summary>
    public void LoadData()
    {
        List<limitConfig> dataList = ConfigLoadManager.Load<limitConfig>();

        for (int i = 0; i < dataList.Count; i++)
        {
            // Add throws on a repeated weapon id, which stops the load.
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
    public limitConfig GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
}
