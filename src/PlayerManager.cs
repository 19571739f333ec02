/*
 * Creates, pools and arms the player's plane. Create takes a pooled Player under the prefab's
 * name, or loads one from Resources under "Player/", and stores it in player. CreateWuQi then
 * builds the weapon prefab under "WuQi/", places it just below that plane and makes it follow it,
 * destroying any earlier weapon first. RefreshWuQi picks the weapon type from the saved pool entry
 * at FUWUQI_ID. RandomGetWuQi and GetConfigWuQi read loaded config tables to roll a weapon type,
 * or to build strength, firepower and cost values for a level.
 */
using UnityEngine;
using System.Collections.Generic;
using LFramework;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager _instance;

    public static PlayerManager Instance
    {
        get
        {
            return _instance;
        }

    }

    public Player player; //飞机
    public WuQi wuQi; //武器

    /// <summary>
    /// Scratch references, set during one Create or CreateWuQi call and cleared before it returns.
    /// </summary>
    GameObject _tempPlayerObject;  // 临时的飞机对象
    Player _tempPlayer;  // 临时的飞机对象
    GameObject _tempWuQiObject;  // 临时的武器对象
    WuQi _tempWuQi;  // 临时的武器对象
    int _orderInLayer = 1000;  //渲染层

    string _playerPath = "Player/";  //飞机路径
    /// <summary>
    /// Keyed by GameObject name; Create names each instance after its prefab so that Recycle files
    /// it under the same key.
    /// </summary>
    Dictionary<string, List<Player>> _playerPool = new Dictionary<string, List<Player>>();  //飞机池

    string _wuQiPath = "WuQi/";  //武器路径

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Each half is skipped on its own when its object is missing.
    /// </summary>
    public void SetShot(bool p_active)
    {
        if (player != null)
        {
            player.SetShot(p_active);
        }
        if (wuQi != null)
        {
            wuQi.WuQiActive(p_active);
        }

    }

    /// <summary>  创建飞机 </summary>
    public void Create(PlayerType p_type, Vector3 p_pos)
    {
        string name = string.Empty;
        // Only Player1 maps to a prefab name, and the pool key is that same name.
        switch (p_type)
        {
            case PlayerType.Player1:
                name = "PlayerWithShot";
                break;
        }
        // A pool miss instantiates a fresh prefab and renames it, dropping Unity's "(Clone)"
        // suffix so the pool key matches.
        if (!_playerPool.ContainsKey(name) || _playerPool[name].Count <= 0)
        {
            _tempPlayerObject = Instantiate(Resources.Load(_playerPath + name)) as GameObject;
            _tempPlayerObject.name = name;
            _tempPlayerObject.transform.position = p_pos;
            _tempPlayer = _tempPlayerObject.GetComponent<Player>();
            _tempPlayerObject = null;
        }
        else
        {
            // A pool hit reuses the oldest pooled plane, takes it out of the list and reactivates
            // it at the new position.
            _tempPlayer = _playerPool[name][0];
            _playerPool[name].RemoveAt(0);
            _tempPlayer.transform.position = p_pos;
            _tempPlayer.gameObject.SetActive(true);
        }

        // Only Player1 is stored in player; for other types the player field keeps its previous
        // value.
        switch (p_type)
        {
            case PlayerType.Player1:
                player = _tempPlayer;
                _tempPlayer = null;
                break;
        }
    }

    /// <summary> 回收飞机 </summary>
    public void Recycle(Player p_player)
    {
        // The player field is not cleared here, so it still refers to the now inactive plane.
        p_player.gameObject.SetActive(false);
        if (!_playerPool.ContainsKey(p_player.name))
        {
            _playerPool.Add(p_player.name, new List<Player>());
        }
        _playerPool[p_player.name].Add(p_player);
    }

    /// <summary>  刷新武器 </summary>
    public void RefreshWuQi()
    {
        if (wuQi != null)
        {
            Destroy(wuQi.gameObject);
        }
        // FUWUQI_ID must index an existing pool entry, and its PROPERTY_TYPE number is cast
        // straight to WuQiType.
        Instance.CreateWuQi((WuQiType)GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_TYPE);
    }

    /// <summary>  创建武器 </summary>
    public void CreateWuQi(WuQiType p_type)
    {
        // Without a plane it logs and returns, leaving any existing weapon untouched.
        if (player == null)
        {
            Debug.LogError("没有飞机");
            return;
        }
        if (wuQi != null)
        {
            Destroy(wuQi.gameObject);
        }

        string name = string.Empty;
        switch (p_type)
        {
            case WuQiType.WuQI01:
                name = "WuQi001";
                break;
            case WuQiType.WuQI02:
                name = "WuQi002";
                break;
            case WuQiType.WuQI03:
                name = "WuQi003";
                break;
            case WuQiType.WuQI04:
                name = "WuQi004";
                break;
            case WuQiType.WuQI05:
                name = "WuQi005";
                break;
            case WuQiType.WuQI06:
                name = "WuQi006";
                break;
            case WuQiType.WuQI07:
                name = "WuQi007";
                break;
            case WuQiType.WuQI08:
                name = "WuQi008";
                break;
            case WuQiType.WuQI09:
                name = "WuQi009";
                break;
            case WuQiType.WuQI10:
                name = "WuQi010";
                break;
        }


        _tempWuQiObject = Instantiate(Resources.Load(_wuQiPath + name)) as GameObject;
        _tempWuQi = _tempWuQiObject.GetComponent<WuQi>();
        // Placed 0.5 units below the plane and given the plane's transform as the target it
        // follows.
        _tempWuQi.transform.position = player.transform.position - new Vector3(0, 0.5f, 0);
        _tempWuQi.followtarget = player.transform;
        wuQi = _tempWuQi;
        _tempWuQiObject = null;
    }

    /// <summary>  随机获得一个武器类型  </summary>
    public WuQiType RandomGetWuQi()
    {
        // Returned when no entry is picked, for example when all six weights are zero, since
        // Random.Range(0, 0) gives 0 and 0 < 0 fails.
        WuQiType wuqiType = WuQiType.WuQI01;

        // Weighted roll over config entries 0 to 5 only. Example: weights 10, 20, 30, 0, 0, 40
        // give a total of 100 and r from 0 to 99; r = 25 fails at running sum 10 and passes at 30,
        // so type 1 is returned.
        int maxWeight = 0;  //总权重
        for (int i = 0; i < 6; i++)
        {
            maxWeight += ConfigLoadManager.limitConfigM.dict[i].drop_probability;
        }
        int r = UnityEngine.Random.Range(0, maxWeight);
        int weight = 0;
        for (int i = 0; i < 6; i++)
        {
            weight += ConfigLoadManager.limitConfigM.dict[i].drop_probability;
            if (r < weight)
            {
                wuqiType = (WuQiType)i;
                break;
            }
        }

        return wuqiType;
    }


    /// <summary> 获得配置文件里武器的性能 </summary>
    public ConfigFuWuQi GetConfigWuQi(int p_type, int p_lv)
    {
        // Casts the int straight to WuQiType, so 0 is the first weapon type.
        return GetConfigWuQi((WuQiType)p_type, p_lv);
    }
    /// <summary> 获得配置文件里武器的性能 </summary>
    public ConfigFuWuQi GetConfigWuQi(WuQiType p_type, int p_lv)
    {
        ConfigFuWuQi config = null;
        // One arms row per level, with columns suffixed 0 to 9 in weapon order.
        armsConfig data = ConfigLoadManager.armsConfigM.GetData(p_lv);
        // A type without a case returns null.
        switch (p_type)
        {
            case WuQiType.WuQI01:
                config = new ConfigFuWuQi(data.strength0, data.firepower0, data.strength_expend0, data.firepower_expend0);
                break;
            case WuQiType.WuQI02:
                config = new ConfigFuWuQi(data.strength1, data.firepower1, data.strength_expend1, data.firepower_expend1);
                break;
            case WuQiType.WuQI03:
                config = new ConfigFuWuQi(data.strength2, data.firepower2, data.strength_expend2, data.firepower_expend2);
                break;
            case WuQiType.WuQI04:
                config = new ConfigFuWuQi(data.strength3, data.firepower3, data.strength_expend3, data.firepower_expend3);
                break;
            case WuQiType.WuQI05:
                config = new ConfigFuWuQi(data.strength4, data.firepower4, data.strength_expend4, data.firepower_expend4);
                break;
            case WuQiType.WuQI06:
                config = new ConfigFuWuQi(data.strength5, data.firepower5, data.strength_expend5, data.firepower_expend5);
                break;
            case WuQiType.WuQI07:
                config = new ConfigFuWuQi(data.strength6, data.firepower6, data.strength_expend6, data.firepower_expend6);
                break;
            // 攻守兼备没有火力，所以用个‘0’替代
            case WuQiType.WuQI08:
                config = new ConfigFuWuQi(data.strength7, "0", data.strength_expend7, "0");
                break;
            case WuQiType.WuQI09:
                config = new ConfigFuWuQi(data.strength8, data.firepower8, data.strength_expend8, data.firepower_expend8);
                break;
            case WuQiType.WuQI10:
                config = new ConfigFuWuQi(data.strength9, data.firepower9, data.strength_expend9, data.firepower_expend9);
                break;
        }
        return config;
    }




}

/// <summary>  武器可配置类  </summary>
public class ConfigFuWuQi
{
    public string price_shotSpeed;
    public string price_atk;
    public string shotSpeed;
    public string atk;
    /// <summary>
    /// GetConfigWuQi passes strength as shotSpeed, firepower as atk, and the two expend columns as
    /// their prices, in that argument order.
    /// </summary>
    public ConfigFuWuQi(string p_shotSpeed, string p_atk, string p_price_shotSpeed, string p_price_atk)
    {

        this.shotSpeed = p_shotSpeed;
        this.atk = p_atk;
        this.price_shotSpeed = p_price_shotSpeed;
        this.price_atk = p_price_atk;
    }

}
