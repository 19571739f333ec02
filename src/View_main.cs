/*
 * Runs the main menu screen. It copies the saved currency, level and FUWUQI_POOL data from
 * GameDataManager into UI labels, and lets the player spend gold on player upgrades and on the
 * properties of the selected pool entry. It also handles selling that entry, opening boxes through
 * a rewarded video, and collecting gold that builds up over time. Start wires the buttons, toggles
 * and data events once, and OnEnable refreshes the view and starts the ten-second refresh
 * coroutine each time the screen is shown. Every purchase reads GOLD_COUNT as a BigInteger,
 * compares it with a config price, writes the balance back through SetAccountGold, raises a level,
 * redraws and saves. FUWUQI_ID, changed by the scroller cells, selects the entry that every panel
 * reads.
 */
using BigNumber;
using LFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Implements IEnhancedScrollerDelegate, so the scroller gets its cell count, cell size and cell
/// views from the three public methods at the end of this class.
/// </summary>
public class View_main : MonoBehaviour , EnhancedUI.EnhancedScroller.IEnhancedScrollerDelegate {
    public GameObject startObj;
    public GameObject logo;
    public GameObject day_gold;
    public GameObject bt_timeLevel;
    public Text text_level_last;
    public Text text_level_current;
    public Text text_level_next;
    public Image bossTag;
    public Text text_gold_count;
    public Text text_tickets_count;
    public Text text_dimond_count;
    public GameObject bt_set;
    public GameObject viewFuWuQi;
    public GameObject viewPlane;
    public Toggle bt_plane;
    public Toggle bt_wuQi;
    public GameObject tag_up_plane;
    public GameObject tag_up_wuQi;
    public WuQiIcon icon_wuQi;
    public GameObject view_MeiRiShouYi;
    public GameObject bt_shouYi_get;
    public GameObject bt_shouYi_get_double;
    public Text text_shoyi_gold;
    public GameObject riChangShouYi;
    public Text riChangShouYi_time;
    public Text riChangShouYi_gold;
    public Image riChangShouYi_bar01;
    public gold_bar_animation riChangShouYi_bar02;

    public GameObject bt_box;
    public Text text_box;

    public Text text_shot_lv;
    public Text text_atk_lv;
    public Text text_shot_count;
    public Text text_atk_count;
    public Button_upgrade bt_shot_up;
    public Button_upgrade bt_atk_up;

    public Text[] text_property_lv;
    public Text[] text_property_count;
    public Button_upgrade[] bt_property_up;
    public Text text_wuqi_price;
    public GameObject bt_sell;
    public EnhancedUI.EnhancedScroller.EnhancedScroller scroller;
    public EnhancedUI.EnhancedScroller.EnhancedScrollerCellView cellViewPrefab;
    public ToggleGroup group;
    public GameObject arrow;
    public RectTransform view_bg_wuqi;
    public GameObject[] bg_tiao_wuqi;

    /// <summary>
    /// Set once in Start from the level group's resting local y. ShowWuQiView tweens the group
    /// between them: up is 480 units above rest, and both use x 540.
    /// </summary>
    Vector3 _level_pos_up, _level_pos_down;
    /// <summary>
    /// A coroutine Start. Unity calls OnEnable before Start, so on first activation RefreshMainView
    /// runs twice. Handlers are added here only once, and the gold panel is drawn again after a 0.1
    /// s wait.
    /// </summary>
    private IEnumerator Start() {
        RefreshMainView();
        viewPlane.SetActive(false);
        viewFuWuQi.SetActive(false);
        UGUIEventListener.Get(startObj).onPointerClick += TouCallback;
        UGUIEventListener.Get(view_MeiRiShouYi).onPointerClick += ClickCloseShouYiCallback;
        UGUIEventListener.Get(bt_shouYi_get).onPointerClick += ClickGetShouYiCallback;
        UGUIEventListener.Get(bt_shouYi_get_double).onPointerClick += ClicGetDoubleShouYiCallback;
        UGUIEventListener.Get(riChangShouYi).onPointerClick += ClickGetRiChangCallback;
        UGUIEventListener.Get(bt_set).onPointerClick += ClickSetCallback;
        UGUIEventListener.Get(bt_timeLevel).onPointerClick += ClickTimeLevelCallback;

        bt_plane.onValueChanged.AddListener(BtPlaneCallback);
        bt_wuQi.onValueChanged.AddListener(BtWuQiCallback);
        GameDataManager.Instance.event_gold_count.AddListener(EventGoldCallback);
        GameDataManager.Instance.event_diamond_count.AddListener(EventDiamondCallback);
        GameDataManager.Instance.event_tickets_count.AddListener(EventTicketsCallback);
        GameDataManager.Instance.event_box_count.AddListener(EventBoxCallback);

        bt_shot_up.SetCallback(Bt_shot_up_callback);
        bt_atk_up.SetCallback(Bt_atk_up_callback);
        bt_property_up[0].SetCallback(Bt_property01_up_callback);
        bt_property_up[1].SetCallback(Bt_property02_up_callback);
        bt_property_up[2].SetCallback(Bt_property03_up_callback);
        UGUIEventListener.Get(bt_sell).onPointerClick += ClickSellCallback;
        UGUIEventListener.Get(bt_box).onPointerClick += BtBoxCallback;

        // Captured before any tween has moved the group, so _level_pos_down is its real resting
        // place; taking it after a move would store a shifted position.
        _level_pos_up = new Vector3(540, text_level_current.transform.parent.localPosition.y + 480, 0);
        _level_pos_down = new Vector3(540, text_level_current.transform.parent.localPosition.y, 0); 
        yield return new WaitForSeconds(0.1f);
        RefreshRiChangShouYi();
    }

    /// <summary>
    /// Each time the screen is shown, this resets the player animation, restarts the gold refresh
    /// loop, redraws the labels and opens the banner. The animation call and the redraw are skipped
    /// when their manager instance is missing.
    /// </summary>
    void OnEnable() {
        if(PlayerManager.Instance && PlayerManager.Instance.player) {
            PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.normal);
        }
        StartCoroutine(RiChangAI());
        if(GameDataManager.Instance !=null)
            RefreshMainView();
        // Banner height is scaled from a 50-unit height at 320 width. On a 1080-wide screen h = 50
        // × 3.375 = 168.75, and the banner sits at y = Screen.height − h.
        float h = 50 * (Screen.width / 320f);
        GameSdksManager.BannerShow(0, BannerType.TGBannerNormal, 0, Screen.height - h, Screen.width, h, 30);
    }
    void OnDisable() {
        StopCoroutine(RiChangAI());
        // Closes banner slot 0, the same slot OnEnable opens.
        GameSdksManager.BannerClose(0);
    }

    /// <summary>
    /// Gold is stored as a decimal string. The full redraw after it keeps the labels and the two
    /// upgrade tags in step with the new balance.
    /// </summary>
    void SetAccountGold(string p_goldCount) {
        GameDataManager.Instance.gameData.GOLD_COUNT = p_goldCount;
        RefreshMainView();
    }

    /// <summary>
    /// Rebuilds every main-screen label from saved data and turns on the two upgrade tags when the
    /// current balance covers at least one price.
    /// </summary>
    void RefreshMainView() {
        text_gold_count.text = God.Instance.BigIntToString(new BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT));
        text_dimond_count.text = God.Instance.BigIntToString(new BigInteger(GameDataManager.Instance.gameData.DIAMOND_COUNT));
        text_tickets_count.text = God.Instance.BigIntToString(new BigInteger(GameDataManager.Instance.gameData.TICKETS_COUNT));
        text_level_current.text = GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT.ToString();
        text_level_last.text = (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT - 1).ToString();
        text_level_next.text = (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT + 1).ToString();
        // The previous-level box hides at level 1, so its "0" label is never seen.
        text_level_last.transform.parent.gameObject.SetActive(
            GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT == 1 ? false : true);

        // The next-level box hides once the unlocked level reaches the number of rows in
        // levelConfig. With 50 rows, level 50 shows no next level.
        text_level_next.transform.parent.gameObject.SetActive(
            GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT >= ConfigLoadManager.levelConfig.dict.Count ? false : true);
        // A nonzero bossid on the current level's row shows the boss tag.
        bossTag.gameObject.SetActive(ConfigLoadManager.levelConfig.GetData(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT).bossid == 0 ? false : true);

        icon_wuQi.SetIcon((WuQiType)GameDataManager.Instance.gameData.FUWUQI_POOL[
            GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_TYPE);

        BigInteger account = new BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT);

        PlayerConfig shot = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV);
        PlayerConfig atk = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_ATK_LV);

        // The plane tag lights if gold covers either the attack or the shot-speed price at the
        // current levels. For example, with 500 gold, atkPrice 800 and shotPrice 400, the tag
        // shows.
        if(account>= new BigInteger(atk.atkPrice) || account >= new BigInteger(shot.shotPrice)) {
            tag_up_plane.SetActive(true);
        }else {
            tag_up_plane.SetActive(false);
        }

        // Cleared first, then set by the first property the balance can pay for; the break stops
        // the scan there. Codes 0–3 map to prices the same way as in RefreshWuQiProperty and
        // Property_up. A code outside 0–3 keeps the price from the previous pass, or 0 on the
        // first pass.
        tag_up_wuQi.SetActive(false);
        FuWuQiProperty wuqi = GameDataManager.Instance.gameData.FUWUQI_POOL[
            GameDataManager.Instance.gameData.FUWUQI_ID];
        GoldConfig g = null;
        ConfigFuWuQi config = null;
        BigInteger price = 0;
        for(int i=0;i< wuqi.hasProperty.Length; i++) {
            switch (wuqi.hasProperty[i]) {
                case 0:
                    config = PlayerManager.Instance.GetConfigWuQi(wuqi.PROPERTY_TYPE, wuqi.PROPERTY_ATK_LV);
                    price = new BigInteger(config.price_atk);
                    break;
                case 1:
                    config = PlayerManager.Instance.GetConfigWuQi(wuqi.PROPERTY_TYPE, wuqi.PROPERTY_STRENGTH_LV);
                    price = new BigInteger(config.price_shotSpeed);
                    break;
                case 2:
                    g = ConfigLoadManager.goldConfig.GetData(wuqi.PROPERTY_COST_LV);
                    price = new BigInteger(g.value_expend);
                    break;
                case 3:
                    g = ConfigLoadManager.goldConfig.GetData(wuqi.PROPERTY_EARNINGS_LV);
                    price = new BigInteger(g.gain_expend);
                    break;
            }
            if (account >= price) {
                tag_up_wuQi.SetActive(true);
                break;
            }
        }
    }
    /// <summary>
    /// This and the three currency callbacks below update only their own label. They do not
    /// recompute the upgrade tags.
    /// </summary>
    void EventBoxCallback() {
        text_box.text = GameDataManager.Instance.gameData.BOX_COUNT.ToString();
    }

    void EventGoldCallback() {
        text_gold_count.text = God.Instance.BigIntToString(new BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT));
    }
    void EventDiamondCallback() {
        text_dimond_count.text = God.Instance.BigIntToString(new BigInteger(GameDataManager.Instance.gameData.DIAMOND_COUNT));
    }
    void EventTicketsCallback() {
        text_tickets_count.text = God.Instance.BigIntToString(new BigInteger(GameDataManager.Instance.gameData.TICKETS_COUNT));
    }
    /// <summary>
    /// The start object acts in three ways. It first closes the FUWUQI panel, otherwise it closes
    /// the plane panel, and only when neither is open does it leave the menu and enter the unlocked
    /// level. Setting a toggle's isOn to a new value fires its listener, which plays the click
    /// sound again; the second close finds the panel already inactive.
    /// </summary>
    void TouCallback(PointerEventData p_eventData) {
        if (viewFuWuQi.activeSelf) {
            ShowWuQiView(false);
            bt_wuQi.isOn = false;
        } else if (viewPlane.activeSelf) {
            ShowPlane(false);
            bt_plane.isOn = false;
             PlayerManager.Instance.player.uiAnimation.SetAnimation( PlayerUIAnimationType.normal);
        } else {
            UIMananger.Instance.view_main.SetActive(false);
            UIMananger.Instance.view_game.SetActive(true);
            LevelManager.Instance.EnterLevel(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT);
        }
    }

    #region 飞机属性
    /// <summary>
    /// The plane panel is refreshed before it is shown, so it never displays old values. The player
    /// animation switches between ui01 and normal.
    /// </summary>
    void BtPlaneCallback(bool p_on) {
        AudioManager.Instance.Play("Sound_ui_dianji");
        if (p_on) {
            RefreshPlaneView();
            PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.ui01);
        } else {
            PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.normal); 
        }
        ShowPlane(p_on);
    }
    /// <summary>
    /// The gold collection button is hidden while the plane panel is open.
    /// </summary>
    void ShowPlane(bool p_on) {
        viewPlane.SetActive(p_on);
        riChangShouYi.SetActive(!p_on);
    }



    #endregion

    #region 武器属性
    /// <summary>
    /// Opening or closing the FUWUQI panel also closes the plane panel if it is open.
    /// </summary>
    void BtWuQiCallback(bool p_on) {
        AudioManager.Instance.Play("Sound_ui_dianji");
        ShowWuQiView(p_on);
        if (viewPlane.activeSelf) {
            ShowPlane(false);
        }
    }
    /// <summary>
    /// Both branches check the panel's current state, so a repeated call does not hide the logo
    /// again or restart the one-second iTween move. Opening moves the level group up in local
    /// space. RefreshWuQiProperty picks the player animation from the property count, and closing
    /// resets it to normal.
    /// </summary>
    void ShowWuQiView(bool p_active) {
        if (p_active) {
            if (!viewFuWuQi.activeSelf) {
                day_gold.SetActive(false);
                logo.SetActive(false);
                viewFuWuQi.SetActive(p_active);
                RefreshWuQiView();
                iTween.MoveTo(text_level_current.transform.parent.gameObject, iTween.Hash("position", _level_pos_up, "time", 1, "islocal", true));
            }
        } else {
            if ( viewFuWuQi.activeSelf) {
                logo.SetActive(true);
                day_gold.SetActive(true);
                viewFuWuQi.SetActive(p_active);
                iTween.MoveTo(text_level_current.transform.parent.gameObject, iTween.Hash("position", _level_pos_down, "time", 1, "islocal", true));
                PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.normal);
            }
        }
        
    }

#endregion

    #region 设置界面
    /// <summary>
    /// Only shows the settings view; it is closed elsewhere.
    /// </summary>
    void ClickSetCallback(PointerEventData p_eventData) {
        AudioManager.Instance.Play("Sound_ui_dianji");
        UIMananger.Instance.view_set.gameObject.SetActive(true);
    }
    #endregion


    #region 闯关
    /// <summary>
    /// Only activates view_timeLevel after the click sound.
    /// </summary>
    void ClickTimeLevelCallback(PointerEventData p_eventData) {
        AudioManager.Instance.Play("Sound_ui_dianji");
        UIMananger.Instance.view_timeLevel.SetActive(true);
  
    }
    #endregion

    #region 日常收益
    /// <summary>
    /// Fills the collection dialog with string 18 and the current amount. Both collect buttons hide
    /// while the amount is zero, so the dialog can only be closed.
    /// </summary>
    void ClickGetRiChangCallback(PointerEventData p_eventData) {
        AudioManager.Instance.Play("Sound_ui_dianji");
        text_shoyi_gold.text = God.Instance.GetString(18) +" "+( God.Instance.BigIntToString(CalcShouYiCount()));
        view_MeiRiShouYi.SetActive(true);
        if (CalcShouYiCount() <= 0) {
            bt_shouYi_get.SetActive(false);
            bt_shouYi_get_double.SetActive(false);
        } else {
            bt_shouYi_get.SetActive(true);
            bt_shouYi_get_double.SetActive(true);
        }
    }
    /// <summary>
    /// Draws the countdown, the fill bar and the gold built up so far. Elapsed time is capped at 24
    /// h. Example: collected 3 h 20 m ago gives a label of 20:40, a fill of 200/1440 ≈ 0.139 and
    /// 1200 ten-second steps. At the cap the label reads 00:00 and the bar is full.
    /// </summary>
    void RefreshRiChangShouYi() {
        if(GameDataManager.Instance == null) {
            return;
        }
        // Uses local time, the same clock GetShouYiGold writes into TIME_GET_GOLD_LAST.
        TimeSpan elapsed = DateTime.Now - GameDataManager.Instance.gameData.TIME_GET_GOLD_LAST;
        if (elapsed.TotalHours >= 24) {
            elapsed = new TimeSpan(24, 0, 0);
        }
        TimeSpan day = new TimeSpan(24, 0, 0);
        TimeSpan left = day.Subtract(elapsed);
        riChangShouYi_time.text = string.Format("{0}:{1}", left.Hours.ToString("00"), left.Minutes.ToString("00"));
        float time = (float)elapsed.TotalMinutes;
        riChangShouYi_bar01.fillAmount =time /1440;
        GoldConfig config = ConfigLoadManager.goldConfig.GetData(GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_EARNINGS_LV);
        // Pays glod_gain/6 for each whole ten-second step, at the earnings level of the selected
        // entry. With glod_gain 600, 3 h 20 m gives 100 × 1200 = 120000, and a full day of 8640
        // steps gives 864000.
        BigInteger count = config.glod_gain/6 * (int)(elapsed.TotalSeconds / 10);
        riChangShouYi_gold.text =  God.Instance.BigIntToString(count);
        riChangShouYi_bar02.Reset();
    }
    /// <summary>
    /// Endless loop started by OnEnable. The 10 s wait matches the step size in the gold formula,
    /// so each pass can show at most one new step.
    /// </summary>
    IEnumerator RiChangAI() {

        while (true) {
            RefreshRiChangShouYi();
            yield return new WaitForSeconds(10);
        }

    }

    /// <summary>
    /// Repeats the formula in RefreshRiChangShouYi. Change both together, or the shown amount and
    /// the paid amount will differ.
    /// </summary>
    BigInteger CalcShouYiCount() {
        TimeSpan elapsed = DateTime.Now - GameDataManager.Instance.gameData.TIME_GET_GOLD_LAST;
        if (elapsed.TotalHours >= 24) {
            elapsed = new TimeSpan(24, 0, 0);
        }
        GoldConfig config = ConfigLoadManager.goldConfig.GetData(GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_EARNINGS_LV);
        BigInteger count =  config.glod_gain/6 * (int)(elapsed.TotalSeconds / 10) ;
        return count;
    }
    /// <summary>
    /// The amount is computed before TIME_GET_GOLD_LAST is reset. Resetting first would pay zero.
    /// Time past the last whole ten-second step, and anything beyond 24 h, is dropped once the
    /// timestamp moves to now. Save runs after both the gold and the timestamp change.
    /// </summary>
    void GetShouYiGold(int p_bei) {
        BigInteger count = CalcShouYiCount()*p_bei;
        GoldAnimation.Instance.CreatedGold_MainView();
        SetAccountGold((new BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT) + count).ToString());
        GameDataManager.Instance.gameData.TIME_GET_GOLD_LAST = System.DateTime.Now;
        GameDataManager.Instance.Save();
        view_MeiRiShouYi.SetActive(false);
        RefreshRiChangShouYi();
    }
    void ClickCloseShouYiCallback(PointerEventData p_eventData) {
        AudioManager.Instance.Play("Sound_ui_dianji");
        view_MeiRiShouYi.SetActive(false);
    }
    void ClickGetShouYiCallback(PointerEventData p_eventData) {
        AudioManager.Instance.Play("Sound_ui_dianji");
        GetShouYiGold(1);
    }
    /// <summary>
    /// Pays nothing here; the payout happens only in AdCloseCallback when the video reports a
    /// reward.
    /// </summary>
    void ClicGetDoubleShouYiCallback(PointerEventData p_eventData) {
        AudioManager.Instance.Play("Sound_ui_dianji");
        GameSdksManager.AdsShow(ADSType.VIDEO, AdCloseCallback, null, null, null);
    }
    /// <summary>
    /// A reward pays three times the amount. Without a reward the dialog stays open and nothing
    /// changes.
    /// </summary>
    void AdCloseCallback(string scene, string name, bool award) {
        if (award) {
            GetShouYiGold(3);
        }
    }
    #endregion


    #region 飞机属性
    /// <summary>
    /// Shot speed is shown as shotSpeed × 10. The attack button follows the same
    /// level-versus-row-count rule inline.
    /// </summary>
    void RefreshPlaneView() {
   
        PlayerConfig shot = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV);
        PlayerConfig atk = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_ATK_LV);

        text_atk_lv.text = string.Format(God.Instance.GetString(5)+"（Lv.{0}）", GameDataManager.Instance.gameData.PLAYER_ATK_LV.ToString());
        text_atk_count.text = God.Instance.BigIntToString( new BigInteger(atk.atk));
        text_shot_lv.text = string.Format(God.Instance.GetString(4)+"（Lv.{0}）", GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV.ToString());
        text_shot_count.text = (shot.shotSpeed*10).ToString();
        int icon = 1;
        // Icon 2 is used once a button's own level reaches the number of entries in the player
        // table.
        if (GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV >= ConfigLoadManager.playerConfig.dict.Count) {
            icon = 2;
        }
        bt_atk_up.Set(GameDataManager.Instance.gameData.PLAYER_ATK_LV >= ConfigLoadManager.playerConfig.dict.Count ? 2 : 1, new BigInteger(atk.atkPrice));
        bt_shot_up.Set(icon, new BigInteger(shot.shotPrice));
    }
    /// <summary>
    /// Spends gold only when the balance covers shotPrice at the current level. An unaffordable
    /// click just plays the click sound and saves nothing. On success the balance is written first,
    /// then the level is raised, the panel redrawn and the data saved.
    /// </summary>
    void Bt_shot_up_callback() {
        AudioManager.Instance.Play("Sound_ui_dianji");
        PlayerConfig shot = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV);
        BigInteger account = new BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT);
        BigInteger cost = new BigInteger(shot.shotPrice);
        if(account >= cost) {
            EffectManager.Instance.Play("MagicSoftmuzzleFire", text_shot_count.transform.position);
            AudioManager.Instance.Play("Prop");
            account -= cost;
            SetAccountGold(account.ToString());
            GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV++;
            RefreshPlaneView();
            GameDataManager.Instance.Save();
        }
    }
    /// <summary>
    /// Same flow as the shot upgrade, using atkPrice and PLAYER_ATK_LV.
    /// </summary>
    void Bt_atk_up_callback() {
        AudioManager.Instance.Play("Sound_ui_dianji");
        PlayerConfig atk = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_ATK_LV);
        BigInteger account = new BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT);
        BigInteger cost = new BigInteger(atk.atkPrice);
        if (account >= cost) {
            EffectManager.Instance.Play("MagicSoftmuzzleFire", text_atk_count.transform.position);
            AudioManager.Instance.Play("Prop");
            account -= cost;
            SetAccountGold(account.ToString());
            GameDataManager.Instance.gameData.PLAYER_ATK_LV++;
            RefreshPlaneView();
            GameDataManager.Instance.Save();
        }
    }
    #endregion

    #region 武器属性   
    /// <summary>
    /// Delegate must be set before ReloadData so the scroller asks this class for its cells. The
    /// sell button needs at least two entries, so selling can never empty the pool. The arrow shows
    /// above five entries.
    /// </summary>
    void RefreshWuQiView() {
        scroller.Delegate = this;
        scroller.ReloadData();
        JumpIndex();
        RefreshWuQiProperty();
        bt_sell.gameObject.SetActive(GameDataManager.Instance.gameData.FUWUQI_POOL.Count > 1);
        arrow.SetActive(GameDataManager.Instance.gameData.FUWUQI_POOL.Count > 5);
    }
    /// <summary>
    /// Shows one row per entry in hasProperty. The panel height, box button position and player
    /// animation follow the count: 1 gives 280 and ui04, 2 gives 415 and ui03, and 3 gives 580 and
    /// ui02. Any other count leaves the layout as it was.
    /// </summary>
    void RefreshWuQiProperty() {
        bt_box.SetActive(GameDataManager.Instance.gameData.BOX_COUNT > 0);
        FuWuQiProperty wuqi = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID];

        text_wuqi_price.text = God.Instance.BigIntToString(new BigInteger(wuqi.PROPERTY_SELL_PRICE));
        // Always touches three rows, so text_property_lv and bt_property_up need at least three
        // elements each.
        for(int i = 0; i < 3; i++) {
            text_property_lv[i].gameObject.SetActive(i < wuqi.hasProperty.Length);
            bt_property_up[i].gameObject.SetActive(i < wuqi.hasProperty.Length);
        }
        for(int i = 0; i < bg_tiao_wuqi.Length; i++) {
            bg_tiao_wuqi[i].SetActive(i < wuqi.hasProperty.Length);
        }
        switch (wuqi.hasProperty.Length) {
            case 1:
                view_bg_wuqi.sizeDelta = new Vector2(1007, 280);
                PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.ui04);
                bt_box.GetComponent<RectTransform>().anchoredPosition = new Vector2(-369, 54);
                break;
            case 2:
                view_bg_wuqi.sizeDelta = new Vector2(1007, 415);
                bt_box.GetComponent<RectTransform>().anchoredPosition = new Vector2(-369, 186);
                PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.ui03);
                break;
            case 3:
                view_bg_wuqi.sizeDelta = new Vector2(1007, 580);
                bt_box.GetComponent<RectTransform>().anchoredPosition = new Vector2(-369, 349);
                PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.ui02);
                break;
        }
        GoldConfig g = null;
        ConfigFuWuQi config = null;
        int icon = 1;
        // icon is reset for each row, so a maxed row does not mark the next one.
        for(int i=0;i< wuqi.hasProperty.Length; i++) {
            icon = 1;
            switch (wuqi.hasProperty[i]) {
                case 0:
                    config = PlayerManager.Instance.GetConfigWuQi(wuqi.PROPERTY_TYPE, wuqi.PROPERTY_ATK_LV);
                    text_property_lv[i].text = string.Format(God.Instance.GetString(5)+"(Lv.{0})", wuqi.PROPERTY_ATK_LV);
                    text_property_count[i].text = God.Instance.BigIntToString(new BigInteger(config.atk));
                    // Attack and strength caps come from limitConfigM for this entry's
                    // PROPERTY_TYPE. The two gold properties are capped by the row count of
                    // goldConfig.
                    if (wuqi.PROPERTY_ATK_LV >= ConfigLoadManager.limitConfigM.GetData(wuqi.PROPERTY_TYPE).firepower_highest) {
                        icon = 2;
                    }
                    bt_property_up[i].Set(icon, new BigInteger(config.price_atk));
                    break;
                case 1:
                    config = PlayerManager.Instance.GetConfigWuQi(wuqi.PROPERTY_TYPE, wuqi.PROPERTY_STRENGTH_LV);
                    text_property_lv[i].text = string.Format(God.Instance.GetString(7)+"(Lv.{0})", wuqi.PROPERTY_STRENGTH_LV);
                    text_property_count[i].text = God.Instance.BigIntToString(new BigInteger(config.shotSpeed));
                    if (wuqi.PROPERTY_STRENGTH_LV >= ConfigLoadManager.limitConfigM.GetData(wuqi.PROPERTY_TYPE).strength_highest) {
                        icon = 2;
                    }
                    bt_property_up[i].Set(icon, new BigInteger(config.price_shotSpeed));
                    break;
                case 2:                  
                    g = ConfigLoadManager.goldConfig.GetData(wuqi.PROPERTY_COST_LV);
                    text_property_lv[i].text = string.Format(God.Instance.GetString(11)+"(Lv.{0})", wuqi.PROPERTY_COST_LV);
                    text_property_count[i].text = God.Instance.BigIntToString(new BigInteger(g.glod_value));
                    if (wuqi.PROPERTY_COST_LV >= ConfigLoadManager.goldConfig.dict.Count) {
                        icon = 2;
                    }
                    bt_property_up[i].Set(icon, new BigInteger(g.value_expend));
                    break;
                case 3:                    
                    g = ConfigLoadManager.goldConfig.GetData(wuqi.PROPERTY_EARNINGS_LV);
                    text_property_lv[i].text = string.Format(God.Instance.GetString(13)+"(Lv.{0})", wuqi.PROPERTY_EARNINGS_LV);
                    text_property_count[i].text = God.Instance.BigIntToString(new BigInteger(g.glod_gain));
                    if (wuqi.PROPERTY_EARNINGS_LV >= ConfigLoadManager.goldConfig.dict.Count) {
                        icon = 2;
                    }
                    bt_property_up[i].Set(icon, new BigInteger(g.gain_expend));
                    break;
            }
        }
    }
    /// <summary>
    /// p_index is the UI row; hasProperty[p_index] gives the property code. Each paid upgrade adds
    /// half its cost to the entry's sell price. The redraw and Save run even when the balance is
    /// too low.
    /// </summary>
    void Property_up(int p_index) {
        AudioManager.Instance.Play("Sound_ui_dianji");
        FuWuQiProperty wuqi = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID];
        GoldConfig g = null;
        ConfigFuWuQi config = null;
        BigInteger account = new BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT);
        BigInteger cost = 0;
        switch (wuqi.hasProperty[p_index]) {
            case 0:
                config = PlayerManager.Instance.GetConfigWuQi(wuqi.PROPERTY_TYPE, wuqi.PROPERTY_ATK_LV);
                cost = new BigInteger(config.price_atk);
                if (account >= cost) {
                    EffectManager.Instance.Play("MagicSoftmuzzleFire", text_property_count[p_index].transform.position);
                    AudioManager.Instance.Play("Prop");
                    account -= cost;
                    // BigInteger division truncates, so a cost of 1001 adds 500 to the sell price.
                    wuqi.PROPERTY_SELL_PRICE = (new BigInteger(wuqi.PROPERTY_SELL_PRICE) + cost /2).ToString();
                    SetAccountGold(account.ToString());
                    wuqi.PROPERTY_ATK_LV++;
                }
                break;
            case 1:
                config = PlayerManager.Instance.GetConfigWuQi(wuqi.PROPERTY_TYPE, wuqi.PROPERTY_STRENGTH_LV);
                cost = new BigInteger(config.price_shotSpeed);
                if (account >= cost) {
                    EffectManager.Instance.Play("MagicSoftmuzzleFire", text_property_count[p_index].transform.position);
                    AudioManager.Instance.Play("Prop");
                    account -= cost;
                    wuqi.PROPERTY_SELL_PRICE = (new BigInteger(wuqi.PROPERTY_SELL_PRICE) + cost/ 2).ToString();
                    SetAccountGold(account.ToString());
                    wuqi.PROPERTY_STRENGTH_LV++;
                }
                break;
            case 2:
                g = ConfigLoadManager.goldConfig.GetData(wuqi.PROPERTY_COST_LV);
                cost = new BigInteger(g.value_expend);
                if (account >= cost) {
                    EffectManager.Instance.Play("MagicSoftmuzzleFire", text_property_count[p_index].transform.position);
                    AudioManager.Instance.Play("Prop");
                    account -= cost;
                    wuqi.PROPERTY_SELL_PRICE = (new BigInteger(wuqi.PROPERTY_SELL_PRICE) + cost / 2).ToString();
                    SetAccountGold(account.ToString());
                    wuqi.PROPERTY_COST_LV++;
                }
                break;
            case 3:               
                g = ConfigLoadManager.goldConfig.GetData(wuqi.PROPERTY_EARNINGS_LV);
                cost = new BigInteger(g.gain_expend);
                if (account >= cost) {
                    EffectManager.Instance.Play("MagicSoftmuzzleFire", text_property_count[p_index].transform.position);
                    AudioManager.Instance.Play("Prop");
                    account -= cost;
                    wuqi.PROPERTY_SELL_PRICE = (new BigInteger(wuqi.PROPERTY_SELL_PRICE) + cost / 2).ToString();
                    SetAccountGold(account.ToString());
                    wuqi.PROPERTY_EARNINGS_LV++;
                }
                break;
        }
        RefreshWuQiProperty();
        GameDataManager.Instance.Save();
    }
    /// <summary>
    /// The three row buttons map to rows 0, 1 and 2 of hasProperty.
    /// </summary>
    void Bt_property01_up_callback() {
        Property_up(0);
    }
    void Bt_property02_up_callback() {
        Property_up(1);
    }
    void Bt_property03_up_callback() {
        Property_up(2);
    }

    /// <summary>
    /// Pays the sell price, removes the selected entry and moves the selection one step back,
    /// clamped at 0. Selling index 2 of 3 selects index 1; selling index 0 selects what was index
    /// 1. The icon lookup right after depends on the pool still having an entry, which the sell
    /// button's visibility rule ensures.
    /// </summary>
    void ClickSellCallback(PointerEventData p_eventData) {
        AudioManager.Instance.Play("Sound_maichu");
        FuWuQiProperty wuqi = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID];
        SetAccountGold((new BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT) + new BigInteger(wuqi.PROPERTY_SELL_PRICE)).ToString());
        GameDataManager.Instance.gameData.FUWUQI_POOL.RemoveAt(GameDataManager.Instance.gameData.FUWUQI_ID);
        GameDataManager.Instance.gameData.FUWUQI_ID--;
        if (GameDataManager.Instance.gameData.FUWUQI_ID < 0) {
            GameDataManager.Instance.gameData.FUWUQI_ID = 0;
        }
        PlayerManager.Instance.RefreshWuQi();
        icon_wuQi.SetIcon((WuQiType)GameDataManager.Instance.gameData.FUWUQI_POOL[
            GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_TYPE);
        GameDataManager.Instance.Save();
        RefreshWuQiView();
    }

    /// <summary>
    /// Runs only when the video reports a reward. It uses up one box and builds a new entry with a
    /// random PROPERTY_TYPE.
    /// </summary>
    void BoxAdCloseCallback(string scene, string name, bool award) {
        if (award) {
            GameDataManager.Instance.gameData.BOX_COUNT--;
            WuQiType wuqiType = PlayerManager.Instance.RandomGetWuQi();
            List<int> list = new List<int>();
            //目前4个属性 一件武器
            int type = UnityEngine.Random.Range(0, 100);
            int num = 1;
            if (type < 50) {
                num = 1;
            } else if (type < 90) {
                num = 2;
            } else {
                num = 3;
            }
            // For two or three properties, codes are drawn without repeats from {0,1,2,3}. For
            // example, draws of 2 then 0 give {2, 0}: the first removes code 2, leaving {0,1,3}. A
            // single property is always code 0.
            List<int> temp = new List<int> { 0, 1, 2, 3 };
            if (num > 1) {
                int _r = 0;
                for (int k = 0; k < num; k++) {

                    _r = UnityEngine.Random.Range(0, temp.Count);
                    list.Add(temp[_r]);
                    temp.RemoveAt(_r);
                }
            }else {
                list.Add(0);
            }
            FuWuQiProperty fuWuQiProperty = new FuWuQiProperty((int)wuqiType, list.ToArray());
            GameDataManager.Instance.gameData.FUWUQI_POOL.Add(fuWuQiProperty);
            // Records the new entry's index, which is Count − 1 after the Add.
            GameDataManager.Instance.gameData.FUWUQI_NEW_POOL.Add(GameDataManager.Instance.gameData.FUWUQI_POOL.Count - 1);
            View_getWuQi.Instance.Set(fuWuQiProperty);
            GameDataManager.Instance.Save();
            RefreshWuQiView();
        }
    }
    /// <summary>
    /// Outside the editor, a click with no boxes does nothing more than play the sound. In the
    /// editor the ad runs regardless.
    /// </summary>
    void BtBoxCallback(PointerEventData p_eventData) {
        AudioManager.Instance.Play("Sound_ui_dianji");
        if (GameDataManager.Instance.gameData.BOX_COUNT <= 0&&!Application.isEditor) {
            return;
        }
        GameSdksManager.AdsShow(ADSType.VIDEO, BoxAdCloseCallback,null,null,null);
    }
    #endregion

    #region 滚动列新
    /// <summary>
    /// Scroller and cell offsets of 0.5 centre the selected cell; the scroll eases out over one
    /// second.
    /// </summary>
    void JumpIndex() {
        scroller.JumpToDataIndex(GameDataManager.Instance.gameData.FUWUQI_ID, 0.5f, 0.5f, true, EnhancedUI.EnhancedScroller.EnhancedScroller.TweenType.easeOutSine, 1f);
    }

    /// <summary>
    /// Handed to each cell in GetCellView. It changes the selection, refreshes the player's item
    /// and icon, redraws the property rows and saves, without reloading the scroller.
    /// </summary>
    void CellViewSelected(int p_dataIndex) {
        AudioManager.Instance.Play("Sound_ui_dianji");
        GameDataManager.Instance.gameData.FUWUQI_ID = p_dataIndex;
        PlayerManager.Instance.RefreshWuQi();
        icon_wuQi.SetIcon((WuQiType)GameDataManager.Instance.gameData.FUWUQI_POOL[
            GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_TYPE);
        RefreshWuQiProperty();
        GameDataManager.Instance.Save();
    }


    /// <summary>
    /// One cell per pool entry.
    /// </summary>
    public int GetNumberOfCells(EnhancedUI.EnhancedScroller.EnhancedScroller scroller) {
        return GameDataManager.Instance.gameData.FUWUQI_POOL.Count;
    }

    /// <summary>
    /// Every cell is 170 units tall, whatever its data index.
    /// </summary>
    public float GetCellViewSize(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex) {
        return 170;
    }

    /// <summary>
    /// Reuses recycled views made from cellViewPrefab. The cast requires that prefab to carry a
    /// WuQiCellView. Passing the shared ToggleGroup links the cells' toggles together.
    /// </summary>
    public EnhancedUI.EnhancedScroller.EnhancedScrollerCellView GetCellView(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex, int cellIndex) {
        WuQiCellView cellView = scroller.GetCellView(cellViewPrefab) as WuQiCellView;
        cellView.name = "Cell " + dataIndex.ToString();
        cellView.SetData(dataIndex, group, GameDataManager.Instance.gameData.FUWUQI_POOL[dataIndex], CellViewSelected);
        return cellView;
    }
    #endregion






}
