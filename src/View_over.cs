/*
 * Shows the end-of-level result panel. On enable it fills in the reward, the level strip, the boss
 * tag and the win or fail text from LevelManager, GameDataManager and the level config, then shows
 * banner 1 using the rectangle sized in Awake. The collect button adds the plain reward to saved
 * gold at once. The other button plays a video ad, and its close callback adds three times the
 * reward only when the ad was granted. Both paths close the banner, hide this panel, show the main
 * view, clear the level and play the gold animation; disabling the panel triggers a one-time
 * tutorial and saves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LFramework;

public class View_over : MonoBehaviour
{
    public GameObject bt_get;
    public GameObject bt_get_double;
    public Text text_gold;
    public Text text_gold_double;
    public Text text_level_current;
    public Text text_level_last;
    public Text text_level_next;
    public Image bossTag;
    public Image prograssBar;
    public GameObject text_level_win;
    public Text text_level_fail;

    /// <summary>
    /// Banner rectangle in screen pixels, computed once in Awake and passed to BannerShow on every
    /// enable.
    /// </summary>
    float t_bWidth;
    float t_bHeight;
    float t_bX;
    float t_bY;

    void Awake()
    {
        UGUIEventListener.Get(bt_get).onPointerClick += Click_Get_Callback;
        UGUIEventListener.Get(bt_get_double).onPointerClick += Click_GetDouble_Callback;

        // Screens with a width/height ratio above 0.7 get a banner 45% of screen width, and
        // narrower ones 80%. The height keeps a 300:250 ratio and x centres the banner: a
        // 1080x1920 screen gives a ratio of 0.5625, so width 864, height 720 and x 108.
        if ((float)Screen.width / Screen.height > 0.7f)
        {
            t_bWidth = Screen.width * 0.45f;
            t_bHeight = 250f * (t_bWidth / 300f);
            t_bX = Screen.width / 2f - t_bWidth / 2f;
            t_bY = Screen.height * 0.35185185f;
        }
        else
        {
            t_bWidth = Screen.width * 0.8f;
            t_bHeight = 250f * (t_bWidth / 300f);
            t_bX = Screen.width / 2f - t_bWidth / 2f;
            t_bY = Screen.height * 0.35185185f;
        }
    }

    void OnEnable()
    {
        text_gold.text = God.Instance.BigIntToString(LevelManager.Instance.get_gold_count);
        text_gold_double.text = God.Instance.BigIntToString(LevelManager.Instance.get_gold_count * 3);

        // The labels read current = UNLOCK_LEVEL_COUNT - 1, previous = count - 2 and next = count,
        // so a count of 5 shows 4, 3 and 5.
        text_level_current.text = (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT - 1).ToString();
        text_level_last.text = (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT - 2).ToString();
        text_level_next.text = GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT.ToString();


        // Level 1 has no earlier level to show.
        text_level_last.transform.parent.gameObject.SetActive(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT > 2);
        // The next-level box hides once the count reaches the number of entries in the level
        // config.
        text_level_next.transform.parent.gameObject.SetActive(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT < ConfigLoadManager.levelConfig.dict.Count);

        // The boss tag uses the config entry for UNLOCK_LEVEL_COUNT, the level shown as next, and
        // appears when that entry's bossid is nonzero.
        bossTag.gameObject.SetActive(!(ConfigLoadManager.levelConfig.GetData(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT).bossid == 0));

        if (LevelManager.Instance.levelSettle == SettleType.Win)
        {
            text_level_win.gameObject.SetActive(true);
            text_level_fail.gameObject.SetActive(false);
        }
        else
        {
            text_level_win.gameObject.SetActive(false);
            text_level_fail.gameObject.SetActive(true);
            // String 59 is formatted with the remaining percentage, so a levelProgress of 30
            // passes 70.
            text_level_fail.text = string.Format(God.Instance.GetString(59), (100 - LevelManager.Instance.levelProgress));
        }
        // The bar also shows the remaining share: a progress of 30 gives a fillAmount of 0.7.
        prograssBar.fillAmount = 1 -  LevelManager.Instance.levelProgress / 100f;
        GameSdksManager.BannerShow(1, BannerType.TGBannerMediumRectangle, t_bX, t_bY, t_bWidth, t_bHeight, 30);
    }

    void OnDisable()
    {
        // The tutorial page opens only once, because the flag is set to 1 before SetTeach and the
        // Save below persists it.
        if (GameDataManager.Instance.gameData.teach[(int)Teach.ResourceRemain] == 0)
        {
            GameDataManager.Instance.gameData.teach[(int)Teach.ResourceRemain] = 1;
            View_teach.Instance.SetTeach((int)Teach.ResourceRemain);
        }

        GameDataManager.Instance.Save();
    }

    private void Click_Get_Callback(PointerEventData p_eventData)
    {
        GameSdksManager.BannerClose(1);
        AudioManager.Instance.Play("Sound_ui_dianji");

        // Saved gold is kept as a decimal string, so it is parsed to a BigInteger, summed and
        // written back as a string; the reward is read before ClearLevel runs.
        GameDataManager.Instance.gameData.GOLD_COUNT = (new BigNumber.BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT) + LevelManager.Instance.get_gold_count).ToString();

        gameObject.SetActive(false);
        UIMananger.Instance.view_main.gameObject.SetActive(true);
        LevelManager.Instance.ClearLevel();
        GoldAnimation.Instance.CreatedGold_MainView();
    }

    private void Click_GetDouble_Callback(PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        GameSdksManager.AdsShow(ADSType.VIDEO, AdCloseCallback);
    }

    private void AdCloseCallback(string scene, string name, bool award)
    {
        // The banner closes whenever the ad closes; without an award the panel stays open and no
        // gold is added.
        GameSdksManager.BannerClose(1);
        if (award)
        {
            GameDataManager.Instance.gameData.GOLD_COUNT = (new BigNumber.BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT) + LevelManager.Instance.get_gold_count * 3).ToString();
            gameObject.SetActive(false);
            UIMananger.Instance.view_main.gameObject.SetActive(true);
            LevelManager.Instance.ClearLevel();
            GoldAnimation.Instance.CreatedGold_MainView();
        }
    }
}
