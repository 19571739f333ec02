/*
 * Spawns, tracks and pools enemies, and pools two kinds of line renderers. Create takes an enemy
 * from the pool for its prefab name, or loads a new one from Resources under Enemy/, then adds it
 * to the live list. Recycle hides the enemy, returns it to that pool and bumps LevelManager's
 * death count. When the live list empties, Recycle asks LevelManager whether the wave or the level
 * is over. The HP and buff lines use the same take-or-instantiate and deactivate-and-pool pattern,
 * each with its own list. The single instance is published through Instance in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using BigNumber;

public class EnemyManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Other managers reach this component only through Instance, so it is null until
    /// the scene object has awoken.
    /// </summary>
    private static EnemyManager _instance;

    private float _enemyCD;
    private GameObject _tempEnemyObject;
    private Enemy _tempEnemy;
    private GameObject _tempHpLineObject;
    private EnemyHpLine _tempEnemyHpLine;
    private GameObject _tempBuffLineObject;
    private EnemyBuffLine _tempEnemyBuffLine;
    /// <summary>
    /// Live enemies. Its count is activeEnemyCount, which LevelManager reads to decide when a wave
    /// has cleared.
    /// </summary>
    private List<Enemy> _enemysCache = new List<Enemy>();
    /// <summary>
    /// Sort order given to each newly instantiated enemy. It grows by 3 per new instance (150, 153,
    /// 156...), while a reused enemy receives the current value without advancing it.
    /// </summary>
    private int _orderInLayer=150;
    private string _enemyPath = "Enemy/";
    /// <summary>
    /// Inactive enemies keyed by GameObject name. Create sets that name to the prefab name, so
    /// Recycle files each enemy under the key that Create later looks up.
    /// </summary>
    private Dictionary<string, List<Enemy>> _enemyPool=new Dictionary<string, List<Enemy>>();
    private List<EnemyHpLine> _hpLinePool = new List<EnemyHpLine>();
    private List<EnemyBuffLine> _buffLinePool = new List<EnemyBuffLine>();

    public static EnemyManager Instance{
        get{return _instance;}
    }

    private void Awake()
    {
        _instance = this;
    }

    public void ClearAllEnemy()
    {
        // Walks backwards because Recycle removes each enemy from this list. Every cleared enemy
        // also passes through the death count in Recycle.
        for (int i = _enemysCache.Count-1; i>=0; i--)
        {
            Recycle(_enemysCache[i]);
        }
    }

    public int activeEnemyCount{
        get{return _enemysCache.Count;}
    }

    public void Create(EnemyType p_type,Vector3 p_pos,int p_bigLv,BigInteger p_hp,Vector3 p_direction)
    {
        var eName = string.Empty;
        switch (p_type)
        {
            case EnemyType.Enemy01:
            eName = "Enemy001";
            break;
            case EnemyType.Enemy02:
            eName = "Enemy002";
            break;
            case EnemyType.Enemy03:
            eName = "Enemy003";
            break;
            case EnemyType.Enemy04:
            eName = "Enemy004";
            break;
            case EnemyType.Enemy05:
            eName = "Enemy005";
            break;
            case EnemyType.Enemy06:
            eName = "Enemy006";
            break;
            case EnemyType.Enemy07:
            eName = "Enemy007";
            break;
            case EnemyType.Enemy08:
            eName = "Enemy008";
            break;
            case EnemyType.Enemy09:
            eName = "Enemy009";
            break;
            case EnemyType.Enemy10:
            eName = "Enemy010";
            break;
            case EnemyType.Enemy11:
            eName = "Enemy011";
            break;
            case EnemyType.Enemy12:
            eName = "Enemy012";
            break;
        }

        // A missing key and an empty list both mean no enemy is free, so a new copy is loaded.
        if (!_enemyPool.ContainsKey(eName) || _enemyPool[eName].Count<=0)
        {
            _tempEnemyObject = Instantiate(Resources.Load(_enemyPath + eName)) as GameObject;
            // Instantiate would otherwise give the copy a (Clone) suffix, and its name would never
            // match its pool key.
            _tempEnemyObject.name = eName;
            _tempEnemyObject.transform.position = p_pos;
            _tempEnemy = _tempEnemyObject.AddComponent<Enemy>();
            _tempEnemy.Set(p_type,p_bigLv,p_hp,p_direction,_orderInLayer);
            _orderInLayer+=3;
            _enemysCache.Add(_tempEnemy);
            _tempEnemy = null;
            _tempEnemyObject = null;
        }
        else
        {
            _tempEnemy = _enemyPool[eName][0];
            // Pooled enemies are taken from the front, so the one recycled earliest is reused
            // first.
            _enemyPool[eName].RemoveAt(0);
            _tempEnemy.transform.position =p_pos;
            _tempEnemy.gameObject.SetActive(true);
            _tempEnemy.Set(p_type,p_bigLv,p_hp,p_direction,_orderInLayer);
            _enemysCache.Add(_tempEnemy);
            _tempEnemy = null;
        }
    }

    public void Recycle(Enemy p_enemy)
    {
        // Detaches the enemy so that, while hidden in the pool, it sits at the scene root.
        p_enemy.transform.parent = null;
        p_enemy.gameObject.SetActive(false);

        if (!_enemyPool.ContainsKey(p_enemy.name))
        {
            _enemyPool.Add(p_enemy.name,new List<Enemy>());
        }
        _enemyPool[p_enemy.name].Add(p_enemy);

        // Goes through the LevelManager setter, which also recomputes levelProgress and fires its
        // event.
        LevelManager.Instance.enemy_count_death++;

        // Only the recycle that empties the live list triggers the check. LevelManager also polls
        // once a second.
        if (_enemysCache.Count>0)
        {
            _enemysCache.Remove(p_enemy);
            if (_enemysCache.Count <= 0)
            {
                LevelManager.Instance.CheckAllEnemyDeath();
            }
        }
    }

    /// <summary>
    /// Returns an unnormalised direction. x has a magnitude of 0.3 to 1 and either sign at even
    /// odds. y is -1 to -0.5 when p_down is true and 0.5 to 1 otherwise. For example, x -0.6 with
    /// p_down gives something like (-0.6, -0.8, 0).
    /// </summary>
    public Vector3 GetRandomDirection(bool p_down){
        var v = Vector3.zero;

        float x = 0;
        if(Random.Range(0f,50f)<25f)
        {
            x = Random.Range(-1f,-.3f);
        }
        else
        {
            x = Random.Range(.3f,1f);
        }
        
        if(p_down){
            v = new Vector3(x, Random.Range(-1f,-.5f), 0);
        }else{
            v = new Vector3(x, Random.Range(.5f,1f), 0);
        }

        return v;
    }

    //线条渲染器=================
    /// <summary>
    /// 创建血量连接线
    /// </summary>
    public void CreateHpLine(Transform p_pointA,Transform p_pointB,float p_distance)
    {
        // With the pool empty, a new line is loaded and gets a fresh EnemyHpLine component.
        // Otherwise the first pooled line is reactivated and rebound to the two points.
        if (_hpLinePool.Count<=0)
        {
            _tempHpLineObject = Instantiate(Resources.Load(_enemyPath + "HpLineRender")) as GameObject;
            _tempEnemyHpLine = _tempHpLineObject.AddComponent<EnemyHpLine>();
            _tempEnemyHpLine.Set(p_pointA,p_pointB,p_distance);
            _tempEnemyHpLine = null;
            _tempHpLineObject = null;
        }else
        {
            _tempEnemyHpLine = _hpLinePool[0];
            _hpLinePool.RemoveAt(0);
            _tempEnemyHpLine.gameObject.SetActive(true);
            _tempEnemyHpLine.Set(p_pointA,p_pointB,p_distance);
            _tempEnemyHpLine = null;
        }
    }

    public void RecycleHpLine(EnemyHpLine p_hpLine)
    {
        // Only hides and pools the line. The caller must stop using it, since CreateHpLine may
        // hand it out again with new endpoints.
        p_hpLine.gameObject.SetActive(false);
        _hpLinePool.Add(p_hpLine);
    }

    /// <summary>
    /// 创建爆炸连接线
    /// </summary>
    public void CreateBuffLine(Transform p_pointA,Transform p_pointB,float p_distance)
    {
        // Same flow as CreateHpLine, using the BuffLineRender prefab and its own pool.
        if (_buffLinePool.Count<=0)
        {
            _tempBuffLineObject = Instantiate(Resources.Load(_enemyPath + "BuffLineRender")) as GameObject;
            _tempEnemyBuffLine = _tempBuffLineObject.AddComponent<EnemyBuffLine>();
            _tempEnemyBuffLine.Set(p_pointA,p_pointB,p_distance);
            _tempEnemyBuffLine = null;
            _tempBuffLineObject = null;
        }else
        {
            _tempEnemyBuffLine = _buffLinePool[0];
            _buffLinePool.RemoveAt(0);
            _tempEnemyBuffLine.gameObject.SetActive(true);
            _tempEnemyBuffLine.Set(p_pointA,p_pointB,p_distance);
            _tempEnemyBuffLine = null;
        }
    }

    public void RecycleBuffLine(EnemyBuffLine p_buffLine)
    {
        // Hidden lines wait here until CreateBuffLine takes the first one.
        p_buffLine.gameObject.SetActive(false);
        _buffLinePool.Add(p_buffLine);
    }
}
