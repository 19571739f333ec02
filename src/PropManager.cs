/*
 * Spawns and pools pickups and tracks which timed effects are active. Create maps a PropType to a
 * prefab under Resources "Prop/", reuses a pooled instance when one exists, adds it to _propCache
 * and starts its motion. GetProp records the type in _hasProp, tells the buff timer view,
 * refreshes the plane for bullet and fire-rate types, and schedules the matching End_ method after
 * _propDuration seconds. Each End_ method removes its type and, where needed, refreshes the plane
 * again. Other code checks effects with ContainProp, and ClearAllProp recycles every live pickup
 * and cancels all pending expiries.
 */
using UnityEngine;
using System.Collections.Generic;
using LFramework;

/// <summary>  道具管理器  </summary>
public class PropManager : MonoBehaviour
{
    static PropManager _instance;
    public static PropManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Keeps the box pickup to one at a time; only ClearAllProp sets it back to zero.
    /// </summary>
    int _propBoxCount;  //箱子道具的个数
    public int fanBei_count_shotSpeed;  //翻倍的个数

    GameObject _tempPropObject;  //单个对象
    Prop _tempProp;  //单个道具
    List<Prop> _propCache = new List<Prop>();  //缓存 
    List<PropType> _hasProp = new List<PropType>();  //含有的道具

    /// <summary>
    /// Seconds each timed effect lasts after its latest pickup.
    /// </summary>
    int _propDuration = 10;  //道具的持续时间

    /// <summary>
    /// Applied only when a new instance is built; pooled instances keep the order they already
    /// have.
    /// </summary>
    int orderInLayer = 100; //渲染层级
    string _propPath = "Prop/";
    Dictionary<string, List<Prop>> _propPool = new Dictionary<string, List<Prop>>();

    void Awake()
    {
        _instance = this;
    }

    /// <summary>  清除所有道具 </summary>
    public void ClearAllProp()
    {
        _propBoxCount = 0;  //箱子个数填0
        // Walks backwards because Recycle removes each entry from _propCache.
        for (int i = _propCache.Count - 1; i >= 0; i--)
        {
            Recycle(_propCache[i]);
        }

        PropClear();
    }

    /// <summary>  是否包含道具 </summary>
    public bool ContainProp(PropType p_type)
    {
        return _hasProp.Contains(p_type);
    }

    /// <summary>  清除道具指示器  </summary>
    public void PropClear()
    {
        // Cancelling every pending expiry keeps an old timer from later removing a type that is
        // picked up again after the clear.
        _hasProp.Clear();
        if (IsInvoking("End_HuoLi_QiangHua"))
        {
            CancelInvoke("End_HuoLi_QiangHua");
        }
        if (IsInvoking("End_ShotSpeed_FanBei"))
        {
            CancelInvoke("End_ShotSpeed_FanBei");
        }
        if (IsInvoking("End_EnemySpeed_XueRuo"))
        {
            CancelInvoke("End_EnemySpeed_XueRuo");
        }
        if (IsInvoking("End_ZhaoHuanDuiYou"))
        {
            CancelInvoke("End_ZhaoHuanDuiYou");
        }
        if (IsInvoking("End_DianShiChengJin"))
        {
            CancelInvoke("End_DianShiChengJin");
        }
        if (IsInvoking("End_DongLiSuoJian"))
        {
            CancelInvoke("End_DongLiSuoJian");
        }
        if (IsInvoking("End_DiRenJiaSu"))
        {
            CancelInvoke("End_DiRenJiaSu");
        }
        if (IsInvoking("End_EnemyBodyx2"))
        {
            CancelInvoke("End_EnemyBodyx2");
        }
    }

    /// <summary> 获得道具 </summary>
    public void GetProp(PropType p_type)
    {
        // _hasProp holds each type at most once, so picking it up again only restarts its timer:
        // pickups at 0 s and 7 s end the effect at 17 s, not 10 s.
        if (!_hasProp.Contains(p_type))
        {
            _hasProp.Add(p_type);
        }
        View_buffTimer.Instance.AddBuff(p_type);
        // Types with no case here, such as Box, get no timer and stay in _hasProp until PropClear.
        switch (p_type)
        {
            case PropType.HuoLi_QiangHua:
                // The type is already in _hasProp when this refresh runs, and End_HuoLi_QiangHua
                // refreshes again after removing it.
                PlayerManager.Instance.player.RefreshBulletColor();
                if (IsInvoking("End_HuoLi_QiangHua"))
                {
                    CancelInvoke("End_HuoLi_QiangHua");
                }
                Invoke("End_HuoLi_QiangHua", _propDuration);
                break;
            case PropType.ShotSpeed_FanBei:
                PlayerManager.Instance.player.RefreshShotSpeed();
                if (IsInvoking("End_ShotSpeed_FanBei"))
                {
                    CancelInvoke("End_ShotSpeed_FanBei");
                }
                Invoke("End_ShotSpeed_FanBei", _propDuration);
                break;
            case PropType.EnemySpeed_XueRuo:
                if (IsInvoking("End_EnemySpeed_XueRuo"))
                {
                    CancelInvoke("End_EnemySpeed_XueRuo");
                }
                Invoke("End_EnemySpeed_XueRuo", _propDuration);
                break;
            case PropType.ZhaoHuanDuiYou:
                if (IsInvoking("End_ZhaoHuanDuiYou"))
                {
                    CancelInvoke("End_ZhaoHuanDuiYou");
                }
                Invoke("End_ZhaoHuanDuiYou", _propDuration);
                break;
            case PropType.DianShiChengJin:
                PlayerManager.Instance.player.RefreshBulletColor();
                if (IsInvoking("End_DianShiChengJin"))
                {
                    CancelInvoke("End_DianShiChengJin");
                }
                Invoke("End_DianShiChengJin", _propDuration);
                break;
            case PropType.DongLiSuoJian:
                if (IsInvoking("End_DongLiSuoJian"))
                {
                    CancelInvoke("End_DongLiSuoJian");
                }
                Invoke("End_DongLiSuoJian", _propDuration);
                break;
            case PropType.DiRenJiaSu:
                if (IsInvoking("End_DiRenJiaSu"))
                {
                    CancelInvoke("End_DiRenJiaSu");
                }
                Invoke("End_DiRenJiaSu", _propDuration);
                break;
            case PropType.EnemyBodyx2:
                if (IsInvoking("End_EnemyBodyx2"))
                {
                    CancelInvoke("End_EnemyBodyx2");
                }
                Invoke("End_EnemyBodyx2", _propDuration);
                break;
        }
    }

    // 道具到期
    void End_HuoLi_QiangHua()
    {
        _hasProp.Remove(PropType.HuoLi_QiangHua);
        PlayerManager.Instance.player.RefreshBulletColor();
    }

    void End_ShotSpeed_FanBei()
    {
        _hasProp.Remove(PropType.ShotSpeed_FanBei);
        PlayerManager.Instance.player.RefreshShotSpeed();
    }

    void End_EnemySpeed_XueRuo()
    {
        _hasProp.Remove(PropType.EnemySpeed_XueRuo);
    }

    void End_ZhaoHuanDuiYou()
    {
        _hasProp.Remove(PropType.ZhaoHuanDuiYou);
    }

    void End_DianShiChengJin()
    {
        _hasProp.Remove(PropType.DianShiChengJin);
        PlayerManager.Instance.player.RefreshBulletColor();
    }

    void End_DongLiSuoJian()
    {
        _hasProp.Remove(PropType.DongLiSuoJian);
    }

    void End_DiRenJiaSu()
    {
        _hasProp.Remove(PropType.DiRenJiaSu);
    }

    void End_EnemyBodyx2()
    {
        _hasProp.Remove(PropType.EnemyBodyx2);
    }


    /// <summary>  创建道具 </summary>
    public void Create(PropType p_type, Vector3 p_pos)
    {
        string name = string.Empty;
        switch (p_type)
        {
            case PropType.HuoLi_QiangHua:
                name = "Prop001";
                break;
            case PropType.ShotSpeed_FanBei:
                name = "Prop002";
                break;
            case PropType.EnemySpeed_XueRuo:
                name = "Prop003";
                break;
            case PropType.ZhaoHuanDuiYou:
                name = "Prop004";
                break;
            case PropType.DianShiChengJin:
                name = "Prop005";
                break;
            case PropType.DongLiSuoJian:
                name = "Prop006";
                break;
            case PropType.DiRenJiaSu:
                name = "Prop007";
                break;
            case PropType.EnemyBodyx2:
                name = "Prop008";
                break;
            case PropType.Box:
                // No box is spawned while the level reports boxes already gained or one box pickup
                // is still counted here.
                if (LevelManager.Instance.get_box_count > 0 || _propBoxCount > 0)
                {
                    return;
                }
                _propBoxCount++;
                name = "PropBox";
                break;
        }


        // Pool miss: the new object gets a sorting order, its prefab name as pool key, this
        // manager as parent and a Prop component added at run time.
        if (!_propPool.ContainsKey(name) || _propPool[name].Count <= 0)
        {
            _tempPropObject = Instantiate(Resources.Load(_propPath + name)) as GameObject;
            _tempPropObject.GetComponentInChildren<SpriteRenderer>().sortingOrder = orderInLayer;
            _tempPropObject.name = name;
            _tempPropObject.transform.position = p_pos;
            _tempPropObject.transform.parent = this.gameObject.transform;
            _tempProp = _tempPropObject.AddComponent<Prop>();
            _tempProp.type = p_type;
            _tempProp.Play();
            _propCache.Add(_tempProp);
            _tempProp = null;
            _tempPropObject = null;
        }
        else
        {
            // A reused pickup keeps the type set at creation, which matches because each pool key
            // holds only one prefab and so one type.
            _tempProp = _propPool[name][0];
            _propPool[name].RemoveAt(0);
            _tempProp.transform.position = p_pos;
            _tempProp.gameObject.SetActive(true);
            _propCache.Add(_tempProp);
            _tempProp.Play();
            _tempProp = null;
        }
    }

    /// <summary> 回收 </summary> 
    public void Recycle(Prop p_prop)
    {
        // Called both from a pickup's own timer and from ClearAllProp; it deactivates the pickup,
        // files it by name and drops it from the live list.
        p_prop.gameObject.SetActive(false);
        if (!_propPool.ContainsKey(p_prop.name))
        {
            _propPool.Add(p_prop.name, new List<Prop>());
        }
        _propPool[p_prop.name].Add(p_prop);

        _propCache.Remove(p_prop);
    }
}
