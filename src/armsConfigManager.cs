/*
 * Loads the weapon table into a dictionary keyed by level. Each row holds, for every weapon index,
 * its strength and firepower values and their upgrade prices as strings. Lookups give null when a
 * level is missing.
 */
using LFramework;
using System.Collections.Generic;

/// <summary>
/// 武器表的一行：每个等级一行，列后缀是武器序号
/// </summary>
public class armsConfig
{
    public int id;  //等级
    /// <summary>
    /// The table header must spell these names exactly, since ConfigLoadManager matches columns to
    /// fields by name; a column with no field here is ignored.
    /// </summary>
    public string strength0;  //强度，后缀是武器序号
    public string strength1;
    public string strength2;
    public string strength3;
    public string strength4;
    public string strength5;
    public string strength6;
    public string strength7;
    public string strength8;
    public string strength9;
    /// <summary>
    /// There is no firepower7 or firepower_expend7, so weapon index 7 has no firepower column, and
    /// a table column by that name would be ignored.
    /// </summary>
    public string firepower0;  //火力（武器8没有火力）
    public string firepower1;
    public string firepower2;
    public string firepower3;
    public string firepower4;
    public string firepower5;
    public string firepower6;
    public string firepower8;
    public string firepower9;
    public string strength_expend0;  //强度升级价格
    public string strength_expend1;
    public string strength_expend2;
    public string strength_expend3;
    public string strength_expend4;
    public string strength_expend5;
    public string strength_expend6;
    public string strength_expend7;
    public string strength_expend8;
    public string strength_expend9;
    public string firepower_expend0;  //火力升级价格
    public string firepower_expend1;
    public string firepower_expend2;
    public string firepower_expend3;
    public string firepower_expend4;
    public string firepower_expend5;
    public string firepower_expend6;
    public string firepower_expend8;
    public string firepower_expend9;
}

public class armsConfigManager
{
    public Dictionary<int, armsConfig> dict = new Dictionary<int, armsConfig>();

    public armsConfigManager()
    {
    }

    /// <summary>
    /// 加载数据到内存
    /// </summary>
    public void LoadData()
    {
        List<armsConfig> dataList = ConfigLoadManager.Load<armsConfig>();

        for (int i = 0; i < dataList.Count; i++)
        {
            // Add throws on a repeated level id, which stops the load.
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
    public armsConfig GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
}
