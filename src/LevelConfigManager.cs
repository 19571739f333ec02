using LFramework;
using System.Collections.Generic;

/// <summary>
/// 关卡表的一行
/// </summary>
public class LevelConfig
{
    public int id;  //关卡
    public string foeid;  //敌人种类，如"1,2,5"
    public int Number;  //波数
    public int bossid;  //Boss的EnemyType，0没有Boss
    /// <summary>
    /// Kept as text; Load copies string cells untrimmed, so stray spaces stay in the value.
    /// </summary>
    public string blood_total;  //总血量
    public string blood_low;  //单个敌人最低血量
    public string blood_high;  //单个敌人最高血量
    public int Probability;  //每次击杀掉落道具的百分比概率
}

public class LevelConfigManager
{
    public Dictionary<int, LevelConfig> dict = new Dictionary<int, LevelConfig>();

    public LevelConfigManager()
    {
    }

    /// <summary>
    /// 加载数据到内存
    /// </summary>
    public void LoadData()
    {
        List<LevelConfig> dataList = ConfigLoadManager.Load<LevelConfig>();

        for (int i = 0; i < dataList.Count; i++)
        {
            // Dictionary.Add throws on a repeated level id.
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
    public LevelConfig GetData(int id)
    {
        // An unknown level gives null rather than throwing.
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
}
