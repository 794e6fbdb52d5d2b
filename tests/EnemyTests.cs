/*
 * Exercises each enemy type in small simulated scenes. The shared base places SKY3 at the origin,
 * builds the stage's Mission and puts the enemy straight ahead on +z. It also offers helpers for
 * bullet and explosion hits, for fixing the drop roll in advance, and for checking drops and the
 * death sequence. The subclasses group the checks into rules several types must share, story
 * enemies, and bosses with their mobs and wave manager. Each test advances time with Tick or
 * Engine.Run, then asserts on SKY3's HP, Mission counters, clones and recorded sounds. Spawn must
 * run before sky or mission are read, since it is what fills them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

/// <summary>An enemy fights SKY3 at the origin, with the stage's Mission.</summary>
public abstract class EnemyTest : SceneTest
{
    /// <summary>
    /// Filled by Spawn. Tests that create their enemy with Enemy directly leave it unset.
    /// </summary>
    protected SkyState sky;
    protected Mission mission;

    /// <summary>
    /// Puts the enemy distance units ahead on +z, named after its type. The tests use 30 for the
    /// out-of-range cases and 3 to 9 for enemies meant to reach or shoot SKY3.
    /// </summary>
    protected Component Spawn(Type type, float distance, int stage)
    {
        sky = Sky(Vector3.zero);
        mission = Mission(stage);
        return Enemy(type, type.Name, new Vector3(0f, 0f, distance));
    }

    /// <summary>
    /// Typed wrapper over Spawn. The stage defaults to 2 unless a test needs that stage's own
    /// rules.
    /// </summary>
    protected T Spawn<T>(float distance, int stage = 2) where T : Component { return (T)Spawn(typeof(T), distance, stage); }

    /// <summary>
    /// A Rigidbody prefab named Shot. Tests hand it to an enemy's enemyBullet and then count Shot
    /// clones to see whether the enemy fired.
    /// </summary>
    protected static Rigidbody Shot() { return Prefab("Shot", typeof(Rigidbody)).GetComponent<Rigidbody>(); }

    /// <summary>
    /// All hits come from the one playerBullet-tagged object. In the zombie test two hits take 1020
    /// HP to 1000, so each hit does 10 unless PlayerBulletScript.bulletDamage is raised first.
    /// </summary>
    protected static void Shoot(Component enemy, int times)
    {
        GameObject bullet = Tagged("playerBullet");
        for (int i = 0; i < times; i++) Hit(enemy, bullet);
    }

    /// <summary>
    /// A single hit from an explosion-tagged object. Several tests kill high-HP enemies with it in
    /// one call.
    /// </summary>
    protected static void Blast(Component enemy) { Hit(enemy, Tagged("explosion")); }

    /// <summary>Seeds Random so that the next Random.Range(0, 100), the drop roll, falls in low..high.</summary>
    protected static void SeedRoll(int low, int high)
    {
        // Tries seeds 0, 1, 2 and so on until one whose first Range(0, 100) lands in low..high,
        // both ends included.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.seed = seed;
            int roll = UnityEngine.Random.Range(0, 100);
            if (roll < low || roll > high) continue;
            // The probe roll above used up that value, so the seed is set again. Without this the
            // enemy would draw the following number and could pick another drop.
            UnityEngine.Random.seed = seed;
            return;
        }
    }

    /// <summary>The only drop is item, under the enemy at the height.</summary>
    protected static void AssertDrop(string item, float height, Component enemy)
    {
        Vector3 at = enemy.transform.position;
        // Exactly one clone of the item must exist, at the enemy's x and z but at the given
        // height.
        Assert.Equal(new Vector3(at.x, height, at.z), Assert.Single(Clones(item)).transform.position);
        // Exactly one _dropItem object is expected when the item is one of them. For a non-rolled
        // drop such as _collectKeyObj, none is expected.
        Assert.Equal(item.StartsWith("_dropItem") ? 1 : 0, Engine.Objects.Count(o => o.name.StartsWith("_dropItem")));
    }

    /// <summary>Dead: the dead clip, collider and agent off, removed 3 s after death.</summary>
    protected static void AssertDies(Component enemy, Animation clips)
    {
        // One tick lets the death take effect before its effects are checked.
        Tick();
        Assert.True(clips.IsPlaying("dead"));
        Assert.False(enemy.GetComponent<CapsuleCollider>().enabled);
        NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();
        // Enemies without a NavMeshAgent pass this check as well.
        Assert.False(agent != null && agent.enabled);
        // 2.8 s and then 0.3 s more bracket the 3 s removal: the enemy still exists at 2.8 s and
        // is gone by 3.1 s.
        Engine.Run(2.8f);
        Assert.True(enemy != null);
        Engine.Run(0.3f);
        Assert.True(enemy == null);
    }
}

/// <summary>
/// Rules checked across several enemy types, one Theory row per type.
/// </summary>
public class EnemyRulesTest : EnemyTest
{
    [Theory]
    [InlineData(typeof(patrolEnemy))]
    [InlineData(typeof(GunEnemy))]
    [InlineData(typeof(KingGunEnemy))]
    [InlineData(typeof(KingEnemy))]
    public void AnEnemyOutOfRangeDoesNotAttack(Type type)
    {
        Component enemy = Spawn(type, 30f, 2);
        // Only types with a public enemyBullet field get a Shot. The null-conditional skips the
        // others, so melee types run the same test.
        type.GetField("enemyBullet")?.SetValue(enemy, Shot());
        Engine.Run(3f);
        // SKY3 keeps its full 100 HP and no Shot clone exists, so nothing hit it and nothing was
        // fired in 3 s.
        Assert.Equal(100, sky.skyHP);
        Assert.Empty(Clones("Shot"));
    }

    [Theory]
    [InlineData(typeof(patrolEnemy))]
    [InlineData(typeof(GunEnemy))]
    [InlineData(typeof(TargetGunEnemy))]
    [InlineData(typeof(ZombieEnemy))]
    [InlineData(typeof(KingEnemy))]
    [InlineData(typeof(MakeSquidEnemy))]
    public void ADeadEnemyIgnoresFurtherHitsAndWithEffectsOffMakesNoSound(Type type)
    {
        // With effect sound off, the AudioSource must record no one-shots, even through the death
        // and the later hits.
        MenuMgr.isEffectSound = false;
        Component enemy = Spawn(type, 30f, 2);
        Tick();
        // 1000 damage kills on the first bullet. The other two bullets and the blast then hit a
        // dead enemy, and there must still be one counted kill and at most one drop.
        PlayerBulletScript.bulletDamage = 1000;
        Shoot(enemy, 3);
        Blast(enemy);
        Engine.Run(1f);
        Assert.Equal(1, mission.currentEnemy);
        Assert.True(Engine.Objects.Count(o => o.name.StartsWith("_dropItem")) <= 1);
        Assert.Empty(enemy.GetComponent<AudioSource>().oneShots);
    }
}

public class StoryEnemyTest : EnemyTest
{
    [Fact]
    public void NormalEnemyChasesThePlayerStrikesEvery70FramesAndDropsByItsTable()
    {
        // These story enemies are given an object named Player, whose playerScript health takes
        // the strikes, instead of SKY3.
        playerScript player = new GameObject("Player").AddComponent<playerScript>();
        normalEnemy enemy = Enemy<normalEnemy>("Thug", new Vector3(0f, 0f, 5f));
        enemy.enemyDamage = 7;
        Engine.Run(1f);
        // Starting at z 5, after 1 s it stands about 3 units from the player at the origin.
        Assert.InRange(enemy.transform.position.z, 2.8f, 3.2f);
        Engine.Run(1f);
        // The first strike takes 100 to 93, and one more period of 70 frames takes it to 86.
        Assert.Equal(93, player.currentHealth);
        Engine.Run(70 * FrameTime);
        Assert.Equal(86, player.currentHealth);
        // A roll of 81..99 makes this enemy drop _dropItem0, at height 1.
        SeedRoll(81, 99);
        Shoot(enemy, 4);
        AssertDrop("_dropItem0", 1f, enemy);
        Tick();
        Assert.True(enemy.animation.IsPlaying("dead"));
        Engine.Run(3f);
        Assert.True(enemy == null);
    }

    [Fact]
    public void EnemyScriptClosesToTenUnitsAndDropsAtOnceWhenShotDown()
    {
        new GameObject("Player");
        EnemyScript enemy = Enemy<EnemyScript>("Drone", new Vector3(0f, 0f, 14f));
        Engine.Run(3f);
        // It starts at 14 and ends between 9.9 and 10, so it stops ten units from the Player.
        Assert.InRange(enemy.transform.position.z, 9.9f, 10f);
        // A roll of 61..80 gives _dropItem1 at height 0. The enemy is gone on the next tick rather
        // than playing a dead clip.
        SeedRoll(61, 80);
        Shoot(enemy, 4);
        AssertDrop("_dropItem1", 0f, enemy);
        Tick();
        Assert.True(enemy == null);
    }

    [Fact]
    public void PatrolEnemyPatrolsNoticesTheHeroStrikesAfter0_7sAndDropsTheKeyInStage1()
    {
        patrolEnemy enemy = Spawn<patrolEnemy>(16f, stage: 1);
        // A waypoint at 30 draws it away from SKY3 first, so it goes from 16 to about 18 in 1 s.
        enemy.wayPoint0.transform.position = new Vector3(0f, 0f, 30f);
        enemy.enemyDamage = 5;
        Engine.Run(1f);
        Assert.InRange(enemy.transform.position.z, 17.5f, 18.5f);
        // Moved to 8 units from SKY3, it notices the hero. Within 4.5 s one strike of 5 takes HP
        // from 100 to 95, with the attack sound and a single shout image.
        enemy.transform.position = new Vector3(0f, 0f, 8f);
        Engine.Run(4.5f);
        Assert.Equal(95, sky.skyHP);
        Assert.Contains(enemy._attackSound, enemy.audio.oneShots);
        Assert.Single(Clones("_shoutImage"));
        Shoot(enemy, 4);
        // In stage 1 the kill is counted but the kill label stays hidden. The drop is the key at
        // height 0.5 rather than a rolled item.
        Assert.Equal(1, mission.currentEnemy);
        Assert.False(mission._missionKillLabel.activeSelf);
        AssertDrop("_collectKeyObj", 0.5f, enemy);
        AssertDies(enemy, enemy.animation);
    }

    [Fact]
    public void GunEnemyShootsAlongItsLauncherAndItsKillIsCounted()
    {
        GunEnemy enemy = Spawn<GunEnemy>(8f);
        enemy.enemyBullet = Shot();
        Engine.Run(1f);
        Rigidbody shot = Assert.Single(Clones("Shot")).GetComponent<Rigidbody>();
        // The shot starts at the launcher point and travels toward SKY3 along -z at about 30 units
        // per second.
        Assert.InRange(shot.velocity.z, -30f, -29f);
        Assert.Equal(enemy.launcherPoint.position, shot.transform.position);
        Assert.Contains(enemy._attackSound, enemy.audio.oneShots);
        // At 100 damage two hits kill. A roll of 0..9 gives _dropItem3 at height 0.9, and in stage
        // 2 the kill label is shown.
        PlayerBulletScript.bulletDamage = 100;
        SeedRoll(0, 9);
        Shoot(enemy, 2);
        Assert.Equal(1, mission.currentEnemy);
        Assert.True(mission._missionKillLabel.activeSelf);
        AssertDrop("_dropItem3", 0.9f, enemy);
        AssertDies(enemy, enemy.animation);
    }

    [Fact]
    public void TargetGunEnemyWalksIntoRangeShootsAndDiesToAnExplosion()
    {
        TargetGunEnemy enemy = Spawn<TargetGunEnemy>(14f);
        // 500 HP would take 50 default bullets, yet the single blast below is enough to kill it.
        enemy.enemyHp = 500;
        enemy.enemyBullet = Shot();
        Engine.Run(1f);
        // It does not fire during the first second while walking in from 14. By 2.5 s it has fired
        // exactly once and stopped at about 10.4.
        Assert.Empty(Clones("Shot"));
        Engine.Run(1.5f);
        Assert.Single(Clones("Shot"));
        Assert.InRange(enemy.transform.position.z, 10.3f, 10.5f);
        SeedRoll(41, 60);
        Blast(enemy);
        Assert.Equal(1, mission.currentEnemy);
        AssertDrop("_dropItem2", 0.5f, enemy);
        AssertDies(enemy, enemy.animation);
    }

    [Fact]
    public void ZombieWalksUpStrikesAfter0_7sAndDiesToBulletsAndAnExplosion()
    {
        ZombieEnemy zombie = Spawn<ZombieEnemy>(3f);
        // 1020 HP, so the two bullets leave exactly 1000.
        zombie.enemyHp = 1020;
        zombie.enemyDamage = 12;
        Engine.Run(1.5f);
        // Starting 3 ahead, one strike of 12 lands within 1.5 s: 100 - 12 = 88.
        Assert.Equal(88, sky.skyHP);
        Shoot(zombie, 2);
        Assert.Equal(1000, zombie.enemyHp);
        SeedRoll(81, 99);
        Blast(zombie);
        Assert.Equal(1, mission.currentEnemy);
        AssertDrop("_dropItem0", 0.5f, zombie);
        AssertDies(zombie, zombie.animation);
    }

    [Fact]
    public void PsyEnemyPatrolsOutOfRangeThenClosesInAndStrikesEveryMaxDelayFrames()
    {
        PsyEnemy psy = Spawn<PsyEnemy>(20f, stage: 4);
        // The psy3 object holds the Animation whose clips this enemy plays, as the next test
        // checks.
        new GameObject("psy3", typeof(Animation));
        psy.wayPoint0.transform.position = new Vector3(0f, 0f, 22f);
        psy.wayPoint1.transform.position = new Vector3(0f, 0f, 18f);
        psy.enemyDamage = 9;
        float farthest = 20f, nearest = 20f;
        // For 600 ticks the enemy shuttles between the waypoints at 22 and 18. SKY3 at the origin
        // stays out of its range, so HP stays at 100.
        for (int i = 0; i < 600; i++)
        {
            Tick();
            farthest = Math.Max(farthest, psy.transform.position.z);
            nearest = Math.Min(nearest, psy.transform.position.z);
        }
        Assert.InRange(farthest, 21.5f, 22f);
        Assert.InRange(nearest, 18f, 18.5f);
        Assert.Equal(100, sky.skyHP);
        // Putting SKY3 8 units in front of it on -z brings it in range. The loop ticks until the
        // first strike, for at most 150 frames.
        sky.transform.position = psy.transform.position + new Vector3(0f, 0f, -8f);
        for (int i = 0; i < 150 && sky.skyHP == 100; i++) Tick();
        Assert.Equal(91, sky.skyHP);
        // At the first strike it has closed in to between 1.1 and 1.2 units from SKY3.
        Assert.InRange(Vector3.Distance(sky.transform.position, psy.transform.position), 1.1f, 1.2f);
        // After 69 more frames there is still only one strike, and the 70th frame brings 91 - 9 =
        // 82.
        Engine.Run(69 * FrameTime);
        Assert.Equal(91, sky.skyHP);
        Tick();
        Assert.Equal(82, sky.skyHP);
    }

    [Fact]
    public void PsyEnemyDiesToBulletsAndItsDeathTurnsTheSphereAndBossMobsOff()
    {
        PsyEnemy psy = Spawn<PsyEnemy>(3f, stage: 4);
        Animation clips = new GameObject("psy3", typeof(Animation)).GetComponent<Animation>();
        GameObject sphere = new GameObject("PsySphere");
        // The boss mobs start off, so that the first bullet can be seen to wake them.
        psy.bossTimeMobs.SetActive(false);
        Tick();
        Shoot(psy, 1);
        Assert.True(psy.bossTimeMobs.activeSelf);
        // A roll of 10..99 gives _dropItem0 here. Three more hits kill, counting both bossKill and
        // currentEnemy and turning off the PsySphere object and the mobs.
        SeedRoll(10, 99);
        Shoot(psy, 3);
        Assert.Equal(1, mission.bossKill);
        Assert.Equal(1, mission.currentEnemy);
        Assert.False(sphere.activeSelf || psy.bossTimeMobs.activeSelf);
        AssertDrop("_dropItem0", 0.5f, psy);
        AssertDies(psy, clips);
    }

    [Fact]
    public void PatrolCivilianWalksToItsPointAndKillingItCosts500HpAndABloodFlash()
    {
        PatrolCivilian civilian = Spawn<PatrolCivilian>(5f);
        Animation clips = new GameObject("NPC1", typeof(Animation)).GetComponent<Animation>();
        civilian.wayPoint0.transform.position = new Vector3(0f, 0f, 10f);
        Engine.Run(1f);
        Assert.InRange(civilian.transform.position.z, 7.5f, 8.5f);
        Shoot(civilian, 4);
        // Killing a civilian costs 500 HP: 100 - 500 = -400. The blood panel's alpha is also set
        // to 1.
        Assert.Equal(-400, sky.skyHP);
        Assert.Equal(1f, sky._bloodPanel.GetComponent<TweenAlpha>().value);
        Assert.Contains(civilian._dieSound, civilian.audio.oneShots);
        AssertDies(civilian, clips);
    }

    [Theory]
    [InlineData(typeof(bossRoomEnemy), -1f, 0f)]
    [InlineData(typeof(ZombieBossRoomEnemy), 0f, 1f)]
    [InlineData(typeof(FanBossRoomEnemy), 0f, 1f)]
    public void ArenaEnemiesWalkTheirWayHurtOnContactDieToBulletsAndGoAtTheDeadLine(Type type, float x, float z)
    {
        // SKY3 is placed apart from the arena copies, so the explicit Hit below is its only
        // contact.
        SkyState player = Sky(new Vector3(50f, 0f, 50f));
        new GameObject("Sprite(HP_bar)", typeof(UISprite));
        // Three copies of the type, each wired with its parts. Copy 0 is touched by SKY3, copy 1
        // by the dead line, and copy 2 is shot.
        Component[] arena = Enumerable.Range(0, 3).Select(i => Wire(new GameObject("Arena" + i, typeof(Animation), typeof(CapsuleCollider), typeof(Renderer)).AddComponent(type))).ToArray();
        Engine.Run(1f);
        // After 1 s copy 0 has walked two units along its fixed direction: (-2, 0, 0) for
        // bossRoomEnemy and (0, 0, 2) for the other two types.
        Assert.Equal(new Vector3(2f * x, 0f, 2f * z), arena[0].transform.position);
        Hit(arena[0], player.gameObject);
        Hit(arena[1], Tagged("deadLine"));
        PlayerBulletScript.bulletDamage = 1000;
        Shoot(arena[2], 1);
        // The contact damage must be 80, 60 or 40 HP, and any of the three passes.
        Assert.Contains(100 - player.skyHP, new[] { 80, 60, 40 });
        Tick();
        // Both the touched copy and the dead-line copy are gone after one tick, without the 3 s
        // death.
        Assert.True(arena[0] == null && arena[1] == null);
        AssertDies(arena[2], arena[2].GetComponent<Animation>());
    }
}

public class BossEnemyTest : EnemyTest
{
    [Fact]
    public void KingEnemyStrikesInMelee_BulletsWakeTheBossMobs_ItsDeathOpensStage3()
    {
        KingEnemy king = Spawn<KingEnemy>(5f, stage: 3);
        GameObject door = new GameObject("TriggerCloseTheDoor");
        king.bossTimeMobs.SetActive(false);
        Engine.Run(2f);
        // Two seconds of melee from 5 units away take SKY3 from 100 to 60.
        Assert.Equal(60, sky.skyHP);
        Shoot(king, 1);
        Assert.True(king.bossTimeMobs.activeSelf);
        // A roll of 0..9 gives _dropItem1 for this enemy. The blast kills it, counts the boss
        // kill, and turns off both the mobs and the TriggerCloseTheDoor object.
        SeedRoll(0, 9);
        Blast(king);
        Assert.Equal(1, mission.bossKill);
        Assert.Equal(1, mission.currentEnemy);
        Assert.False(king.bossTimeMobs.activeSelf || door.activeSelf);
        AssertDrop("_dropItem1", 0.9f, king);
        AssertDies(king, king.animation);
    }

    [Fact]
    public void KingGunEnemyShootsInsideItsAttackDistanceAndDiesAsTheBoss()
    {
        KingGunEnemy king = Spawn<KingGunEnemy>(9f, stage: 3);
        GameObject door = new GameObject("TriggerCloseTheDoor");
        king.enemyBullet = Shot();
        // Starting at 9, it fires once within 1.2 s and ends between 7.8 and 8.
        Engine.Run(1.2f);
        Assert.Single(Clones("Shot"));
        Assert.InRange(king.transform.position.z, 7.8f, 8f);
        // At 250 damage two hits kill, which also counts the boss kill and shuts the mobs and door
        // object off.
        PlayerBulletScript.bulletDamage = 250;
        SeedRoll(10, 99);
        Shoot(king, 2);
        Assert.Equal(1, mission.bossKill);
        Assert.False(king.bossTimeMobs.activeSelf || door.activeSelf);
        AssertDrop("_dropItem0", 0.5f, king);
        AssertDies(king, king.animation);
    }

    [Fact]
    public void KingSquidStrikesInMeleeWithTheKingSquidModelAndCountsTheBossKill()
    {
        KingSquidEnemy squid = Spawn<KingSquidEnemy>(4f, stage: 5);
        Animation clips = new GameObject("KingSquid", typeof(Animation)).GetComponent<Animation>();
        Engine.Run(2f);
        Assert.Equal(60, sky.skyHP);
        // The attack clip plays on the separate KingSquid object's Animation, not on the enemy's
        // own object.
        Assert.True(clips.IsPlaying("attack"));
        PlayerBulletScript.bulletDamage = 250;
        SeedRoll(10, 99);
        Shoot(squid, 2);
        Assert.Equal(1, mission.bossKill);
        Assert.False(squid.bossTimeMobs.activeSelf);
        AssertDrop("_dropItem0", 0.5f, squid);
        AssertDies(squid, clips);
    }

    [Fact]
    public void MakeSquidStrikesWithEitherAttackAndItsKillIsCounted()
    {
        MakeSquidEnemy squid = Spawn<MakeSquidEnemy>(3f, stage: 5);
        // With 30 HP, three default bullets kill. The 9 damage makes the first strike show as 91.
        squid.enemyHp = 30;
        squid.enemyDamage = 9;
        Engine.Run(1f);
        Assert.Equal(91, sky.skyHP);
        // Either of the two attack clips may have been chosen.
        Assert.True(squid.squidAnimation.IsPlaying("attack") || squid.squidAnimation.IsPlaying("attack2"));
        SeedRoll(61, 80);
        Shoot(squid, 3);
        Assert.Equal(1, mission.currentEnemy);
        AssertDrop("_dropItem1", 0.5f, squid);
        AssertDies(squid, squid.squidAnimation);
    }

    [Fact]
    public void SquidBossMobsStrikeDropWhenShotUncountedAndDieWithTheBoss()
    {
        SquidBossMobs mob = Spawn<SquidBossMobs>(3f, stage: 5);
        // A second mob far back at -20 takes no part in the fight. It is used only to check dying
        // together with the boss.
        SquidBossMobs other = Enemy<SquidBossMobs>("OtherMob", new Vector3(0f, 0f, -20f));
        mob.enemyHp = 30;
        mob.enemyDamage = 9;
        Engine.Run(1f);
        Assert.Equal(91, sky.skyHP);
        SeedRoll(41, 60);
        Shoot(mob, 3);
        // Killing a mob does not add to currentEnemy.
        Assert.Equal(0, mission.currentEnemy);
        AssertDrop("_dropItem2", 0.5f, mob);
        // With bossKill at 1, the far mob, which was never hit, must play the full death sequence.
        mission.bossKill = 1;
        AssertDies(other, other.GetComponent<Animation>());
    }

    [Fact]
    public void BossMobsStrikeAfter0_7sAndEachDeathTakesOneOffTheWaveCountOnce()
    {
        RespawnMobMgr wave = new GameObject("__BossWaveMobs").AddComponent<RespawnMobMgr>();
        // The wave count starts at 2. Each mob death must lower it by exactly one.
        wave.currentRespawnNum = 2;
        BossMobs mob = Spawn<BossMobs>(3f, stage: 4);
        BossMobs other = Enemy<BossMobs>("OtherMob", new Vector3(0f, 0f, -20f));
        mob.enemyHp = 500;
        mob.enemyDamage = 9;
        Engine.Run(1.5f);
        Assert.Equal(91, sky.skyHP);
        SeedRoll(0, 9);
        Blast(mob);
        // After the blast kill the count goes from 2 to 1. It reaches 0 only when the other mob
        // dies with the boss, once per death.
        Assert.Equal(1, wave.currentRespawnNum);
        AssertDrop("_dropItem3", 0.9f, mob);
        mission.bossKill = 1;
        AssertDies(other, other.animation);
        Assert.Equal(0, wave.currentRespawnNum);
    }

    [Fact]
    public void RespawnMobMgrFillsItsSpawnPointsWithMobsEvery10s_AKilledOneIsReplaced()
    {
        Sky(Vector3.zero);
        Mission(4);
        RespawnMobMgr wave = Add<RespawnMobMgr>("__BossWaveMobs");
        // Four spawn points at unit distance around the origin.
        Vector3[] spots = { new Vector3(1f, 0f, 0f), new Vector3(-1f, 0f, 0f), new Vector3(0f, 0f, 1f), new Vector3(0f, 0f, -1f) };
        for (int i = 0; i < 4; i++) wave.spawnPoint[i].position = spots[i];
        wave._mob = Prefab("Mob", EnemyParts);
        // 30 HP on the mob prefab, so three default bullets kill a spawned mob.
        Wire(wave._mob.AddComponent<BossMobs>()).enemyHp = 30;
        // The first mob appears between 9.9 s and 10.2 s.
        Engine.Run(9.9f);
        Assert.Empty(Clones("Mob"));
        Engine.Run(0.3f);
        Assert.Single(Clones("Mob"));
        // By 50.2 s there are exactly three mobs, not four, each standing on one of the spawn
        // points.
        Engine.Run(40f);
        GameObject[] mobs = Clones("Mob");
        Assert.Equal(3, mobs.Length);
        Assert.All(mobs, mob => Assert.Contains(mob.transform.position, spots));
        // Killing one lowers currentRespawnNum to 2. Within the next 10 s one replacement brings
        // both the clones and the count back to 3.
        Shoot(mobs[0].GetComponent<BossMobs>(), 3);
        Assert.Equal(2, wave.currentRespawnNum);
        Engine.Run(10f);
        Assert.Equal(3, Clones("Mob").Length);
        Assert.Equal(3, wave.currentRespawnNum);
    }
}
