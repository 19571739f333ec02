using System.Linq;
using BigNumber;
using UnityEngine;
using Xunit;

/// <summary> Enemies: their kinds, colour tiers, splitting, and what they do to the ship. </summary>
public class EnemyTests : GameTest
{
    static Enemy[] Alive(EnemyType type)
    {
        return Engine.roots.Select(r => r.GetComponent<Enemy>()).Where(e => e != null && e.gameObject.activeSelf && e.type == type).ToArray();
    }

    [Fact]
    public void Enemy_kinds_heal_clone_and_spawn_copies()
    {
        Start();
        QuietLevel();
        Ship.position = new Vector3(0, -30, 0);
        Enemy healer = MakeEnemy(EnemyType.Enemy02, new Vector3(-3, 6, 0), 3, 100);
        Enemy neighbour = MakeEnemy(EnemyType.Enemy01, new Vector3(-1.8f, 6, 0), 3, 100);
        Enemy selfHealer = MakeEnemy(EnemyType.Enemy06, new Vector3(3, 6, 0), 3, 100);
        Enemy spawner = MakeEnemy(EnemyType.Enemy11, new Vector3(3, 2, 0), 2, 100);
        Enemy cloner = MakeEnemy(EnemyType.Enemy07, new Vector3(-3, 2, 0), 2, 100);
        int total = Level.level_enemy_count_total;

        Wait(1.05f);
        // Enemy02 heals the enemies in its range by a twentieth of their most hp each second,
        // with a line to each; Enemy06 heals itself by a tenth.
        Assert.Equal((BigInteger)105, neighbour.hp);
        Assert.Equal((BigInteger)100, healer.hp);
        Assert.Contains(Engine.roots, r => r.name == "HpLineRender(Clone)" && r.activeSelf);
        Assert.Equal((BigInteger)110, selfHealer.hp);

        // Enemy11 (above level 1) makes two level-1 copies with a tenth of its hp every 2 seconds.
        Wait(1);
        Assert.Equal(3, Alive(EnemyType.Enemy11).Length);
        Assert.Equal(2, Alive(EnemyType.Enemy11).Count(e => e.hp == 10 && e.transform.localScale.x == 0.42f));
        Assert.Equal(total + 2, Level.level_enemy_count_total);

        // Enemy07 stops after 5 seconds, then after 3 more makes a copy of itself.
        Wait(6.1f);
        Assert.Equal(2, Alive(EnemyType.Enemy07).Length);
        Assert.Equal(total + 8 + 3, Level.level_enemy_count_total);
        Assert.Equal(cloner.hp, Alive(EnemyType.Enemy07).Last().hp);
    }

    [Fact]
    public void Enemy09_captures_only_once_armed_and_Enemy10_chases_the_ship()
    {
        Start();
        QuietLevel();
        Enemy star = MakeEnemy(EnemyType.Enemy09, new Vector3(-3, 5, 0), 5, 1000);
        Transform point1 = star.transform.Find("p/ornament/startPoint01");
        Enemy early = MakeEnemy(EnemyType.Enemy01, point1.position, 1, 100);
        Wait(0.05f);
        Assert.Null(early.transform.parent);
        Wait(2.1f);
        Transform point2 = star.transform.Find("p/ornament/startPoint02");
        Enemy late = MakeEnemy(EnemyType.Enemy01, point2.position, 1, 100);
        Wait(0.05f);
        Assert.Same(star.transform, late.transform.parent);
        Wait(1);
        // A captured enemy rides on the outside of its star point as the ornament turns.
        Vector3 expected = point2.position + point2.up * 0.42f;
        Assert.True(Vector3.Distance(expected, late.transform.position) < 0.2f);

        Enemy chaser = MakeEnemy(EnemyType.Enemy10, Ship.position + new Vector3(2, 1.5f, 0), 5, 1000);
        float before = Vector3.Distance(chaser.transform.position, Ship.position);
        Wait(0.3f);
        Assert.True(Vector3.Distance(chaser.transform.position, Ship.position) < before - 0.2f);
    }

    [Fact]
    public void Body_colour_follows_hp_against_the_ship_attack()
    {
        Start();
        QuietLevel();
        // Attack 10: over 200, 500, 800 and 1000 hp are tiers 2 to 5.
        int[] hps = { 200, 201, 501, 801, 1001 };
        Enemy[] enemies = hps.Select((hp, i) => MakeEnemy(EnemyType.Enemy01, new Vector3(-4 + 2 * i, 6, 0), 1, hp)).ToArray();
        for (int i = 0; i < hps.Length; i++)
            for (int tier = 1; tier <= 5; tier++)
                Assert.Equal(tier == i + 1, enemies[i].transform.Find("p/body/c" + tier).gameObject.activeSelf);
        enemies[4].Hurt(801);
        Assert.True(enemies[4].transform.Find("p/body/c1").gameObject.activeSelf);
        Assert.Equal("200", enemies[4].transform.Find("p/text/hp").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void A_killed_enemy_splits_into_two_smaller_ones_and_Enemy12_into_three()
    {
        Start();
        QuietLevel();
        int total = Level.level_enemy_count_total;
        Enemy one = MakeEnemy(EnemyType.Enemy01, new Vector3(-3, 6, 0), 3, 100);
        one.Hurt(100);
        Enemy[] halves = Alive(EnemyType.Enemy01);
        Assert.Equal(2, halves.Length);
        Assert.All(halves, e => Assert.Equal((BigInteger)50, e.hp));
        Assert.All(halves, e => Assert.Equal(0.5f, e.transform.localScale.x));
        Assert.Equal(total, Level.level_enemy_count_total);

        Enemy twelve = MakeEnemy(EnemyType.Enemy12, new Vector3(3, 6, 0), 3, 100);
        twelve.Hurt(100);
        Assert.Equal(3, Alive(EnemyType.Enemy12).Length);
        Assert.Equal(total + 3, Level.level_enemy_count_total);
        Assert.Equal(2, Level.enemy_count_death);
    }

    [Fact]
    public void Enemy05_slows_the_ship_and_its_death_gives_the_speed_back_once()
    {
        Start(android: true);
        QuietLevel();
        PlayerManager.Instance.SetShot(true);
        PlayerManager.Instance.wuQi.WuQiActive(false);
        Enemy slower = MakeEnemy(EnemyType.Enemy05, Ship.position + new Vector3(1.2f, 0, 0), 1, 100000);
        Wait(0.05f);
        Assert.Contains(Engine.roots, r => r.name == "BuffLineRender(Clone)" && r.activeSelf);
        // Its death lifts the limit, and so does the end of its range touching the ship: once.
        slower.Hurt(slower.hp);
        Wait(1);
        Assert.Equal(25f, Speed(1), 1);
        Wait(0.5f);
        MakeEnemy(EnemyType.Enemy05, Ship.position + new Vector3(0, 1.2f, 0), 1, 100000);
        Wait(0.05f);
        Assert.Equal(12.5f, Speed(-1), 1);
    }

    /// <summary> The ship's speed over one frame of a drag to the side. </summary>
    static float Speed(int side)
    {
        Engine.Touch(540, 600);
        Engine.Step();
        float x = Ship.position.x;
        Engine.Touch(540 + side * 500, 600);
        Engine.Step();
        float speed = Mathf.Abs(Ship.position.x - x) / Engine.FrameTime;
        Engine.Release();
        Engine.Step();
        return speed;
    }
}
