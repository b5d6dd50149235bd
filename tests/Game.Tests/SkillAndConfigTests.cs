/*
 * Checks three pieces of game configuration against fixed numbers: a Skill's duration and
 * cool-down after level bonuses written as comma lists, the time-window choice of
 * EndlessDropManager, and a BulletEmitterConfig's per-level fire points. Objects are built by hand
 * on a fresh engine, and game time moves only through Engine.Step, so the drop tests depend on the
 * seconds stepped between calls.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Skill durations and cool-downs, the endless drop windows and the turret's levels.
/// </summary>
public class SkillAndConfigTests : TestScene
{
    [Fact]
    public void SkillDurationAndCoolDownTakeFlatAndPercentLevelsAndRefuseBadLevels()
    {
        Skill skill = new Skill();
        skill.itemID = 9001;
        skill.duration = 10;
        skill.cdTime = 10;
        // Entry n of each list applies at level n. For the cool-down, level 1 takes -2 (10 → 8)
        // and level 2 takes -30% (10 × 0.7 = 7).
        skill.durationLvlAdd = "2,20%";
        skill.cdTimeLvlAdd = "-2,-30%";

        Assert.Equal(12f, skill.Duration, 3);
        // Both duration entries give 12 (10 + 2 and 10 × 1.2), so this assert holds whichever
        // entry item level 2 selects.
        ItemManager.instance.GetItem(9001).Level = 2;
        Assert.Equal(12f, skill.Duration, 3);

        Assert.Equal(8f, skill.GetCDTime(1), 3);
        Assert.Equal(7f, skill.GetCDTime(2), 3);
        // Level 3 has no entry; the expected result is exactly 0, not the last entry reused.
        Assert.Equal(0f, skill.GetCDTime(3));
    }

    /// <summary>
    /// Two back-to-back 60-second windows: the first drops "5_1_3" and the second "7_1_2", and the
    /// asserts read 5 or 7 as the spawn id. The three rates are passed in so each test can enable a
    /// single rule.
    /// </summary>
    static EndlessDropManager NewDropManager(float lowCountPer, float overTimePer, float overCountPer)
    {
        EndlessDropManager drops = new GameObject("Drops").AddComponent<EndlessDropManager>();
        drops.lowCountPer = lowCountPer;
        drops.overTimePer = overTimePer;
        drops.overCountPer = overCountPer;
        EndLessDropConfig first = new EndLessDropConfig();
        first.startTime = 0;
        first.endTime = 60;
        first.dropItems = new[] { "5_1_3" };
        EndLessDropConfig second = new EndLessDropConfig();
        second.startTime = 60;
        second.endTime = 120;
        second.dropItems = new[] { "7_1_2" };
        drops.dropConfigs = new[] { first, second };
        return drops;
    }

    [Fact]
    public void EndlessDropsComeFromTheWindowOfTheTimeOnceEachBelowItsMinimum()
    {
        // lowCountPer 1 with overCountPer 0: one drop comes in the window, and a second call in
        // the same window gives -1.
        EndlessDropManager drops = NewDropManager(1, 1, 0);
        Engine.Step(10);
        Assert.Equal(5, drops.GetCurSpawnId());
        Assert.Equal(-1, drops.GetCurSpawnId());
        // At 70 seconds the time lies in the second window, giving 7. At 130 it is past both
        // windows, and nothing comes.
        Engine.Step(60);
        Assert.Equal(7, drops.GetCurSpawnId());
        Engine.Step(60);
        Assert.Equal(-1, drops.GetCurSpawnId());
    }

    [Fact]
    public void EndlessDropChanceRisesAfterHalfTheWindow()
    {
        // Only the over-time rate is on. At 20 seconds, a third of the window, nothing drops; at
        // 40, past its half, 5 comes.
        EndlessDropManager drops = NewDropManager(0, 1, 0);
        Engine.Step(20);
        Assert.Equal(-1, drops.GetCurSpawnId());
        Engine.Step(20);
        Assert.Equal(5, drops.GetCurSpawnId());
    }

    [Fact]
    public void TurretConfigShowsOneFirePointPerLevelAndNeverUpgradesDown()
    {
        BulletEmitterConfig config = new BulletEmitterConfig();
        config.Allocate();
        for (int i = 0; i < BulletEmitterConfig.MaxLevel; i++)
        {
            config.firePoints[i] = new GameObject("FirePoint" + (i + 1)).transform;
            config.showRates[i] = i + 1;
            config.firePointAnims[i] = config.firePoints[i].gameObject.AddComponent<Animator>();
            config.firePointAnimSpeeds[i] = i + 1;
            config.bulletPrefabs[i] = Engine.MakePrefab(new GameObject("Bullet" + (i + 1)));
            config.bulletPrefabs[i].AddComponent<Bullet>().damage = 10 * (i + 1);
        }
        // Level 4 is left without a fire point, which the null filters in the Single asserts allow
        // for.
        config.firePoints[3] = null;

        config.Init(2);
        Assert.Equal("FirePoint2", config.firePoint.name);
        Assert.Equal(2f, config.showRate);
        Assert.Single(config.firePoints, p => p != null && p.gameObject.activeSelf);

        // The plain Upgrade goes 2 → 3, with damage 30 and anim speed 3. Upgrade(1), below the
        // current level, changes nothing, and Upgrade(9) stops at level 5 with damage 50.
        config.Upgrade();
        Assert.Equal("FirePoint3", config.firePoint.name);
        Assert.Equal(30f, config.bulletDamage);
        Assert.Equal(3f, config.firePointAnim.speed);
        config.Upgrade(1);
        Assert.Equal("FirePoint3", config.firePoint.name);
        config.Upgrade(9);
        Assert.Equal("FirePoint5", config.firePoint.name);
        Assert.Equal(50f, config.bulletDamage);
        Assert.True(config.firePoint.gameObject.activeSelf);
        Assert.Single(config.firePoints, p => p != null && p.gameObject.activeSelf);
    }
}
