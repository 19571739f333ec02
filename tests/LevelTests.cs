/*
 * Plays levels from the main menu the way a player would, then checks waves, spawning, progress,
 * the result screen's payouts, death and revive, the HUD, and key and touch control. Each test
 * boots with Start and enters a level with EnterLevel or QuietLevel. It then edits config rows,
 * level fields or enemies it makes, and steps frames with Wait or WaitFor. Config rows are edited
 * after Start and before EnterLevel, so the level builds from the edited values. Each test begins
 * with a fresh Start because the managers and the scene are shared statics.
 */
using System.Linq;
using BigNumber;
using LFramework;
using UnityEngine;
using Xunit;

/// <summary> A level: waves, the result screen, dying and reviving, the HUD, control. </summary>
public class LevelTests : GameTest
{
    [Fact]
    public void Level_one_plays_to_a_win()
    {
        // Start wipes the save, so level 1 is the only unlocked level and gold starts at zero.
        Start();
        EnterLevel();
        Assert.True(Level.leveling);
        // Enemies appear within two seconds of entering, before the long wait for the result.
        Assert.True(WaitFor(() => EnemyManager.Instance.activeEnemyCount > 0, 2));
        // Printed captures console output only during the wait for the result screen, so the
        // banner line must be written as the level ends.
        string printed = Printed(() => Assert.True(WaitFor(() => Active("UI/View_over"), 120)));
        // The result's banner has its place and size from the first time the screen shows.
        Assert.Contains("banner YOUR_ADS_CENTERBANNER_ID shown at 108, 676, 864 x 720", printed);
        Assert.Equal(SettleType.Win, Level.levelSettle);
        Assert.True(Active("UI/View_over/win") && !Active("UI/View_over/fail"));
        // A win raises the unlocked count from 1 to 2, and the death count equals the level total
        // because every spawned enemy died.
        Assert.Equal(2, Data.UNLOCK_LEVEL_COUNT);
        Assert.Equal(Level.level_enemy_count_total, Level.enemy_count_death);
        Assert.True(Level.get_gold_count > 0);
        // The result screen still names the level just played; the menu shows 2 only after
        // claiming.
        Assert.Equal("1", Text("UI/View_over/level/current"));
    }

    [Fact]
    public void The_result_screen_pays_the_level_gold_once()
    {
        Start();
        PlayToResult();
        BigInteger gold = Level.get_gold_count;
        // The double button shows three times the level gold through BigIntToString, so 400 earned
        // would show as 1.2K.
        Assert.Equal(God.Instance.BigIntToString(gold * 3), Text("UI/View_over/bt_get_double/gold"));
        Click("UI/View_over/bt_get");
        // With the save wiped, GOLD_COUNT starts at "0", so one claim must leave exactly the
        // level's gold as a string.
        Assert.Equal(gold.ToString(), Data.GOLD_COUNT);
        Assert.True(Active("UI/View_main") && !Active("UI/View_over"));
        Assert.Equal("2", Text("UI/View_main/levelBar/current"));
        // Claiming clears any enemies left on the field.
        Assert.Equal(0, EnemyManager.Instance.activeEnemyCount);
        // The coins fly from the middle of the menu to its gold counter.
        Assert.Contains(Engine.roots, r => r.name == "UbhObjectPool" && r.GetComponentsInChildren<UbhBullet>().Length == 10);
    }

    [Fact]
    public void The_result_screen_pays_three_times_after_the_ad()
    {
        Start();
        PlayToResult();
        BigInteger gold = Level.get_gold_count;
        Click("UI/View_over/bt_get_double");
        // The tripled payout lands only after the ad's reply, which arrives on later frames, hence
        // the short wait.
        Wait(0.1f);
        Assert.Equal((gold * 3).ToString(), Data.GOLD_COUNT);
        Assert.True(Active("UI/View_main"));
    }

    [Fact]
    public void The_hud_follows_the_level()
    {
        Start();
        QuietLevel();
        Assert.Equal("0%", Text("UI/View_game/progress/text"));
        // With a total of 4, one kill is worth 25%. QuietLevel stopped spawning, so the made enemy
        // is the only one that dies.
        Level.level_enemy_count_total = 4;
        Enemy enemy = MakeEnemy(EnemyType.Enemy01, new Vector3(0, 5, 0), 1, 10);
        // Hurting it by its full 10 hp kills it, and a bigLv 1 kill shows 1 gold on the HUD.
        enemy.Hurt(10);
        Assert.Equal("1", Text("UI/View_game/gold/count"));
        Assert.Equal("25%", Text("UI/View_game/progress/text"));
        Assert.Equal(0.25f, Find("UI/View_game/progress/bar").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Assert.False(Active("UI/View_game/box"));
        // The HUD box icon appears on this AddBox call, not on the kill.
        Level.AddBox();
        Assert.True(Active("UI/View_game/box"));
        // The kill's coins fly to the HUD's gold icon and are taken in there.
        Assert.True(WaitFor(() => !Engine.roots.Any(r => r.name == "UbhObjectPool" && r.GetComponentsInChildren<UbhBullet>().Length > 0), 3));
        Click("UI/View_game/bt_pause");
        // Pause sets timeScale to 0. Inside a level the settings panel offers home and hides the
        // remove-ads offer, the reverse of the menu's panel.
        Assert.Equal(0f, Time.timeScale);
        Wait(0.1f);
        Assert.True(Active("UI/View_set/home") && !Active("UI/View_set/removeAd"));
        Click("UI/View_set/home");
        // Going home restores normal time and ends the level.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Level.leveling);
        Assert.True(Active("UI/View_main") && !Active("UI/View_game"));
    }

    [Fact]
    public void Waves_split_the_spawn_list_and_the_last_one_shows_the_prompt()
    {
        Start();
        // 2000 total blood at 100 each gives 20 enemies in the spawn list.
        LevelConfig row = ConfigLoadManager.levelConfig.GetData(1);
        row.blood_total = "2000";
        row.blood_low = row.blood_high = "100";
        row.Number = 4;
        EnterLevel();
        PlayerManager.Instance.SetShot(false);
        // The ship is moved far below the play area, out of the enemies' way, while the waves are
        // counted.
        Ship.position = new Vector3(0, -30, 0);
        // 20 enemies, Number 4: waves of 5 and 5; the next would reach the end, so the rest come
        // as one final wave, with its prompt.
        foreach (int size in new[] { 5, 5, 10 })
        {
            // The prompt is shown only before the final wave of 10.
            Assert.Equal(size == 10, Active("UI/View_game/prompt"));
            // Eleven seconds lets each wave arrive in full before it is counted.
            Wait(11);
            Assert.Equal(size, EnemyManager.Instance.activeEnemyCount);
            // Clearing a wave lets the next one come; after the last wave nothing is left and the
            // level is won.
            EnemyManager.Instance.ClearAllEnemy();
        }
        Assert.True(WaitFor(() => Active("UI/View_over"), 5));
        Assert.Equal(SettleType.Win, Level.levelSettle);

        // A list shorter than Number still comes, as one wave.
        Click("UI/View_over/bt_get");
        // Level 2's row gives 200 / 100 = 2 enemies, fewer than Number 4, so both come in one
        // wave.
        row = ConfigLoadManager.levelConfig.GetData(2);
        row.blood_total = "200";
        row.blood_low = row.blood_high = "100";
        row.Number = 4;
        EnterLevel();
        PlayerManager.Instance.SetShot(false);
        Wait(3);
        Assert.Equal(2, EnemyManager.Instance.activeEnemyCount);
        EnemyManager.Instance.ClearAllEnemy();
        Assert.True(WaitFor(() => Active("UI/View_over"), 5));
    }

    [Fact]
    public void The_spawn_list_reaches_the_level_total_and_adds_the_boss()
    {
        Start();
        LevelConfig row = ConfigLoadManager.levelConfig.GetData(1);
        // With hp 30 each, the running sum goes 30, 60, 90, 120 and stops once it passes 100,
        // which gives four enemies.
        row.blood_total = "100";
        row.blood_low = row.blood_high = "30";
        row.Number = 1;
        row.bossid = 4;
        EnterLevel();
        PlayerManager.Instance.SetShot(false);
        Ship.position = new Vector3(0, -30, 0);
        // Setting bossid shows the boss prompt when the level starts.
        Assert.True(Active("UI/View_game/promptBoss"));
        Wait(6);
        Enemy[] enemies = Engine.roots.Select(r => r.GetComponent<Enemy>()).Where(e => e != null && e.gameObject.activeSelf).ToArray();
        // Hp 30 each until 100 is passed: four, then a boss of 100 times the attack, at level 5.
        Assert.Equal(4, enemies.Count(e => e.type == EnemyType.Enemy01 && e.hp == 30));
        Enemy boss = Assert.Single(enemies, e => e.type == EnemyType.Enemy04);
        // The boss's 1000 hp is 100 times the ship's attack of 10.
        Assert.Equal((BigInteger)1000, boss.hp);
        Assert.Equal(1f, boss.transform.localScale.x);
        // kills[i] is how many deaths an enemy drawn at scales[i] counts for, from 1 at scale 0.42
        // to 31 at scale 1. The boss at scale 1 alone adds 31 to the sum, which must equal the
        // level total.
        int[] kills = { 0, 1, 3, 7, 15, 31 };
        float[] scales = { 0, 0.42f, 0.5f, 0.6f, 0.7f, 1f };
        int total = enemies.Sum(e => kills[System.Array.IndexOf(scales, e.transform.localScale.x)]);
        Assert.Equal(total, Level.level_enemy_count_total);
    }

    [Fact]
    public void Progress_is_the_largest_percent_whose_share_of_kills_is_reached()
    {
        Start();
        QuietLevel();
        // levelProgress is the largest p for which enemy_count_death >= ceil(total * p / 100).
        // With 31 and 15 kills, p 48 needs ceil(14.88) = 15, which is reached, while 49 needs
        // ceil(15.19) = 16, which is not.
        Level.level_enemy_count_total = 31;
        Level.enemy_count_death = 15;
        Assert.Equal(48, Level.levelProgress);
        // ceil(31 * 51 / 100) = 16
        Level.enemy_count_death = 16;
        Assert.Equal(51, Level.levelProgress);
        Level.enemy_count_death = 31;
        // All 31 killed reaches 100%.
        Assert.Equal(100, Level.levelProgress);
    }

    [Fact]
    public void A_hit_offers_a_revive_and_the_ad_revives_with_a_shield()
    {
        Start();
        QuietLevel();
        // An enemy made on the ship's position hits it within a few frames, which stops play and
        // opens the revive panel.
        MakeEnemy(EnemyType.Enemy01, Ship.position, 1, 1000);
        // The revive panel's banner is placed at a different height from the result screen's
        // banner.
        Assert.Contains("banner YOUR_ADS_CENTERBANNER_ID shown at 108, 320, 864 x 720", Printed(() => Wait(0.05f)));
        Assert.False(Level.leveling);
        Assert.True(Active("UI/View_revive"));
        // The countdown starts at 3.
        Assert.Equal("Revive in 3", Text("UI/View_revive/time"));
        Click("UI/View_revive/bt_revive");
        Wait(0.05f);
        Assert.False(Active("UI/View_revive"));
        Assert.True(Level.leveling);
        // reviveTimes records the one revive, and the ship resumes with the shield object active.
        Assert.Equal(1, Level.reviveTimes);
        Assert.True(Active("PlayerWithShot/wuAnimation"));
        // The shield takes the next hit.
        MakeEnemy(EnemyType.Enemy01, Ship.position + new Vector3(0.2f, 0, 0), 1, 1000);
        Wait(0.05f);
        Assert.True(Level.leveling);
        // The shield is gone within five seconds.
        Wait(5);
        Assert.False(Active("PlayerWithShot/wuAnimation"));
        // A second revive is not offered: the ship dies and the level fails.
        MakeEnemy(EnemyType.Enemy01, Ship.position + new Vector3(-0.2f, 0, 0), 1, 1000);
        Wait(0.05f);
        // With reviveTimes already 1, the revive panel stays hidden and the fail result follows.
        Assert.False(Active("UI/View_revive"));
        Assert.True(WaitFor(() => Active("UI/View_over"), 3));
        Assert.Equal(SettleType.Fail, Level.levelSettle);
        // No kills were made, so progress is 0 and the text reads 100% to go, and the unlocked
        // count stays 1.
        Assert.Equal("Failed, 100% to go", Text("UI/View_over/fail"));
        Assert.Equal(1, Data.UNLOCK_LEVEL_COUNT);
    }

    [Fact]
    public void The_revive_countdown_runs_out_into_a_failed_result()
    {
        Start();
        QuietLevel();
        MakeEnemy(EnemyType.Enemy01, Ship.position, 1, 1000);
        // After 3.5 s the countdown shows 0 with the panel still up, and the fail result comes
        // within 4 more seconds.
        Wait(3.5f);
        Assert.Equal("Revive in 0", Text("UI/View_revive/time"));
        Assert.True(WaitFor(() => Active("UI/View_over"), 4));
        Assert.Equal(SettleType.Fail, Level.levelSettle);
    }

    [Fact]
    public void The_ship_moves_by_keys_within_the_screen()
    {
        Start();
        QuietLevel();
        PlayerManager.Instance.SetShot(true);
        Engine.SetAxis("Horizontal", 1);
        Wait(0.5f);
        // Holding the axis at 1 for 0.5 s brings the ship to about x 4. Two more seconds stop it
        // at MAX_WORLD.x rather than beyond.
        Assert.Equal(4f, Ship.position.x, 1);
        Wait(2);
        Assert.Equal(God.Instance.MAX_WORLD.x, Ship.position.x, 3);
    }

    [Fact]
    public void On_android_the_ship_follows_the_finger_and_a_release_shows_the_pause_overlay()
    {
        Start(android: true);
        QuietLevel();
        PlayerManager.Instance.SetShot(true);
        Vector3 from = Ship.position;
        // Touch takes screen pixels: the finger lands at 540, 600, then drags 216 right and 192
        // up.
        Engine.Touch(540, 600);
        Wait(0.1f);
        Engine.Touch(756, 792);
        Wait(0.5f);
        // 216 and 192 pixels are 2.25 and 2 units: the ship keeps its offset to the finger.
        Assert.Equal(from.x + 2.25f, Ship.position.x, 2);
        Assert.Equal(from.y + 2f, Ship.position.y, 2);
        Engine.Release();
        Wait(0.1f);
        // The release right after the drag leaves no overlay, while the next tap and release does
        // show it.
        Assert.False(Active("UI/View_gameBlack"));
        Engine.Touch(540, 600);
        Wait(0.1f);
        Engine.Release();
        Wait(0.1f);
        Assert.True(Active("UI/View_gameBlack"));
        // The overlay holds the game: nothing moves under it.
        UbhBullet bullet = UbhObjectPool.instance.GetComponentInChildren<UbhBullet>();
        Vector3 at = bullet.transform.position;
        Wait(0.5f);
        Assert.Equal(at, bullet.transform.position);
        // A new touch removes the overlay, and time runs at 1 again.
        Engine.Touch(540, 600);
        Wait(0.1f);
        Assert.False(Active("UI/View_gameBlack"));
        Assert.Equal(1f, Time.timeScale);
        // A release during a kill's slow motion does not leave the game slowed.
        God.Instance.PauseAnimation();
        Engine.Release();
        Wait(0.1f);
        Engine.Touch(540, 600);
        Wait(0.1f);
        Assert.Equal(1f, Time.timeScale);
        // Gaining focus, at launch or on return, keeps the game; losing it quits.
        Engine.Focus(true);
        Assert.False(Engine.quitRequested);
        Engine.Focus(false);
        Assert.True(Engine.quitRequested);
    }
}
