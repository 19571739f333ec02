/*
 * Checks what happens in a level when props are picked up and when the equipped pool weapon fires.
 * Tests start with QuietLevel so that only the props and enemies they make are in play, and create
 * a prop on the ship's position to collect it. Results are read from the ship's 5WayShot, level
 * fields, HUD buff slots and enemy hp. Weapon tests replace pool entry 0 and call RefreshWuQi,
 * then wait before switching the weapon on with WuQiActive.
 */
using System.Collections.Generic;
using System.Linq;
using BigNumber;
using LFramework;
using UnityEngine;
using Xunit;

/// <summary> Power-ups, boxes and the companion weapons. </summary>
public class PickupWeaponTests : GameTest
{
    const string Buffs = "UI/View_game/buffTimer/";

    /// <summary>
    /// The ship's 5WayShot child, whose bullet count and prefab reflect the shot power-ups.
    /// </summary>
    static UbhNwayShot ShipShot { get { return Ship.Find("5WayShot").GetComponent<UbhNwayShot>(); } }

    [Fact]
    public void Power_ups_last_ten_seconds_on_the_buff_timer_and_a_repeat_restarts_them()
    {
        Start();
        QuietLevel();
        PropManager.Instance.Create(PropType.ShotSpeed_FanBei, Ship.position);
        PropManager.Instance.Create(PropType.HuoLi_QiangHua, Ship.position);
        // Props made on the ship are collected within a few frames: bullets go from 3 to 6, and
        // attack from 10 to 20 with the strengthened bullet prefab.
        Wait(0.05f);
        Assert.Equal(6, ShipShot.m_bulletNum);
        Assert.Equal((BigInteger)20, Level.player_atk);
        Assert.Equal("PlayerBulletQiangHua", ShipShot.m_bulletPrefab.name);
        Assert.Equal("10s", Text(Buffs + "b1/time"));
        Assert.True(Active(Buffs + "b0"));
        // At five seconds a second ShotSpeed_FanBei restarts only slot b1's ten seconds. At 10.1 s
        // the firepower boost in b0 has ended, and b1 lasts until 15 s.
        Wait(5);
        PropManager.Instance.Create(PropType.ShotSpeed_FanBei, Ship.position);
        Wait(5.1f);
        Assert.False(Active(Buffs + "b0"));
        Assert.Equal((BigInteger)10, Level.player_atk);
        Assert.Equal("PlayerBullet", ShipShot.m_bulletPrefab.name);
        Assert.True(Active(Buffs + "b1"));
        Assert.Equal(6, ShipShot.m_bulletNum);
        Wait(5);
        Assert.False(Active(Buffs + "b1"));
        Assert.Equal(3, ShipShot.m_bulletNum);
    }

    [Fact]
    public void A_big_kill_drops_a_box_that_counts_once()
    {
        Start();
        QuietLevel();
        // A bigLv 5 enemy with 10 hp dies in one hit and drops the level's box at God/PropBox.
        Enemy big = MakeEnemy(EnemyType.Enemy01, new Vector3(0, 5, 0), 5, 10);
        big.Hurt(10);
        Transform box = Find("God/PropBox").transform;
        Assert.True(box.gameObject.activeSelf);
        box.position = Ship.position;
        Wait(0.05f);
        Assert.False(box.gameObject.activeSelf);
        Assert.Equal(1, Level.get_box_count);
        Assert.True(Active("UI/View_game/box"));
        // No second box in the level.
        PropManager.Instance.Create(PropType.Box, Ship.position);
        Assert.False(box.gameObject.activeSelf);
        Click("UI/View_game/bt_pause");
        Wait(0.05f);
        // Going home abandons the level, so the collected box never reaches BOX_COUNT.
        Click("UI/View_set/home");
        Assert.Equal(0, Data.BOX_COUNT);
    }

    [Fact]
    public void A_box_reaches_the_save_at_the_level_end()
    {
        Start();
        EnterLevel();
        Level.AddBox();
        Assert.True(WaitFor(() => Active("UI/View_over"), 120));
        // A level played to its result saves the box that AddBox counted.
        Assert.Equal(1, Data.BOX_COUNT);
    }

    [Fact]
    public void Each_companion_weapon_hurts_enemies_with_its_firepower()
    {
        Start();
        QuietLevel();
        // A million hp at bigLv 5 keeps the target alive through all five weapons' bursts.
        Enemy target = MakeEnemy(EnemyType.Enemy01, new Vector3(0, 2, 0), 5, 1000000);
        var damage = new Dictionary<int, BigInteger>();
        for (int type = 0; type < 5; type++)
        {
            Data.FUWUQI_POOL[0] = new FuWuQiProperty(type, new[] { 0 });
            // RefreshWuQi swaps in the weapon for the new type, and the wait lets it appear before
            // it is switched on.
            PlayerManager.Instance.RefreshWuQi();
            Wait(0.1f);
            PlayerManager.Instance.wuQi.WuQiActive(true);
            BigInteger before = target.hp;
            Wait(8);
            PlayerManager.Instance.wuQi.WuQiActive(false);
            // After switching off, 1.5 s lets bullets in flight land before the damage is read.
            Wait(1.5f);
            damage[type] = before - target.hp;
        }
        // Firepower at level 1 is 5 + the type.
        for (int type = 0; type < 5; type++)
        {
            Assert.True(damage[type] > 0, "weapon " + type);
            // Each hit deals the weapon's firepower, so the total is a whole multiple of it; for
            // type 2 that is a multiple of 7.
            Assert.Equal((BigInteger)0, damage[type] % (5 + type));
        }
    }

    [Fact]
    public void The_sixth_weapon_pulls_the_enemies_it_touches_until_its_bullet_is_gone()
    {
        Start();
        QuietLevel();
        // The target stands 0.8 to the ship's right, where the weapon's bullets catch it.
        Enemy target = MakeEnemy(EnemyType.Enemy01, new Vector3(Ship.position.x + 0.8f, 2, 0), 5, 1000);
        Data.FUWUQI_POOL[0] = new FuWuQiProperty(5, new[] { 0 });
        PlayerManager.Instance.RefreshWuQi();
        Wait(0.1f);
        PlayerManager.Instance.wuQi.WuQiActive(true);
        Assert.True(WaitFor(() => target.blackHole != null, 3), "no bullet caught the enemy");
        PlayerManager.Instance.wuQi.WuQiActive(false);
        // Once caught, the enemy's y rises as it follows the bullet up. When the bullet is gone,
        // blackHole clears, and the pull deals no damage.
        float caughtAt = target.transform.position.y;
        Wait(0.3f);
        Assert.True(target.transform.position.y > caughtAt, "the enemy does not follow the bullet");
        Assert.True(WaitFor(() => target.blackHole == null, 3), "the enemy still heads for a released bullet");
        Assert.Equal((BigInteger)1000, target.hp);
    }

    [Fact]
    public void The_laser_fires_every_three_seconds_at_width_0_8_from_strength_24()
    {
        Start();
        QuietLevel();
        Data.FUWUQI_POOL[0] = new FuWuQiProperty(3, new[] { 1 });
        // The weapon has only row 1, set here to strength level 24.
        Data.FUWUQI_POOL[0].PROPERTY_STRENGTH_LV = 24;
        PlayerManager.Instance.RefreshWuQi();
        Wait(0.1f);
        Transform laser = PlayerManager.Instance.wuQi.transform.Find("PlayerBullet_WuQiBullet004");
        PlayerManager.Instance.wuQi.WuQiActive(true);
        float start = Time.time;
        // The laser's x scale stays 0 until it fires, and the first shot comes 3 s after
        // activation, to within 0.1 s.
        Assert.True(WaitFor(() => laser.localScale.x > 0, 6));
        Assert.Equal(3f, Time.time - start, 1);
        Assert.Equal(0.8f, laser.localScale.x);
    }

    [Fact]
    public void Boxes_pick_weapon_types_by_their_drop_weights()
    {
        Start();
        // With every weight at 0, the pick falls back to WuQI01.
        foreach (limitConfig row in ConfigLoadManager.limitConfigM.dict.Values) row.drop_probability = 0;
        Assert.Equal(WuQiType.WuQI01, PlayerManager.Instance.RandomGetWuQi());
        // Weights of 1 on row 3 and 3 on row 5 allow only WuQI04 and WuQI06, with WuQI06 expected
        // 3 times in 4. That is about 300 of 400, checked within 260 to 340, and Start seeds
        // Random with 1 so the draws repeat.
        ConfigLoadManager.limitConfigM.GetData(3).drop_probability = 1;
        ConfigLoadManager.limitConfigM.GetData(5).drop_probability = 3;
        var picks = Enumerable.Range(0, 400).Select(i => PlayerManager.Instance.RandomGetWuQi()).ToList();
        Assert.All(picks, p => Assert.True(p == WuQiType.WuQI04 || p == WuQiType.WuQI06));
        Assert.InRange(picks.Count(p => p == WuQiType.WuQI06), 260, 340);
    }
}
