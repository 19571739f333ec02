/*
 * Moves and fires the player's ship and handles its collisions. Update runs only while a level is
 * active and the shot routine is firing. It reads touch input on mobile or axis keys elsewhere,
 * then eases the ship toward _targetPos at _moveSpeed. Touching enemies or their bullets reports a
 * hit to LevelManager unless the revive shield wuAnimation is showing. Touching a prop plays
 * effects and hands the prop to PropManager or LevelManager. RefreshBulletColor and
 * RefreshShotSpeed set the bullet prefab and bullet count from held props and saved upgrade
 * levels.
 */
using System.Collections.Generic;
using UnityEngine;
using LFramework;


public class Player : UbhMonoBehaviour
{
    public static Player Instance;

    public const string NAME_ENEMY_BULLET = "EnemyBullet";
    private const string AXIS_HORIZONTAL = "Horizontal";
    private const string AXIS_VERTICAL = "Vertical";

    public PlayerUIAnimation uiAnimation;
    public GameObject bulletType_normal;
    public GameObject bulletType_qiangHua;
    public GameObject bulletType_gold;
    public GameObject bulletType_double;

    public GameObject wuAnimation;
    public GameObject hpBody;

    int _hp = 1;
    /// <summary>
    /// Units per second for the easing in Update. It is halved while any enemy limits speed.
    /// </summary>
    float _moveSpeed = 25;
    UbhShotCtrl _shotCtrl;
    UbhNwayShot _shot;

    /// <summary>
    /// True between a press and its release, so drag moves only follow a press.
    /// </summary>
    bool m_isTouch = false;
    private float m_lastXpos;
    private float m_lastYpos;
    private Prop _tempProp;

    Vector2 m_tempVector2 = Vector2.zero;

    /// <summary>
    /// Cleared on the first release after SetShot, so that release does not bring up the
    /// view_gameBlack overlay.
    /// </summary>
    public bool firstTouch=true;

    public int hp{
        get{return _hp;}
    }

    List<Enemy> _limitEnemys = new List<Enemy>();
    /// <summary>
    /// Only the first limiting enemy halves speed, and duplicates are ignored. Speed goes from 25
    /// to 12.5 and back to 25 no matter how many enemies stack.
    /// </summary>
    public void AddSpeedLimit(Enemy p_enemy){
        if(_limitEnemys.Count<=0){
            _moveSpeed *= 0.5f;
        }
        if(!_limitEnemys.Contains(p_enemy)){
            _limitEnemys.Add(p_enemy);
        }
    }

    public void RemoveSpeedLimit(Enemy p_enemy){
        // Speed comes back only when the last limit is removed.
        if(_limitEnemys.Contains(p_enemy)){
            _limitEnemys.Remove(p_enemy);
            if(_limitEnemys.Count<=0){
                _moveSpeed *= 2;
            }
        }
    }

    /// <summary>
    /// Uses _shot, which Start looks up, so it needs Start to have run.
    /// </summary>
    public void Init()
    {
        RefreshBulletColor();
    }

    public void SetShot(bool p_active)
    {   
        // Pins the target to the current position, so the ship does not glide to an old touch
        // target when shooting resumes.
        _targetPos=transform.position;
        firstTouch=true;
        if (p_active)
        {
            RefreshShotSpeed();
            _shotCtrl.StartShotRoutine();
        }
        else
        {
            _shotCtrl.StopShotRoutine();
        }
    }

    public void RefreshBulletColor(){
        // Both props give the double prefab, either one alone gives its own prefab, and neither
        // gives the normal one.
        if(PropManager.Instance.ContainProp(PropType.HuoLi_QiangHua) && PropManager.Instance.ContainProp(PropType.DianShiChengJin)){
            _shot.m_bulletPrefab = bulletType_double;
        }else if(PropManager.Instance.ContainProp(PropType.HuoLi_QiangHua)){
            _shot.m_bulletPrefab = bulletType_qiangHua;
        }else if(PropManager.Instance.ContainProp(PropType.DianShiChengJin)){
            _shot.m_bulletPrefab = bulletType_gold;
        }else{
            _shot.m_bulletPrefab = bulletType_normal;
        }
    }

    public void RefreshShotSpeed(){
        var data = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV);
        // The upgrade level's bullet count doubles while ShotSpeed_FanBei is held. The same count
        // is used for both bullets and ways.
        int count = data.bulletCount * ((PropManager.Instance.ContainProp(PropType.ShotSpeed_FanBei)) ? 2 : 1);
        _shot.m_bulletNum = count;
        _shot.m_wayNum = count;
        _shotCtrl.m_shotList[0].m_afterDelay = 1 / data.shotSpeed;
    }

    void Start ()
    {
        // Instance is assigned in Start, so other scripts see it only after this runs.
        Instance = this;
        Input.multiTouchEnabled = false;
        // The shot component lives on a child object named 5WayShot.
        _shot = transform.Find("5WayShot").GetComponent<UbhNwayShot>();
        _shotCtrl = transform.GetComponent<UbhShotCtrl>();
    }

    void Update ()
    {
        if (!LevelManager.Instance.leveling)
        {
            return;
        }
        
        // No movement happens while the shot routine is not firing.
        if(_shotCtrl != null && !_shotCtrl.shooting){
            return;
        }

        if (UbhUtil.IsMobilePlatform())
        {
            TouchMove();
        }
        else
        {
            KeyMove();
        }

        // Keyboard moves set _targetPos to the position they just reached, so this step only
        // animates touch drags.
        transform.position = Vector3.MoveTowards(transform.position,_targetPos,_moveSpeed*Time.deltaTime);
    }

    private Vector3 _recordPlanePos=Vector3.zero;
    private Vector3 _targetPos=Vector3.zero;
    void KeyMove()
    {
        m_tempVector2.x = Input.GetAxisRaw(AXIS_HORIZONTAL);
        // Raw axes are -1, 0 or 1. Normalising keeps diagonal moves at the same speed as straight
        // ones.
        m_tempVector2.y = Input.GetAxisRaw(AXIS_VERTICAL);

        Move(m_tempVector2.normalized);
    }

    void TouchMove()
    {
        float t_xPos = 0 ;
        float t_yPos = 0;
        //按下
        if(Input.GetMouseButtonDown(0)){ 
            if(UIMananger.Instance.view_gameBlack.activeSelf){
                UIMananger.Instance.view_gameBlack.SetActive(false);
            }
            m_isTouch = true;
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Stores the finger-to-ship offset. Dragging then moves the ship by the finger's
            // motion instead of jumping it under the finger.
            _recordPlanePos = pos-transform.position;
            t_xPos = pos.x;
            t_yPos = pos.y;
        }
        //按住
        else if(Input.GetMouseButton(0)){
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            t_xPos = pos.x;
            t_yPos = pos.y;

            if(m_isTouch){
                m_tempVector2.x = (t_xPos - m_lastXpos) * 10;
                m_tempVector2.y = (t_yPos - m_lastYpos) * 10;

                // The target keeps the recorded offset and is clamped to the world rectangle from
                // God.
                _targetPos = pos-_recordPlanePos;
                _targetPos.x = Mathf.Clamp(_targetPos.x,God.Instance.MIN_WORLD.x,God.Instance.MAX_WORLD.x);
                _targetPos.y = Mathf.Clamp(_targetPos.y,God.Instance.MIN_WORLD.y,God.Instance.MAX_WORLD.y);
            }
        }
        //释放
        else if(Input.GetMouseButtonUp(0)){
            // Lifting the finger mid-level shows view_gameBlack, and the next press hides it
            // again.
            if(LevelManager.Instance.leveling && !firstTouch && Time.timeScale!=0){
                UIMananger.Instance.view_gameBlack.SetActive(true);
            }
            firstTouch=false;
            m_isTouch = false;
        }
        m_lastXpos = t_xPos;
        m_lastYpos = t_yPos;
    }

    void Move(Vector2 direction)
    {
        Vector2 pos = transform.position;
        // Keys move at a fixed 8 units per second, independent of _moveSpeed and its halving.
        pos += direction * 8f * Time.deltaTime;
        pos.x = Mathf.Clamp(pos.x, God.Instance.MIN_WORLD.x, God.Instance.MAX_WORLD.x);
        pos.y = Mathf.Clamp(pos.y, God.Instance.MIN_WORLD.y, God.Instance.MAX_WORLD.y);
        transform.position = pos;
        // The key move is also the target, or the easing in Update pulls the ship back.
        _targetPos = transform.position;
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        HitCheck(c.transform);
    }

    void OnTriggerEnter(Collider c)
    {
        HitCheck(c.transform);
    }

    void HitCheck(Transform colTrans)
    {
        if (!LevelManager.Instance.leveling)
        {
            return;
        }

        // 弾にあたった時に弾を消す
        string _name = colTrans.name;
        if (_name.Contains(NAME_ENEMY_BULLET))
        {
            // The collider sits on a child of the bullet object. The UbhBullet is therefore read
            // from its parent and returned to the pool.
            var bullet = colTrans.parent.GetComponent<UbhBullet>();
            UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(bullet, false);
        }
        else if(_name.Contains("Prop")){
            AudioManager.Instance.Play("Prop");
            EffectManager.Instance.Play("MagicNovaBlue", transform.position);
            _tempProp = colTrans.GetComponent<Prop>();
            _tempProp.Recycle();
            if(_tempProp.type == PropType.Box)
            {
                // A box counts only while none has been collected this level.
                if(LevelManager.Instance.get_box_count<1)
                {
                    LevelManager.Instance.AddBox();
                }
            }
            else{
                PropManager.Instance.GetProp(_tempProp.type);
            }
            _tempProp = null;
        }
        // This check is not chained to the branches above. A name containing EnemyBullet also
        // matches Enemy here, so a bullet hit reports to HitPlayer as well.
        if(_name.Contains("Enemy")){
            // While the revive shield is active, enemy contact is ignored.
            if (!wuAnimation.activeSelf)
            {
                LevelManager.Instance.HitPlayer();
                
            }
        }
    }

    public void Revive(){
        wuAnimation.SetActive(true);
        // The shield lasts 5 s unless ExitLevel ends it earlier through EndReviveEffect.
        Invoke("EndReviveEffect",5f);
    }

    public void EndReviveEffect(){
        wuAnimation.SetActive(false);
        // Restores the shield sprite to opaque white when it is hidden.
        wuAnimation.GetComponent<SpriteRenderer>().color=new Color(1,1,1,1);
    }
}
