/*
 * Bootstraps the scene and offers shared helpers. Awake caps the frame rate, measures the camera's
 * world bounds, builds four trigger borders just outside the view, registers the singleton, then
 * adds the audio, effect, prop, enemy, player, data and level managers before loading config,
 * starting background music and creating the first player. The rest gives a short hit slowdown, a
 * shake flag that clears itself, big-number formatting with unit suffixes, and config string
 * lookup.
 */
using BigNumber;
using UnityEngine;

public class God : MonoBehaviour
{
    public const string NAME_ENEMY_BULLET = "EnemyBullet";
    public const string NAME_PLAYER_BULLET = "PlayerBullet";
    public const string NAME_WUQI_BULLET = "WuQiBullet";
    public const string NAME_ENEMY = "Enemy";
    public const string NAME_PLAYER = "Player";

    private static God _instance;

    public static God Instance
    {
        get
        {
            return _instance;
        }
    }

    private bool _shakeing;

    /// <summary>
    /// Any assignment, true or false, schedules ShakeEnd 0.1 s later in scaled time, so true lasts
    /// only briefly; each set adds one more pending ShakeEnd.
    /// </summary>
    public bool shakeing
    {
        get
        {
            return _shakeing;
        }
        set
        {
            _shakeing = value;
            Invoke("ShakeEnd", 0.1f);
        }
    }

    private void ShakeEnd()
    {
        _shakeing = false;
    }

    private readonly Vector2 VIEW_PORT_LEFT_BOTTOM = new Vector2(0, 0);
    private readonly Vector2 VIEW_PORT_RIGHT_TOP = new Vector2(1, 1);
    public readonly string BORDER_UP = "borderUp";
    public readonly string BORDER_DOWN = "borderDown";
    public readonly string BORDER_LEFT = "borderLeft";
    public readonly string BORDER_RIGHT = "borderRight";
    public Vector2 MIN_WORLD = Vector2.zero;
    /// <summary>
    /// Stored as Vector3 while MIN_WORLD is Vector2, which drops the z from ViewportToWorldPoint.
    /// </summary>
    public Vector3 MAX_WORLD = Vector2.zero;

    private void Awake()
    {
        Application.targetFrameRate = 60;
        Application.runInBackground = true;

        MIN_WORLD = Camera.main.ViewportToWorldPoint(VIEW_PORT_LEFT_BOTTOM);
        MAX_WORLD = Camera.main.ViewportToWorldPoint(VIEW_PORT_RIGHT_TOP);

        // 世界坐标边界
        GameObject _tempGameObject = null;
        BoxCollider2D _tempBoxCollider2D = null;

        // Each border is 6 units thick and centred 3 units past an edge, so its inner face lines
        // up with the screen edge; lengths of MAX_WORLD.x * 2 and MAX_WORLD.y * 2 cover the view
        // when it is centred on the origin. A new object starts at the origin, so only one axis is
        // moved.
        for (int i = 0; i < 4; i++)
        {
            _tempGameObject = new GameObject();
            _tempGameObject.AddComponent<Border>();
            _tempBoxCollider2D = _tempGameObject.AddComponent<BoxCollider2D>();
            _tempBoxCollider2D.isTrigger = true;

            switch (i)
            {
                case 0:
                    _tempGameObject.name = BORDER_UP;
                    _tempBoxCollider2D.size = new Vector2(MAX_WORLD.x * 2, 6.0f);
                    _tempGameObject.transform.SetPositionY(MAX_WORLD.y + 3);
                    break;
                case 1:
                    _tempGameObject.name = BORDER_DOWN;
                    _tempBoxCollider2D.size = new Vector2(MAX_WORLD.x * 2, 6.0f);
                    _tempGameObject.transform.SetPositionY(MIN_WORLD.y - 3);
                    break;
                case 2:
                    _tempGameObject.name = BORDER_LEFT;
                    _tempBoxCollider2D.size = new Vector2(6.0f, MAX_WORLD.y * 2);
                    _tempGameObject.transform.SetPositionX(MIN_WORLD.x - 3);
                    break;
                case 3:
                    _tempGameObject.name = BORDER_RIGHT;
                    _tempBoxCollider2D.size = new Vector2(6.0f, MAX_WORLD.y * 2);
                    _tempGameObject.transform.SetPositionX(MAX_WORLD.x + 3);
                    break;
            }
        }

        _tempGameObject = null;
        _tempBoxCollider2D = null;

        // The managers added next run their Awake during AddComponent, so singletons they set
        // there are ready for the calls below.
        _instance = this;

        gameObject.AddComponent<AudioManager>();
        gameObject.AddComponent<EffectManager>();
        gameObject.AddComponent<PropManager>();
        gameObject.AddComponent<EnemyManager>();
        gameObject.AddComponent<PlayerManager>();
        gameObject.AddComponent<GameDataManager>();
        gameObject.AddComponent<LevelManager>();

        LFramework.ConfigLoadManager.LoadLocalConfig();
        AudioManager.Instance.PlayBG("bgmusic");

        PlayerManager.Instance.Create(PlayerType.Player1, PlayerUIAnimation.POSITION_PLAYER_INIT);
        PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.normal);
        PlayerManager.Instance.RefreshWuQi();
    }

    #region 时停
    public void PauseAnimation()
    {
        if (UIMananger.Instance.view_gameBlack.activeSelf)
        {
            return;
        }
        if (IsInvoking("PauseAnimationStop"))
        {
            CancelInvoke("PauseAnimationStop");
        }
        // Invoke runs in scaled time, so at timeScale 0.1 the 0.01 s delay lasts about 0.1 s of
        // real time; a call during the slowdown cancels the pending restore and starts it again.
        Invoke("PauseAnimationStop", 0.01f);
        Time.timeScale = 0.1f;
    }

    private void PauseAnimationStop()
    {
        // Leaves the time scale as it is while view_gameBlack is shown, matching the check in
        // PauseAnimation.
        if (UIMananger.Instance.view_gameBlack.activeSelf)
        {
            return;
        }
        Time.timeScale = 1;
    }

    #endregion



    private BigInteger _bigY = new BigInteger("1000000000000000000000000");
    private BigInteger _bigZ = new BigInteger("1000000000000000000000");
    private BigInteger _bigE = new BigInteger("1000000000000000000");
    private BigInteger _bigP = new BigInteger("1000000000000000");
    private BigInteger _bigT = new BigInteger("1000000000000");
    private BigInteger _bigB = new BigInteger("1000000000");
    private BigInteger _bigM = new BigInteger("1000000");
    private BigInteger _bigK = new BigInteger("1000");

    /// <summary>
    /// 传入大整形，返回字符提
    /// </summary>
    /// <returns></returns>
    /// <param name="p_num">P number.</param>
    public string BigIntToString(BigInteger p_num)
    {
        string _string = string.Empty;

        // Counts decimal digits to pick the unit; each branch prints the whole number of units and
        // one truncated tenth. Example: 1234567 has 7 digits, so 1234567 / 1000000 = 1 and 234567
        // / 100000 = 2 give "1.2M"; 1999 gives "1.9K", not "2.0K".
        int count = p_num.ToString().Length;
        if (count >= 25)
        {
            // Y级
            _string = string.Format("{0}.{1}Y", p_num / _bigY, p_num % _bigY / (_bigY / 10));
        }
        else if (count >= 22)
        {
            // Z级
            _string = string.Format("{0}.{1}Z", p_num / _bigZ, p_num % _bigZ / (_bigZ / 10));
        }
        else if (count >= 19)
        {
            // E级
            _string = string.Format("{0}.{1}E", p_num / _bigE, p_num % _bigE / (_bigE / 10));
        }
        else if (count >= 16)
        {
            // P级
            _string = string.Format("{0}.{1}P", p_num / _bigP, p_num % _bigP / (_bigP / 10));
        }
        else if (count >= 13)
        {
            // T级
            _string = string.Format("{0}.{1}T", p_num / _bigT, p_num % _bigT / (_bigT / 10));
        }
        else if (count >= 10)
        {
            // G级
            _string = string.Format("{0}.{1}B", p_num / _bigB, p_num % _bigB / (_bigB / 10));
        }
        else if (count >= 7)
        {
            // M级
            _string = string.Format("{0}.{1}M", p_num / _bigM, p_num % _bigM / (_bigM / 10));
        }
        else if (count >= 4)
        {
            // K级
            _string = string.Format("{0}.{1}K", p_num / _bigK, p_num % _bigK / (_bigK / 10));
        }
        else
        {
            // Below four digits the value is shown as is, with no suffix.
            _string = p_num.ToString();
        }

        return _string;
    }

    private Language _languge = Language.english;

    public string GetString(int p_id)
    {
        StringConfig c = LFramework.ConfigLoadManager.stringConfig.GetData(p_id);
        // _languge starts as english and nothing in this class changes it, so english_text is what
        // this returns.
        if (_languge == Language.english)
        {
            return c.english_text;
        }
        else
        {
            return c.chinese_text;
        }
    }

    private void OnApplicationQuit()
    {
    }

    private void OnApplicationFocus(bool focus)
    {
        // On Android the app quits when it loses focus, except while a purchase is in progress. A
        // purchase flow that takes focus would otherwise close the game.
        if (!focus && !Function.PurchaseManager.Instance.buying)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.Quit();
            }
        }
    }
}
