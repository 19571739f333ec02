/*
 * Runs one level. EnterLevel reads the level config and pre-rolls every enemy spawn into a list
 * until the summed hit points reach the level's total, adding a boss if one is configured. It then
 * starts two coroutines, one that spawns the current wave and one that polls every second. Enemies
 * are released in waves: CheckAllEnemyDeath, called by the poll and by EnemyManager when its live
 * list empties, either advances the wave target and spawns again or, after the last wave, wins.
 * Deaths, gold and boxes are tallied here and broadcast through FreeEventListener fields.
 * HitPlayer, Revive, Death and Win drive the end states, and ExitLevel saves the results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BigNumber;
using LFramework;

public class LevelManager : MonoBehaviour
{
    private static LevelManager _instance;

    /// <summary>
    /// Index of the next entry in _enemy_init_pool to spawn. _enemyCreateTargetIndex is where the
    /// current wave stops.
    /// </summary>
    private int _enemyCreateIndex;
    private int _enemyCreateTargetIndex;
    private List<EnemyCreateInfo> _enemy_init_pool = new List<EnemyCreateInfo>();
    private LevelConfig _levelConfig;
    private GoldConfig _cache_goldConfig;
    private BigInteger _get_gold_count = 0;
    private string[] _enemyTypePool;

    private BigInteger _player_atk = 0;
    private int _enemy_count_death;
    private int _levelProgress;

    public FreeEventListener event_get_gold_count = new FreeEventListener();
    public FreeEventListener event_get_box_count = new FreeEventListener();
    public FreeEventListener event_level_progress = new FreeEventListener();
    /// <summary>
    /// Weighted enemy count for the whole level. It is filled by AddEnemyTotalCount and is the
    /// denominator of levelProgress.
    /// </summary>
    public int level_enemy_count_total;
    private int _get_box_count;
    public int reviveTimes;

    public bool leveling;
    public SettleType levelSettle;
    /// <summary>
    /// True while a wave is still spawning. This keeps CheckAllEnemyDeath from treating an empty
    /// field as a cleared wave.
    /// </summary>
    private bool _createEnemying=true;
    
    public static LevelManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    public LevelConfig levelConfig
    {
        get { return _levelConfig; }
    }

    public BigInteger player_atk
    {
        // The base attack is doubled while the HuoLi_QiangHua prop is held.
        get { return _player_atk * ((PropManager.Instance.ContainProp(PropType.HuoLi_QiangHua)?2:1)); }
    }

    public BigInteger get_gold_count
    {
        get { return _get_gold_count; }
    }

    public int get_box_count
    {
        get { return _get_box_count; }
    }

    public int enemy_count_death
    {
        get { return _enemy_count_death; }
        set {
            _enemy_count_death = value;
            // Assigning any value recomputes progress from the new death count and fires
            // event_level_progress.
            levelProgress = 0;
        }
    }

    public int levelProgress
    {
        get { return _levelProgress; }
        // The assigned value is ignored. Progress is the largest percent i whose share of
        // level_enemy_count_total, rounded up, the deaths have reached. Example: a total of 200
        // and 50 deaths give 25, since ceil(2*25)=50 but ceil(2*26)=52. With a total of 0, the
        // first step already passes and progress is 100.
        set {
            _levelProgress = 0;
            for (int i = 100; i > 0; i--)
            {
                if(_enemy_count_death >= Mathf.CeilToInt(level_enemy_count_total/100f*i))
                {
                    _levelProgress = i;
                    break;
                }
            }
            event_level_progress.SendEvent();
        }
    }

    IEnumerator Start()
    {
        while (true)
        {
            // Rechecks once a second. This covers the case where the live list emptied while a
            // wave was still spawning, so the check in Recycle found _createEnemying set.
            yield return new WaitForSeconds(1);

            CheckAllEnemyDeath();
        }        
    }

    public void EnterLevel(int p_lv)
    {
        _createEnemying=false;
        // Levels below 4 show their tutorial only the first time, marked in the saved teach flags.
        if(p_lv<4 && GameDataManager.Instance.gameData.teach[p_lv]==0){
            GameDataManager.Instance.gameData.teach[p_lv] = 1;
            View_teach.Instance.SetTeach(p_lv);
        }

        // The spawn list is emptied before it is rebuilt. _enemyTypePool must be split before
        // InitEnemyInfo, which picks types from it.
        ClearEnemyInfo();
        reviveTimes = 0;
        leveling = true;
        _levelConfig = ConfigLoadManager.levelConfig.GetData(p_lv);
        // Gold per pickup is fixed for the whole level, taken from the current server entry's cost
        // level.
        _cache_goldConfig = ConfigLoadManager.goldConfig.GetData(GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_COST_LV);
        _player_atk = new BigInteger(ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_ATK_LV).atk);
        _enemyTypePool = _levelConfig.foeid.Split(',');
        InitEnemyInfo();
        _enemy_count_death = 0;
        _get_gold_count = 0;
        _get_box_count =0;
        // The poll from Start is stopped with the last level's coroutines: it starts again here, once.
        StopAllCoroutines();
        StartCoroutine(Start());
        StartCoroutine(CreateEnemy());
        // Recomputes progress from the zeroed death count and the new total, and notifies
        // listeners.
        levelProgress=0;
        PlayerManager.Instance.SetShot(true);
    }

    public void ExitLevel(bool p_win,bool jump=false)
    {
        if(p_win){
            levelSettle=SettleType.Win;
        }else{
            levelSettle=SettleType.Fail;
        }
        
        UIMananger.Instance.view_gameBlack.SetActive(false);
        leveling = false;
        PlayerManager.Instance.player.EndReviveEffect();
        PlayerManager.Instance.SetShot(false);
        StopCoroutine(CreateEnemy());
        // Ends the spawn loop and the once-a-second poll, so no wave starts after the level is
        // over.
        StopAllCoroutines();
        
        UIMananger.Instance.view_game.SetActive(false);
        
        // A jump skips the result screen, the unlock, the box reward and the save, and clears the
        // field at once.
        if (!jump)
        {
            if(p_win)
            {
                GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT +=1;
            }
            else
            {
                PlayerManager.Instance.player.uiAnimation.SetInitPosition();
            }

            GameDataManager.Instance.gameData.BOX_COUNT += get_box_count;
            
            UIMananger.Instance.view_over.SetActive(true);
            GameDataManager.Instance.Save();
        }
        else
        {
            UIMananger.Instance.view_main.SetActive(true);
            ClearLevel();
        }
    }

    public void CheckAllEnemyDeath(){
        // An empty field counts only once the current wave has finished spawning.
        if (EnemyManager.Instance.activeEnemyCount <= 0 && !_createEnemying)
        {
            if (_enemyCreateTargetIndex == _enemy_init_pool.Count)
            {
                // Set directly, so no progress event is sent here.
                _levelProgress = 100;
                Win();
            }
            else
            {
                ResetEnemyCreateTarget();
                StartCoroutine(CreateEnemy());
            }
        }
    }

    /// <summary>
    /// Clearing leveling pauses CreateEnemy and the player's movement while the revive view is up.
    /// Only the first hit in a level offers a revive, since reviveTimes is reset only in
    /// EnterLevel.
    /// </summary>
    public void HitPlayer()
    {
        Instance.leveling = false;
        UIMananger.Instance.view_gameBlack.SetActive(false);
        if (Instance.reviveTimes < 1)
        {
            PlayerManager.Instance.player.SetShot(false);
            UIMananger.Instance.view_revive.SetActive(true);
        }
        else
        {
            Death();
        }
    }

    public void Death()
    {
        StartCoroutine(IEDeath());
    }

    IEnumerator IEDeath()
    {
        EffectManager.Instance.Play("ExplosionFireballBlue",PlayerManager.Instance.player.transform.position);
        AudioManager.Instance.Play("Sound_death");
        PlayerManager.Instance.player.SetShot(false);
        yield return new WaitForSeconds(0.2f);
        
        PlayerManager.Instance.player.uiAnimation.SetInitPosition();
        yield return new WaitForSeconds(2f);

        ExitLevel(false);
    }

    public void Win()
    {
        // The poll and a recycle can both call this. IEWin clears leveling before its first wait,
        // so the sequence starts only once.
        if(!leveling){
            return;
        }

        StartCoroutine(IEWin());
    }

    IEnumerator IEWin()
    {
        leveling = false;
        UIMananger.Instance.view_gameBlack.SetActive(false);
        PlayerManager.Instance.player.SetShot(false);
        yield return new WaitForSeconds(1f);
        PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.end);
        yield return new WaitForSeconds(2f);

        ExitLevel(true);
    }

    public void Revive()
    {
        reviveTimes += 1;
        leveling = true;
        PlayerManager.Instance.player.SetShot(true);
        PlayerManager.Instance.player.Revive();
    }

    public void ClearLevel()
    {
        PlayerManager.Instance.player.uiAnimation.SetInitPosition();
        EnemyManager.Instance.ClearAllEnemy();
        PropManager.Instance.ClearAllProp();
    }

    public void AddGold()
    {
        // Each pickup adds the same glod_value, taken from the gold config at level entry.
        _get_gold_count += _cache_goldConfig.glod_value;
        event_get_gold_count.SendEvent();
    }

    public void AddBox()
    {
        _get_box_count++;
        // Player calls this only while the box count is below 1, so a level yields at most one box
        // from pickups.
        event_get_box_count.SendEvent();
    }

    /// <summary>
    /// The id parameter is unused. Entries are appended in spawn order.
    /// </summary>
    void AddEnemyInfo(int p_id,EnemyCreateInfo p_info)
    {
        _enemy_init_pool.Add(p_info);
    }

    void ClearEnemyInfo()
    {
        _enemyCreateIndex = 0;
        _enemyCreateTargetIndex = 0;
        _enemy_init_pool.Clear ();
    }

    void ResetEnemyCreateTarget(){
        // Each wave spawns Count/Number entries, at least one; when a further wave would reach the
        // end, the rest merge into the final one and the boss prompt is shown. Example: 20 entries
        // with Number 4 gives targets 5, 10, then 20, because 15+5 would reach the end.
        int _addValue = Mathf.Max(1, _enemy_init_pool.Count / _levelConfig.Number);
        _enemyCreateTargetIndex += _addValue;

        if (_enemyCreateTargetIndex >= _enemy_init_pool.Count || _enemyCreateTargetIndex+_addValue >= _enemy_init_pool.Count)
        {
            _enemyCreateTargetIndex = _enemy_init_pool.Count;
            // The prompt flag is true only when the level has a boss. The boss is the last entry,
            // so it falls in this final wave.
            View_game.Instance.ShowPrompt(_levelConfig.bossid==0?false:true);
        }
    }

    void InitEnemyInfo()
    {
        // Each regular entry gets hp = low + (high - low) / r, with r from 1 to 9, so it ranges
        // from about low + (high - low)/9 up to high. With low 100, high 1000 and r = 3, that is
        // 400. Entries are added until the sum reaches blood_total, so the last one may overshoot
        // it.
        BigInteger _hp_total = new BigInteger(0);
        BigInteger _level = new BigInteger(_levelConfig.blood_total);
        while (_hp_total < _level)
        {
            Vector3 _pos = Vector3.zero;
            _pos = new Vector3(Random.Range(God.Instance.MIN_WORLD.x, God.Instance.MAX_WORLD.x), God.Instance.MAX_WORLD.y, 0);
            // foeid is a comma-separated list of enemy type numbers, and each entry picks one at
            // random. A part that is not an integer makes int.Parse throw.
            EnemyType _enemyType = (EnemyType)int.Parse(_enemyTypePool[Random.Range(0, _enemyTypePool.Length)]);
            // Integer Random.Range excludes its upper bound, so regular enemies get levels 1 to 4.
            // Level 5 is used for the boss.
            int _bigLv = Random.Range(1,5);
            BigInteger _hp_low = new BigInteger(_levelConfig.blood_low);
            BigInteger _hp_high = new BigInteger(_levelConfig.blood_high);
            BigInteger _hp = _hp_low + (_hp_high-_hp_low)/Random.Range(1,10);
            _hp_total += _hp;
            AddEnemyInfo(0, new EnemyCreateInfo(_enemyType, _hp, _bigLv, _pos));
        }
        
        //生成boss
        if(_levelConfig.bossid!=0){
            Vector3 _pos_boss = Vector3.zero;
            _pos_boss = new Vector3(Random.Range(God.Instance.MIN_WORLD.x, God.Instance.MAX_WORLD.x), God.Instance.MAX_WORLD.y, 0);
            // Boss hit points are a hundred times the player's upgraded base attack, without the
            // prop doubling.
            BigInteger _atk = new BigInteger(ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_ATK_LV).atk)*100;
            AddEnemyInfo(0,new EnemyCreateInfo((EnemyType)_levelConfig.bossid,_atk,5,_pos_boss));
        }

        level_enemy_count_total=0;
        for (int i = 0; i < _enemy_init_pool.Count; i++)
        {
            AddEnemyTotalCount(_enemy_init_pool[i].bigLv);
        }
        // Sets the first wave's target before EnterLevel starts CreateEnemy.
        ResetEnemyCreateTarget();
    }

    public void AddEnemyTotalCount(int p_bigLv)
    {
        // Weights are 2^lv - 1 (1, 3, 7, 15, 31). Any other level adds nothing.
        switch (p_bigLv)
        {
            case 1:
                level_enemy_count_total +=1;
                break;
            case 2:
                level_enemy_count_total +=3;
                break;
            case 3:
                level_enemy_count_total +=7;
                break;
            case 4:
                level_enemy_count_total +=15;
                break;
            case 5:
                level_enemy_count_total +=31;
              break;
        }
    }

    IEnumerator CreateEnemy(){
        _createEnemying = true;
        while (_enemyCreateIndex < _enemyCreateTargetIndex)
        {
            // Each spawn waits 0.1 to 1 s. While leveling is false, the loop keeps waiting without
            // advancing, so a revive prompt pauses the wave.
            yield return new WaitForSeconds(Random.Range(0.1f,1f));
            if(leveling){
                EnemyManager.Instance.Create(_enemy_init_pool[_enemyCreateIndex].type, _enemy_init_pool[_enemyCreateIndex].pos, _enemy_init_pool[_enemyCreateIndex].bigLv, _enemy_init_pool[_enemyCreateIndex].hp, EnemyManager.Instance.GetRandomDirection(true));
                _enemyCreateIndex ++;
                if (_enemyCreateIndex >= _enemyCreateTargetIndex)
                {
                    _createEnemying = false;
                }
            }   
        }
    }

    /// <summary>
    /// One pre-rolled spawn: type, hit points, level and start position at the top edge of the
    /// world.
    /// </summary>
    public class EnemyCreateInfo
    {
        public EnemyType type;
        public BigInteger hp;
        public int bigLv;
        public Vector3 pos;
        public EnemyCreateInfo(
            EnemyType p_type,
            BigInteger p_hp,
            int p_bigLv,
            Vector3 p_pos
        )
        {
            type = p_type;
            hp = p_hp;
            bigLv = p_bigLv;
            pos = p_pos;
        }
    }
}
