/*
 * Survival tests build the mode's scene in Survival: the player, a SurvivalMission, a wave label,
 * walker and gunner prefabs, and the reSpawnEnemyMgr that holds the kill goals and coin bonuses.
 * Helpers place enemies along z, kill them with Shoot and tick until the wave banner shows. This
 * lets each test check wave sizes, spawn timing, enemy tiers, drops and achievements against the
 * manager's counters and saved values.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

/// <summary>Survival: SKY3, "__Mission" with SurvivalMission, "__RespawnEnemy" with its waves of walkers and gunners.</summary>
public class SurvivalTest : EnemyTest
{
    SurvivalMission survival;
    reSpawnEnemyMgr waves;
    GameObject walker, gunner;

    /// <summary>
    /// The optional arrays replace the 20 walkers and 20 gunners used as each wave's normal and
    /// boss prefabs.
    /// </summary>
    void Survival(GameObject[] enemies = null, GameObject[] bosses = null)
    {
        sky = Sky(Vector3.zero);
        survival = new GameObject("__Mission").AddComponent<SurvivalMission>();
        new GameObject("Label(Wave)", typeof(UILabel));
        walker = Prefab("Walker", EnemyParts);
        Wire(walker.AddComponent<SurvivalEnemy>());
        gunner = Prefab("Gunner", EnemyParts);
        SurvivalGunEnemy gun = gunner.AddComponent<SurvivalGunEnemy>();
        gun.attackDistance = 6f;
        gun.enemyBullet = Shot();
        gun.launcherPoint = Engine.Asset("Launcher").transform;
        gun.launcherPoint.parent = gunner.transform;
        Wire(gun);
        waves = new GameObject("__RespawnEnemy").AddComponent<reSpawnEnemyMgr>();
        // Kill goals and coin bonuses pair by index, so 3 kills pay 100.
        waves.killAchievNumber = new[] { 3, 10, 20, 30, 40, 50, 60, 70 };
        waves.bonusButter = new[] { 100, 200, 300, 400, 500, 600, 700, 800 };
        waves._enemy = enemies ?? Enumerable.Repeat(walker, 20).ToArray();
        waves._bossEnemy = bosses ?? Enumerable.Repeat(gunner, 20).ToArray();
        Wire(waves);
        Tick();
    }

    T Place<T>(GameObject prefab, float distance) where T : Component
    {
        return ((GameObject)Object.Instantiate(prefab, new Vector3(0f, 0f, distance), Quaternion.identity)).GetComponent<T>();
    }

    void Kill(int count)
    {
        // The walkers are placed 30 along z, away from the player. One Tick passes before each is
        // shot once.
        SurvivalEnemy[] enemies = Enumerable.Range(0, count).Select(i => Place<SurvivalEnemy>(walker, 30f)).ToArray();
        Tick();
        foreach (SurvivalEnemy enemy in enemies) Shoot(enemy, 1);
    }

    /// <summary>Runs until the wave banner shows; returns the mission time left just before.</summary>
    int UntilBanner(string text)
    {
        UILabel banner = GameObject.Find("Label(Wave)").GetComponent<UILabel>();
        int before = survival.timeLeft;
        // The loop runs at most 300 ticks, which is 10 s at 30 frames a second. before keeps the
        // time left from the frame before the banner, so time added along with the banner shows as
        // a jump.
        for (int i = 0; i < 300 && !banner.enabled; i++)
        {
            before = survival.timeLeft;
            Tick();
        }
        Assert.Equal(text, banner.text);
        return before;
    }

    [Fact]
    public void WavesSpawnEvery4sUpToTheirSizeWithABossLastAndClearingOneBringsTheNext()
    {
        Survival();
        // One walker appears 4 s in. By 28 s there are four walkers and then one gunner, so wave 1
        // holds five with its boss last, all within 26 of the player.
        Engine.Run(4.2f);
        Assert.Single(Clones("Walker"));
        Engine.Run(24f);
        Assert.Equal(4, Clones("Walker").Length);
        Assert.Single(Clones("Gunner"));
        Assert.All(Clones("Walker").Concat(Clones("Gunner")), e => Assert.InRange(e.transform.position.magnitude, 0f, 26f));
        foreach (GameObject enemy in Clones("Walker").Concat(Clones("Gunner"))) Shoot(enemy.transform, 1);
        // Five kills clear wave 1. The banner adds 60 s of time (asserted as 59 to 60, allowing
        // for the tick's countdown), then hides 2 s later with a goal of 10.
        Assert.Equal(5, waves.totalKill);
        int before = UntilBanner("Wave 2");
        Assert.InRange(survival.timeLeft, before + 59, before + 60);
        Engine.Run(2.1f);
        Assert.False(GameObject.Find("Label(Wave)").GetComponent<UILabel>().enabled);
        Assert.Equal("10", waves.maxKillLabel.text);
        // Wave 2 fills to nine walkers and one gunner.
        Engine.Run(45f);
        Assert.Equal(9, Clones("Walker").Length);
        Assert.Single(Clones("Gunner"));
    }

    [Fact]
    public void WavesGrowByFiveEverySecondWaveAndFromWave5TheLastTwoSlotsAreBosses()
    {
        Survival(Enumerable.Range(0, 6).Select(i => Prefab("Mob" + i)).ToArray(), Enumerable.Range(0, 6).Select(i => Prefab("Boss" + i)).ToArray());
        for (int wave = 2; wave <= 5; wave++)
        {
            // Setting currentEnemy to 100 counts the wave as cleared, so the next banner comes.
            waves.currentEnemy = 100;
            UntilBanner("Wave " + wave);
            Engine.Run(2.1f);
            // The sizes for waves 2 to 5 are 10, 10, 15 and 15.
            Assert.Equal(new[] { 10, 10, 15, 15 }[wave - 2].ToString(), waves.maxKillLabel.text);
        }
        Engine.Run(70f);
        // Wave 5 uses prefab index 4: 13 normal enemies and 2 bosses fill its 15 slots.
        Assert.Equal(13, Clones("Mob4").Length);
        Assert.Equal(2, Clones("Boss4").Length);
    }

    [Fact]
    public void SurvivalEnemyStrikesCountsItsDeathDropsAndLaterOnesAreTougher()
    {
        Survival();
        walker.GetComponent<SurvivalEnemy>().enemyHp = 20;
        walker.GetComponent<SurvivalEnemy>().enemyDamage = 6;
        // A walker placed 3 from the player strikes within 1 s for its damage: 100 - 6 = 94.
        SurvivalEnemy early = Place<SurvivalEnemy>(walker, 3f);
        Engine.Run(1f);
        Assert.Equal(94, sky.skyHP);
        SeedRoll(61, 99);
        // Two shots kill the 20-HP walker. Current, total and best kills each reach 1, and the
        // best is saved.
        Shoot(early, 2);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { waves.currentEnemy, waves.totalKill, waves.bestTotalKill });
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("BestTotalKill"));
        AssertDrop("_dropItem0", 0.5f, early);
        AssertDies(early, early.animation);
        // A startTime of 101 gives a new walker 200 HP and 38 damage.
        waves.startTime = 101f;
        SurvivalEnemy late = Place<SurvivalEnemy>(walker, 30f);
        Tick();
        Assert.Equal(new[] { 200, 38 }, new[] { late.enemyHp, late.enemyDamage });
    }

    [Theory]
    [InlineData(50f, 20, 6)]
    [InlineData(51f, 100, 18)]
    [InlineData(71f, 150, 28)]
    public void SurvivalEnemiesSpawnedLaterGetTougherTiers(float elapsed, int hp, int damage)
    {
        Survival();
        walker.GetComponent<SurvivalEnemy>().enemyHp = 20;
        walker.GetComponent<SurvivalEnemy>().enemyDamage = 6;
        // Tiers by startTime: 50 keeps the prefab's 20 HP and 6 damage, 51 gives 100 and 18, and
        // 71 gives 150 and 28.
        waves.startTime = elapsed;
        SurvivalEnemy enemy = Place<SurvivalEnemy>(walker, 30f);
        Tick();
        Assert.Equal(new[] { hp, damage }, new[] { enemy.enemyHp, enemy.enemyDamage });
    }

    [Fact]
    public void SurvivalGunEnemyWalksIntoItsAttackDistanceShootsAndItsDeathCounts()
    {
        Survival();
        SurvivalGunEnemy gun = Place<SurvivalGunEnemy>(gunner, 10f);
        // Placed 10 away, the gunner walks in to about 6 from the player, its attack distance. It
        // fires one shot from its launcher back along z at about 30.
        Engine.Run(2.5f);
        Rigidbody shot = Assert.Single(Clones("Shot")).GetComponent<Rigidbody>();
        Assert.InRange(gun.transform.position.z, 5.8f, 6f);
        Assert.InRange(shot.velocity.z, -30f, -29f);
        Assert.Equal(gun.launcherPoint.position, shot.transform.position);
        while (gun.currentDelay < gun.maxDelay) Tick();
        SeedRoll(0, 9);
        Shoot(gun, 1);
        Assert.Equal(new[] { 1, 1 }, new[] { waves.currentEnemy, waves.totalKill });
        AssertDrop("_dropItem3", 0.9f, gun);
        AssertDies(gun, gun.animation);
        Assert.Single(Clones("Shot"));
    }

    [Fact]
    public void AnAchievementPaysItsCoinsAndShowsThePanelOnlyOnce()
    {
        EncryptedPlayerPrefs.SetInt("ButterCoin", 50);
        Survival();
        // Three kills meet the first goal: 100 coins are added to the 50 already saved, the panel
        // flag is saved, and the panel shows its labels until it hides after 5 s.
        Kill(3);
        Assert.Equal(150, EncryptedPlayerPrefs.GetInt("ButterCoin"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("achievementPanel0"));
        Assert.True(waves._achievement.activeSelf);
        Assert.Equal(new[] { "3  kills", "+ 100" }, new[] { waves.achievKillLabel.text, waves.achievBonusLabel.text });
        Engine.Run(5.1f);
        Assert.False(waves._achievement.activeSelf);
        // With totalKill reset the goal is met again, but the saved flag stops a second payment
        // and panel.
        waves.totalKill = 0;
        Kill(3);
        Assert.Equal(150, ButterCoin.Instance().myButter);
        Assert.False(waves._achievement.activeSelf);
    }

    [Fact]
    public void SurvivalMissionStartsTheWaveAndEndsItWhenItsTimeRunsOut()
    {
        survival = new GameObject("__Mission").AddComponent<SurvivalMission>();
        // A 3 s clock starts the wave on the first frame and counts down once a second. It ends
        // the wave at 0 and stays at 0.
        survival.timeLeft = 3;
        Tick();
        Assert.True(survival.isWaveStart);
        Engine.Run(1.1f);
        Assert.Equal(2, survival.timeLeft);
        Engine.Run(2f);
        Assert.Equal(0, survival.timeLeft);
        Assert.False(survival.isWaveStart);
        Engine.Run(2f);
        Assert.Equal(0, survival.timeLeft);
    }
}
