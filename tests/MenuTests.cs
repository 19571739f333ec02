/*
 * Drives the main menu and its panels by clicking paths under UI/View_main and reading their texts
 * and the fields of GameData. Each test boots fresh with Start and sets GameData fields directly
 * to reach a state such as plenty of gold or a maxed level, then clicks and asserts. Short waits
 * let panels, ad replies and weapon swaps settle over frames. Saves are checked either in
 * PlaneData8.dat under Application.dataPath or by a second Start with keepSave, which boots on the
 * existing save instead of wiping it.
 */
using System;
using System.IO;
using System.Linq;
using LFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary> The main menu and its panels, the save, the texts. </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// M prefixes every path in the main menu.
    /// </summary>
    const string M = "UI/View_main/";

    [Fact]
    public void Boot_shows_the_main_menu()
    {
        Start();
        // A wiped save boots with 0 gold, 100 tickets, 0 diamonds and level 1, and levelBar/last
        // stays hidden.
        Assert.Equal("0", Text(M + "gold/count"));
        Assert.Equal("100", Text(M + "tickets/count"));
        Assert.Equal("0", Text(M + "diamond/count"));
        Assert.Equal("1", Text(M + "levelBar/current"));
        Assert.Equal("Tap to start", Text(M + "startObj/text"));
        Assert.False(Active(M + "levelBar/last"));
        // The panels that register themselves at Awake are ready, and hidden.
        Assert.True(View_teach.Instance && View_getWuQi.Instance);
        Assert.False(Active("UI/View_teach") || Active("UI/View_getWuQi") || Active("UI/View_game"));
        // A weapon is already equipped at boot, and the ship reaches (0, -3) within 1.5 s.
        Assert.True(PlayerManager.Instance.wuQi);
        Assert.Equal(new Vector3(0, -3, 0), WaitPosition(Ship, 1.5f));
    }

    /// <summary>
    /// Waits the given time and only then reads the position, so the assert sees where the
    /// transform ended up.
    /// </summary>
    static Vector3 WaitPosition(Transform t, float seconds)
    {
        Wait(seconds);
        return t.position;
    }

    [Fact]
    public void Plane_upgrades_spend_gold_and_raise_levels()
    {
        Start();
        // GOLD_COUNT is a decimal string. 1000 covers both upgrades, which together cost 200 and
        // leave 800.
        Data.GOLD_COUNT = "1000";
        Click(M + "bt_plane");
        Assert.True(Active(M + "viewPlane"));
        Assert.Equal("Fire rate（Lv.1）", Text(M + "viewPlane/shot/lv"));
        Click(M + "viewPlane/shot/bt_up");
        Click(M + "viewPlane/atk/bt_up");
        Assert.Equal(2, Data.PLAYER_SHOTSPEED_LV);
        Assert.Equal(2, Data.PLAYER_ATK_LV);
        Assert.Equal("800", Data.GOLD_COUNT);
        Assert.Equal("52", Text(M + "viewPlane/shot/count"));
        Assert.Equal("11", Text(M + "viewPlane/atk/count"));
        // The upgrade is written to the save at once: the file already holds PLAYER_ATK_LV 2.
        Assert.Contains("<PLAYER_ATK_LV>2<", File.ReadAllText(Path.Combine(Application.dataPath, "PlaneData8.dat")));
        // Too little gold: nothing is bought.
        Data.GOLD_COUNT = "10";
        Click(M + "viewPlane/shot/bt_up");
        Assert.Equal(2, Data.PLAYER_SHOTSPEED_LV);
    }

    [Fact]
    public void A_maxed_plane_button_ignores_clicks_and_each_button_keeps_its_own_state()
    {
        Start();
        Data.GOLD_COUNT = "100000000";
        // The atk level is set to the number of playerConfig rows, its maximum, so only the atk
        // button shows max.
        Data.PLAYER_ATK_LV = ConfigLoadManager.playerConfig.dict.Count;
        Click(M + "bt_plane");
        Assert.True(Active(M + "viewPlane/atk/bt_up/max"));
        Assert.False(Active(M + "viewPlane/shot/bt_up/max"));
        Click(M + "viewPlane/atk/bt_up");
        Assert.Equal(ConfigLoadManager.playerConfig.dict.Count, Data.PLAYER_ATK_LV);
        // The shot button still upgrades: a maxed atk does not block it.
        Click(M + "viewPlane/shot/bt_up");
        Assert.Equal(2, Data.PLAYER_SHOTSPEED_LV);
    }

    [Fact]
    public void Weapon_list_selects_upgrades_and_sells()
    {
        Start();
        // The pool becomes three weapons: type 0 with row 0, type 3 with rows 0 to 2, and type 1
        // with row 0. Cell i lists pool entry i.
        Data.FUWUQI_POOL[0] = new FuWuQiProperty(0, new[] { 0 });
        Data.FUWUQI_POOL.Add(new FuWuQiProperty(3, new[] { 0, 1, 2 }));
        Data.FUWUQI_POOL.Add(new FuWuQiProperty(1, new[] { 0 }));
        Data.GOLD_COUNT = "1000";
        Click(M + "bt_wuQi");
        Wait(0.1f);
        // The scroller builds its cells over frames, hence the wait before Cell 1 is checked.
        Assert.True(Active(M + "viewFuWuQi/scroller/Cell 1"));
        Click(M + "viewFuWuQi/scroller/Cell 1");
        // Selecting Cell 1 equips pool index 1, whose type 3 shows as WuQi004 once the swap
        // settles.
        Assert.Equal(1, Data.FUWUQI_ID);
        Wait(0.1f);
        Assert.IsType<WuQi004>(PlayerManager.Instance.wuQi);
        Assert.True(Active(M + "viewFuWuQi/p3/lv/count"));
        // A row the weapon lacks hides its figure with its label.
        Click(M + "viewFuWuQi/scroller/Cell 0");
        Assert.False(Active(M + "viewFuWuQi/p2/lv/count") || Active(M + "viewFuWuQi/p3/lv/count"));
        Click(M + "viewFuWuQi/scroller/Cell 1");

        // Upgrading p1 raises that weapon's PROPERTY_ATK_LV from 1 to 2 and costs 150 gold, taking
        // 1000 down to 850.
        Click(M + "viewFuWuQi/p1/bt_up");
        Assert.Equal(2, Data.FUWUQI_POOL[1].PROPERTY_ATK_LV);
        // An upgrade adds half its price (150) to what the weapon sells for.
        Assert.Equal("575", Data.FUWUQI_POOL[1].PROPERTY_SELL_PRICE);
        Assert.Equal("850", Data.GOLD_COUNT);

        // Selling the equipped weapon equips and shows the one selection falls back to.
        Click(M + "viewFuWuQi/bt_sell");
        // Selling pays the sell price, 850 + 575 = 1425. The pool shrinks to 2, and selection
        // falls back to index 0, type 0, shown as WuQi001 with icon f1.
        Assert.Equal("1425", Data.GOLD_COUNT);
        Assert.Equal(2, Data.FUWUQI_POOL.Count);
        Assert.Equal(0, Data.FUWUQI_ID);
        Wait(0.1f);
        Assert.IsType<WuQi001>(PlayerManager.Instance.wuQi);
        Assert.Equal("f1", Find(M + "bt_wuQi/icon").GetComponentInChildren<Image>().sprite.name);
        // Selling again leaves only the type 1 weapon, shown as WuQi002 with f2, and with one
        // weapon left the sell button hides.
        Click(M + "viewFuWuQi/bt_sell");
        Wait(0.1f);
        Assert.IsType<WuQi002>(PlayerManager.Instance.wuQi);
        Assert.Equal("f2", Find(M + "bt_wuQi/icon").GetComponentInChildren<Image>().sprite.name);
        Assert.False(Active(M + "viewFuWuQi/bt_sell"));
    }

    [Fact]
    public void Each_weapon_row_shows_its_own_maxed_state()
    {
        Start();
        Data.FUWUQI_POOL[0] = new FuWuQiProperty(2, new[] { 0, 1 });
        // Only the first row's level is raised, to firepower_highest of limitConfig row 2, so p1
        // shows max while p2 of the same weapon does not.
        Data.FUWUQI_POOL[0].PROPERTY_ATK_LV = ConfigLoadManager.limitConfigM.GetData(2).firepower_highest;
        Click(M + "bt_wuQi");
        Assert.True(Active(M + "viewFuWuQi/p1/bt_up/max"));
        Assert.False(Active(M + "viewFuWuQi/p2/bt_up/max"));
    }

    [Fact]
    public void Opening_a_box_after_its_ad_gives_a_new_weapon()
    {
        Start();
        // The ads report loaded on the next frame.
        Engine.Step();
        Data.BOX_COUNT = 1;
        Click(M + "bt_wuQi");
        Assert.Equal("1", Text(M + "viewFuWuQi/bt_box/count"));
        // The box opens through an ad: time stops while the ad runs and returns to 1 once its
        // reply arrives on a later frame.
        Click(M + "viewFuWuQi/bt_box");
        Assert.Equal(0f, Time.timeScale);
        Wait(0.1f);
        Assert.Equal(1f, Time.timeScale);
        // The box is spent, and the new weapon joins the pool as index 1 and is listed as new.
        Assert.Equal(0, Data.BOX_COUNT);
        Assert.Equal(2, Data.FUWUQI_POOL.Count);
        Assert.Contains(1, Data.FUWUQI_NEW_POOL);
        Assert.True(Active("UI/View_getWuQi"));
        // One star shows for each row the new weapon has, from s1 to s3.
        int stars = Enumerable.Range(1, 3).Count(i => Active("UI/View_getWuQi/stars/s" + i));
        Assert.Equal(Data.FUWUQI_POOL[1].hasProperty.Length, stars);
        Assert.True(Active(M + "viewFuWuQi/scroller/Cell 1/new"));
        // A click on the panel itself closes it, and with no boxes left the box button hides.
        Click("UI/View_getWuQi");
        Assert.False(Active("UI/View_getWuQi"));
        Assert.False(Active(M + "viewFuWuQi/bt_box"));
    }

    [Fact]
    public void Idle_earnings_build_up_and_are_claimed()
    {
        Start();
        // Moving the last claim an hour back leaves 3600 seconds to pay for.
        Data.TIME_GET_GOLD_LAST = DateTime.Now.AddHours(-1);
        Click(M + "day_gold/riChangShouYi");
        // 60/6 gold for every full 10 seconds: 360 steps in an hour.
        Assert.Equal("Idle earnings: 3.6K", Text(M + "view_MeiRiShouYi/gold"));
        Click(M + "view_MeiRiShouYi/bt_get");
        // Claiming adds 3600 to the empty balance and resets the claim time to now, so reopening
        // the panel shows no claim button.
        Assert.Equal("3600", Data.GOLD_COUNT);
        Assert.False(Active(M + "view_MeiRiShouYi"));
        Assert.True((DateTime.Now - Data.TIME_GET_GOLD_LAST).TotalSeconds < 1);
        Click(M + "day_gold/riChangShouYi");
        Assert.False(Active(M + "view_MeiRiShouYi/bt_get"));
    }

    [Fact]
    public void Idle_earnings_stop_at_24_hours_and_the_ad_triples_them()
    {
        Start();
        // Thirty hours are capped at 24: 86400 / 10 = 8640 steps of 10 gold give 86400, shown as
        // 86.4K, and the timer reads 00:00.
        Data.TIME_GET_GOLD_LAST = DateTime.Now.AddHours(-30);
        Wait(10);
        Assert.Equal("00:00", Text(M + "day_gold/riChangShouYi/time"));
        Assert.Equal("86.4K", Text(M + "day_gold/riChangShouYi/gold"));
        Click(M + "day_gold/riChangShouYi");
        // The ad button pays three times the capped sum, 259200, once its reply arrives.
        Click(M + "view_MeiRiShouYi/bt_get_double");
        Wait(0.1f);
        Assert.Equal("259200", Data.GOLD_COUNT);
    }

    [Fact]
    public void Settings_switch_shake_and_sound_and_close()
    {
        Start();
        Click(M + "bt_set");
        Wait(0.1f);
        Assert.True(Active("UI/View_set/removeAd") && !Active("UI/View_set/home"));
        // Each switch flips from 0 to 1. Sound sets both MusicSwitch and AudioSwitch and stops the
        // AudioSource on God.
        Click("UI/View_set/shake");
        Assert.Equal(1, Data.SWITCH_SHOT_SHAKE);
        Click("UI/View_set/sound");
        Assert.Equal(1, AudioManager.Instance.MusicSwitch);
        Assert.Equal(1, AudioManager.Instance.AudioSwitch);
        Assert.False(Find("God").GetComponent<AudioSource>().isPlaying);
        // Clicking the panel itself closes it, and the shake switch has already reached the save
        // file.
        Click("UI/View_set");
        Assert.False(Active("UI/View_set"));
        Assert.Contains("<SWITCH_SHOT_SHAKE>1<", File.ReadAllText(Path.Combine(Application.dataPath, "PlaneData8.dat")));
    }

    [Fact]
    public void A_refused_purchase_leaves_ads_on()
    {
        Start();
        Click(M + "bt_set");
        Wait(0.1f);
        Click("UI/View_set/removeAd");
        // buying is true while the purchase is pending and clears once the store answers on a
        // later frame. Purchases are refused unless approvesPurchases is set, so REMOVE_ADS stays
        // 0.
        Assert.True(Function.PurchaseManager.Instance.buying);
        Wait(0.1f);
        Assert.False(Function.PurchaseManager.Instance.buying);
        Assert.Equal(0, Data.REMOVE_ADS);
        Assert.True(Active("UI/View_set/removeAd"));
    }

    [Fact]
    public void An_approved_remove_ads_purchase_hides_the_offer()
    {
        Start();
        Click(M + "bt_set");
        Wait(0.1f);
        // approvesPurchases is static and outlives the test, so it is reset in finally even if the
        // click throws.
        UnityEngine.Purchasing.StandardPurchasingModule.approvesPurchases = true;
        try
        {
            Click("UI/View_set/removeAd");
            Wait(0.1f);
        }
        finally
        {
            UnityEngine.Purchasing.StandardPurchasingModule.approvesPurchases = false;
        }
        // An approved purchase sets REMOVE_ADS to 1, hides the offer and ends the pending state.
        Assert.Equal(1, Data.REMOVE_ADS);
        Assert.False(Active("UI/View_set/removeAd"));
        Assert.False(Function.PurchaseManager.Instance.buying);
    }

    [Fact]
    public void Time_level_panel_opens_and_closes()
    {
        Start();
        Click(M + "bt_timeLevel");
        Assert.True(Active("UI/View_timeLevel"));
        Wait(0.1f);
        Click("UI/View_timeLevel/bt_close");
        Assert.False(Active("UI/View_timeLevel"));
    }

    [Fact]
    public void A_save_is_loaded_on_the_next_start()
    {
        Start();
        Data.GOLD_COUNT = "1234";
        Data.UNLOCK_LEVEL_COUNT = 3;
        Data.FUWUQI_POOL[0] = new FuWuQiProperty(4, new[] { 2, 3 });
        // Save writes GameData now, and Start with keepSave boots again on the same file instead
        // of wiping it.
        GameDataManager.Instance.Save();
        Start(keepSave: true);
        // 1234 shows truncated to one decimal as 1.2K, and the unlocked count of 3 is shown as the
        // current level.
        Assert.Equal("1.2K", Text(M + "gold/count"));
        Assert.Equal("3", Text(M + "levelBar/current"));
        Assert.Equal(4, Data.FUWUQI_POOL[0].PROPERTY_TYPE);
        Assert.IsType<WuQi002>(PlayerManager.Instance.wuQi);
    }

    [Fact]
    public void A_save_from_another_device_is_ignored()
    {
        Start();
        Data.GOLD_COUNT = "1234";
        // Changing key before saving makes the next boot reject the file and start from a fresh
        // save with 0 gold.
        Data.key = "another device";
        GameDataManager.Instance.Save();
        Start(keepSave: true);
        Assert.Equal("0", Data.GOLD_COUNT);
    }

    [Fact]
    public void Texts_come_in_english_and_chinese()
    {
        Start();
        Assert.Equal("Firepower", God.Instance.GetString(5));
        // The language is held in a private field, set here through reflection, after which
        // GetString(5) returns the Chinese text.
        typeof(God).GetField("_languge", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(God.Instance, Language.chinese);
        Assert.Equal("火力", God.Instance.GetString(5));
        // StringEnable takes the current language each time its text is shown again.
        Find(M + "startObj").SetActive(false);
        Find(M + "startObj").SetActive(true);
        Assert.Equal("点击开始", Text(M + "startObj/text"));
    }
}
