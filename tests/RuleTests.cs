/*
 * Checks the rules the jobs rest on: elemental state combinations and immunity, burn and freeze
 * spread, damage rounding and slowing, earth shatter and bounces, fire and air scaling by level,
 * and how many enemies a wave spawns. Each test starts a new game, mostly with waves:false so that
 * only the enemies it places exist. It then calls component methods directly or acts through
 * gestures. Hit and Throw let several cases share one enemy, so the results can be written as
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases together.</summary>
public class RuleTests
{
    /// <summary>
    /// Names of statusEffekt's bool fields, written and read by reflection; the empty first entry
    /// stands for no state and is skipped when results are read.
    /// </summary>
    static readonly string[] states = { "", "air", "fire", "ice", "earth", "burn", "freeze" };

    /// <summary>The states after a hit on an enemy that had only the given state.</summary>
    static string Hit(statusEffekt status, string state, Action<statusEffekt> hit)
    {
        // Clearing every flag first means only the given state is set before the hit; the result
        // lists the true flags in this array's order, separated by spaces, for example "air ice".
        status.resetStatus();
        if (state != "") typeof(statusEffekt).GetField(state).SetValue(status, true);
        hit(status);
        return string.Join(" ", states.Skip(1).Where(s => (bool)typeof(statusEffekt).GetField(s).GetValue(status)));
    }

    [Fact]
    public void ElementsCombineIntoStatesThatImmunityBlocksAndBurnAndFreezeSpread()
    {
        Play.Game(waves: false);
        statusEffekt status = Play.Enemy(0).GetComponent<statusEffekt>();
        // The states before the hit: none, air, fire, ice, earth, burn, freeze.
        Assert.Equal(new[] { "", "air", "air", "freeze", "air", "burn", "freeze" }, states.Select(s => Hit(status, s, e => e.hitByAirMagic())));
        // For example, air on ice gives freeze, fire on ice leaves nothing, ice on fire or burn
        // leaves nothing, and earth on fire or burn gives burn.
        Assert.Equal(new[] { "fire", "fire", "fire", "", "burn", "burn", "" }, states.Select(s => Hit(status, s, e => e.hitByFireMagic())));
        Assert.Equal(new[] { "ice", "ice", "", "ice", "ice", "", "freeze" }, states.Select(s => Hit(status, s, e => e.hitByIceMagic())));
        Assert.Equal(new[] { "earth", "earth", "burn", "earth", "earth", "burn", "earth" }, states.Select(s => Hit(status, s, e => e.hitByEarthMagic())));

        // An immunity blocks both the matching hit and the state it would lead to, while other
        // states still apply: with ice immunity, air on an iced enemy gives "air ice" instead of
        // freeze.
        status.immunity = magicType.fireMagic;
        Assert.Equal("", Hit(status, "", e => e.hitByFireMagic()));
        Assert.Equal("", Hit(status, "", e => e.applyBurn()));
        status.immunity = magicType.iceMagic;
        Assert.Equal("air ice", Hit(status, "ice", e => e.hitByAirMagic()));
        Assert.Equal("", Hit(status, "", e => e.hitByIceMagic()));
        Assert.Equal("", Hit(status, "", e => e.applyFreeze()));
        status.immunity = magicType.none;

        // Burn ticks burnDmg * wave / 10 every burnTick and ends 1.5 s after it is applied.
        Play.Spawner.waveCount = 5;
        Hit(status, "", e => e.applyBurn());
        Host.Wait(1.1f);
        Assert.Equal(80, status.GetComponent<enemyController>().currentHealth);
        Host.Wait(1);
        Assert.Equal(80, status.GetComponent<enemyController>().currentHealth);

        // Air spreads burn up to 4 units ahead, and freeze to iced enemies up to 5 units ahead.
        float x = status.transform.position.x;
        // The near enemy is 3 units ahead and the far one 4.5 units ahead.
        statusEffekt near = Play.Enemy(x + 3).GetComponent<statusEffekt>(), far = Play.Enemy(x + 4.5f).GetComponent<statusEffekt>();
        Hit(status, "burn", e => e.hitByAirMagic());
        Assert.True(near.burn);
        Assert.False(far.burn);
        near.resetStatus();
        // The far enemy is within 5 units but not iced, so it stays unfrozen while the iced near
        // one freezes.
        near.ice = true;
        Hit(status, "freeze", e => e.hitByAirMagic());
        Assert.True(near.freeze);
        Assert.False(far.freeze);
    }

    [Fact]
    public void EnemiesIgnoreTheirImmunityRoundDamageAndAreSlowedByIceAndStoppedByFreeze()
    {
        Play.Game(waves: false);
        enemyController enemy = Play.Enemy(0);
        // Damage of the enemy's own immunity type is dropped; halves are rounded, so 12.5 fire
        // from 100 leaves 88, then 1.5 air leaves 86.
        enemy.immunity = magicType.earthMagic;
        enemy.addDamage(50, magicType.earthMagic);
        enemy.addDamage(12.5, magicType.earthMagic);
        Assert.Equal(100, enemy.currentHealth);
        enemy.addDamage(12.5, magicType.fireMagic);
        Assert.Equal(88, enemy.currentHealth);
        enemy.addDamage(1.5, magicType.airMagic);
        Assert.Equal(86, enemy.currentHealth);

        statusEffekt status = enemy.GetComponent<statusEffekt>();
        Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
        // Enemies walk toward negative x; ice level 1 slows them to 0.3 units per second and level
        // 2 to 0.2, compared to three decimals, and freeze brings the speed to 0.
        foreach (var (level, speed) in new[] { (1, 0.3f), (2, 0.2f) })
        {
            Play.Upgrades.iceUpgrade = level;
            status.hitByIceMagic();
            Host.Wait(0.1f);
            Assert.Equal(-speed, body.velocity.x, 3);
        }
        status.applyFreeze();
        Host.Wait(0.1f);
        Assert.Equal(0, body.velocity.x);
    }

    /// <summary>Throws earth steeply from the wand at that level and lets it land until it breaks.</summary>
    static void Throw(int level)
    {
        // Press at the wand at (-5.5, 1.5) and drag to (-5.8, -0.8), a short pull mostly downward,
        // for a steep throw; wait until the boulder is gone, then another 4 s before the next
        // throw.
        Play.Upgrades.earthUpgrade = level;
        Play.Down(-5.5f, 1.5f);
        Play.Move(-5.8f, -0.8f);
        Host.Wait(0.4f);
        Host.Up();
        earthMagicController boulder = Play.All<earthMagicController>().Single();
        Assert.True(Play.WaitUntil(() => !Play.Alive(boulder), 6));
        Host.Wait(4);
    }

    [Fact]
    public void EarthShattersFrozenEnemiesAndBouncesByLevel()
    {
        Play.Game(waves: false);
        enemyController frozen = Play.Enemy(-1);
        // The boss comes from wave 5's boss spawner prefab; its immunity is cleared on both
        // components so that freeze and earth reach it.
        enemyController boss = Play.Enemy(-3, Play.Spawner.waves[4].enemyBoss.GetComponent<bossSpawnerController>().bossEnemy.transform);
        boss.immunity = boss.GetComponent<statusEffekt>().immunity = magicType.none;
        frozen.GetComponent<statusEffekt>().applyFreeze();
        boss.GetComponent<statusEffekt>().applyFreeze();
        Throw(1);
        // The frozen ordinary enemy loses a third of 100, which is 33 in integer math, plus level
        // 1's 20, ending at 47; the boss loses 500 of its 1000 plus 20, ending at 480.
        Assert.Equal(100 - 100 / 3 - 20, frozen.currentHealth);
        Assert.Equal(1000 - 500 - 20, boss.currentHealth);
        UnityEngine.Object.Destroy(frozen.gameObject);
        UnityEngine.Object.Destroy(boss.gameObject);

        // An enemy near the landings takes the level's earth damage at each one.
        foreach (var (level, damage, landings) in new[] { (3, 20, 2), (5, 30, 3) })
        {
            enemyController enemy = Play.Enemy(0);
            Throw(level);
            Assert.Equal(100 - landings * damage, enemy.currentHealth);
            UnityEngine.Object.Destroy(enemy.gameObject);
        }
    }

    [Fact]
    public void FireDamageGrowsWithItsLevel()
    {
        Play.Game(waves: false);
        enemyController enemy = Play.Enemy(-2);
        // Each level's beam, held 0.4 s from (-1, 2) over the enemy at x -2, costs the listed
        // total; level 3 is not checked.
        foreach (var (level, damage) in new[] { (1, 5), (2, 8), (4, 10), (5, 12) })
        {
            Play.Upgrades.fireUpgrade = level;
            enemy.currentHealth = 100;
            Play.Down(-1, 2);
            Host.Wait(0.4f);
            Host.Up();
            Host.Wait(0.1f);
            Assert.Equal(100 - damage, enemy.currentHealth);
        }
    }

    [Fact]
    public void AirCastsASecondGustAtLevelThreeAndAThirdAtFive()
    {
        Play.Game(waves: false);
        // The gusts are counted 0.6 s after a tap at (0, 7), and the 3 s wait clears them before
        // the next level.
        foreach (var (level, gusts) in new[] { (2, 1), (3, 2), (5, 3) })
        {
            Play.Upgrades.airUpgrade = level;
            Play.Tap(0, 7);
            Host.Wait(0.6f);
            Assert.Equal(gusts, Play.All<airMagicController>().Length);
            Host.Wait(3);
        }
    }

    /// <summary>How many enemies the first wave spawns with a weight budget of 5, one at a time.</summary>
    static int Spawned(float normalChance, float smallChance)
    {
        Play.Game();
        enemySpawn.Wave wave = Play.Spawner.waves[0];
        (wave.count, wave.maxEnemiesAtOnce, wave.minWait, wave.maxWait, wave.normalChance, wave.smallChance) = (5, 1, 0, 0, normalChance, smallChance);
        var seen = new HashSet<enemyController>();
        Play.WaitUntil(() => { seen.UnionWith(Play.All<enemyController>()); return false; }, 15);
        return seen.Count;
    }

    [Fact]
    public void AWaveSpawnsUntilTheWeightsOfItsEnemiesReachItsCount()
    {
        // Normals only gives 3 enemies, smalls only gives 5, and both chances at zero gives 2.
        Assert.Equal(3, Spawned(1, 0));
        Assert.Equal(5, Spawned(0, 1));
        Assert.Equal(2, Spawned(0, 0));
    }
}
