/*
 * Keeps the player's saved state in one GameData object owned by the GameDataManager singleton,
 * and writes it to or reads it from an XML file through XmlSaver. Awake sets the singleton, builds
 * default data, stamps the device identifier as its key, then calls Load. Load replaces the
 * defaults only when a stored file carries the same key, and writes the defaults out when no file
 * exists. The box and currency setters in GameData raise events on GameDataManager.Instance each
 * time they are set, so the manager must exist before any GameData is built.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LFramework;


/// <summary>
/// One owned weapon entry. The parameterless constructor leaves PROPERTY_TYPE at 0 and hasProperty
/// null.
/// </summary>
public class FuWuQiProperty
{

    /// <summary>
    /// PlayerManager.RefreshWuQi casts this straight to WuQiType, and Awake seeds it in the range 0
    /// to 5.
    /// </summary>
    public int PROPERTY_TYPE;  //飞机类型
    public int[] hasProperty;  //道具拥有的技能
    public int PROPERTY_ATK_LV = 1; //火力等级
    public int PROPERTY_STRENGTH_LV = 1; //强度等级
    public int PROPERTY_COST_LV = 1; //耗量等级
    public int PROPERTY_EARNINGS_LV = 1; //收益等级
    public string PROPERTY_SELL_PRICE = "500"; //出售价格
    public FuWuQiProperty() { }
    public FuWuQiProperty(int p_type, int[] p_hasProperty)
    {
        PROPERTY_TYPE = p_type;
        hasProperty = p_hasProperty;
    }
}


/// <summary> 游戏数据 </summary>
public class GameData
{
    public string key;  //随机生成的Key
    public DateTime TIME_GET_GOLD_LAST;

    /// <summary>
    /// Index into FUWUQI_POOL of the weapon in use, so it must stay below the pool's count.
    /// </summary>
    public int FUWUQI_ID;  //拥有的武器情况
    public List<FuWuQiProperty> FUWUQI_POOL;  //拥有的武器情况
    public List<int> FUWUQI_NEW_POOL;  //拥有的武器情况（若是最新获得武器，会保存下来）


    public int PLAYER_SHOTSPEED_LV = 1; //飞机射速等级
    public int PLAYER_ATK_LV = 1; //飞机火力等级

    public int REMOVE_ADS;  //去广告 int:1去广告，0还是广告
    public int[] teach = new int[8];  //教程 int:1教过，0没有教过 int[0]是第一关的教程；int[1]是第二关的教程


    public int SWITCH_SHOT_SHAKE = 0; //震动开关（1开，0关）

    public int CURRENT_LEVEL_COUNT; //关卡 当前闯关

    public int UNLOCK_LEVEL_COUNT; //关卡 解锁关卡

    /// <summary>
    /// FUWUQI_POOL is left null here, and GameDataManager.Awake creates and seeds it after Load.
    /// </summary>
    public GameData()
    {
        this.TIME_GET_GOLD_LAST = DateTime.Now;
        SWITCH_SHOT_SHAKE = 0;
        // These counts go through their property setters, so each assignment already fires its
        // event on GameDataManager.Instance.
        GOLD_COUNT = "0";
        TICKETS_COUNT = "100";
        DIAMOND_COUNT = "0";
        CURRENT_LEVEL_COUNT = 1;
        UNLOCK_LEVEL_COUNT = 1;
        PLAYER_SHOTSPEED_LV = 1;
        PLAYER_ATK_LV = 1;
        FUWUQI_ID = 0;
        FUWUQI_NEW_POOL = new List<int>();
    }

    int _BOX_COUNT;  //可开启宝箱个数
    public int BOX_COUNT
    {
        get
        {
            return _BOX_COUNT;
        }
        set
        {
            // The event fires on every assignment, even when the value is unchanged.
            _BOX_COUNT = value;
            GameDataManager.Instance.event_box_count.SendEvent();
        }
    }

    // Money
    private string _GOLD_COUNT;  //当前金币
    public string GOLD_COUNT
    {
        get
        {
            return _GOLD_COUNT;
        }
        set
        {
            // Counts are kept as strings, so any arithmetic on them happens in the caller.
            _GOLD_COUNT = value;
            GameDataManager.Instance.event_gold_count.SendEvent();

        }
    }

    private string _TICKETS_COUNT;  //当前爆破兰
    public string TICKETS_COUNT
    {
        get
        {
            return _TICKETS_COUNT;
        }
        set
        {
            _TICKETS_COUNT = value;
            GameDataManager.Instance.event_tickets_count.SendEvent();
        }
    }


    private string _DIAMOND_COUNT;  //当前钻石
    public string DIAMOND_COUNT
    {
        get
        {
            return _DIAMOND_COUNT;
        }
        set
        {
            _DIAMOND_COUNT = value;
            GameDataManager.Instance.event_diamond_count.SendEvent();
        }
    }


}


public class GameDataManager : MonoBehaviour
{
    static GameDataManager _instance;
    public static GameDataManager Instance
    {
        get
        {
            return _instance;
        }

    }

    public GameData gameData;

    public FreeEventListener event_box_count = new FreeEventListener();
    public FreeEventListener event_gold_count = new FreeEventListener();
    public FreeEventListener event_diamond_count = new FreeEventListener();
    public FreeEventListener event_tickets_count = new FreeEventListener();


    /// <summary>
    /// Load and Save both build the path from this name, so a different name starts from defaults
    /// and leaves older files unread.
    /// </summary>
    string dataFileName = "PlaneData8.dat";
    XmlSaver xs = new XmlSaver();

    public void Awake()
    {
        // Must come before new GameData(), whose constructor calls setters that read Instance.
        _instance = this;
        gameData = new GameData();
        // Load keeps a stored file only if its key equals this value, so a save copied from
        // another device is ignored.
        gameData.key = SystemInfo.deviceUniqueIdentifier;  //设备ID
        Load();
        // Random.Range with ints excludes the upper bound, so the seeded type is 0 to 5, and new
        // int[1] gives one skill slot holding 0.
        if (gameData.FUWUQI_POOL == null || gameData.FUWUQI_POOL.Count <= 0)
        {
            gameData.FUWUQI_POOL = new List<FuWuQiProperty>();
            gameData.FUWUQI_POOL.Add(new FuWuQiProperty(UnityEngine.Random.Range(0, 6), new int[1]));
        }
    }

    /// <summary> 序列化为XML数据文件 </summary>
    public void Save()
    {
        string filepath = GetDataPath() + "/" + dataFileName;
        string dataStr = xs.SerializeObject(gameData, typeof(GameData));
        xs.CreateXML(filepath, dataStr);
    }

    /// <summary> 反序列化XML数据文件 </summary>
    public void Load()
    {
        string filepath = GetDataPath() + "/" + dataFileName;
        if (xs.hasFile(filepath))
        {
            string data = xs.LoadXML(filepath);
            GameData jl = xs.DeserializeObject(data, typeof(GameData)) as GameData;

            // On a key mismatch the defaults stay in memory, and the stored file is left as it is
            // until the next Save.
            if (jl.key == gameData.key)
            {
                gameData = jl;
            }
        }
        else
        {
            if (gameData != null)
            {
                Save();
            }

        }

    }

    /// <summary>
    /// iOS and Android use persistentDataPath, and every other platform writes next to the
    /// application's data folder.
    /// </summary>
    static string GetDataPath()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return Application.persistentDataPath;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            return Application.persistentDataPath;
        }
        return Application.dataPath;
    }

}
