/*
 * Stage tests run one script at a time in the shared engine. Each test builds the player with Sky,
 * adds the script under test with Add and runs one Tick before any input. It then feeds the script
 * trigger entries or hits and advances time with Engine.Run. The asserts read positions, labels,
 * clips, HP and clones to show what the script did. Entries by Stranger, a collider that is not
 * the player, check that only the player sets a trigger off. A repeated entry checks that the
 * script acts only once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class StageTriggerTest : SceneTest
{
    [Fact]
    public void Chapter3TriggerShowsTheDoorOnThePlayersFirstEntryOnly()
    {
        SkyState sky = Sky(Vector3.zero);
        Chapter3Trigger trigger = Add<Chapter3Trigger>("DoorTrigger");
        // The door starts hidden, so activeSelf turning true shows that the trigger acted.
        trigger._closeDoor.SetActive(false);
        Tick();
        Enter(trigger, Stranger());
        Assert.False(trigger._closeDoor.activeSelf);
        Enter(trigger, sky);
        Assert.True(trigger._closeDoor.activeSelf);
        // The door is hidden again by hand, so a second entry that showed it would flip this back
        // to true.
        trigger._closeDoor.SetActive(false);
        Enter(trigger, sky);
        Assert.False(trigger._closeDoor.activeSelf);
    }

    [Fact]
    public void BossTriggerSwitchesTheMusicOnThePlayersFirstEntryIfSoundIsOn()
    {
        AudioSource music = new GameObject("SkyCamera", typeof(AudioSource)).GetComponent<AudioSource>();
        SkyState sky = Sky(Vector3.zero);
        BossTrigger quiet = Add<BossTrigger>("QuietTrigger");
        BossTrigger boss = Add<BossTrigger>("BossTrigger");
        Tick();
        // QuietTrigger's first entry comes while sound is off, so its second entry, with sound on,
        // must still leave the music alone. The null clip asserted below covers both of these
        // entries.
        MenuMgr.isBgSound = false;
        Enter(quiet, sky);
        MenuMgr.isBgSound = true;
        Enter(quiet, sky);
        Enter(boss, Stranger());
        Assert.Null(music.clip);
        Enter(boss, sky);
        Assert.Same(boss._bossSound, music.clip);
        Assert.True(music.isPlaying);
        // Clearing the clip lets the third entry show that the trigger does nothing after its
        // first time.
        music.clip = null;
        Enter(boss, sky);
        Assert.Null(music.clip);
    }

    [Fact]
    public void MessageScriptWarnsOnceOutsideStage1ThenFadesAndGoes()
    {
        SkyState sky = Sky(Vector3.zero);
        GameObject message = new GameObject("Label(Message)");
        UILabel label = new GameObject("Label(MissionMessage)", typeof(UILabel)).GetComponent<UILabel>();
        MessageScript trigger = Add<MessageScript>("WarningTrigger");
        label.text = "Find Blue Portal!";
        Tick();
        // The TweenAlpha is taken from the "Label(Message)" object only after the first Tick, by
        // which time that object must carry one.
        TweenAlpha fade = message.GetComponent<TweenAlpha>();
        // With selectStage at its start value this entry warns of nothing: the fade stays at 0 and
        // the label keeps its mission text.
        Enter(trigger, sky);
        Engine.Run(1.1f);
        Assert.Equal(0f, fade.value);
        Assert.Equal("Find Blue Portal!", label.text);
        // From stage 2 the same entry warns: the fade goes to full, the label shows red "- WARNING
        // -" and the warning clip plays on the player's audio.
        LevelSelectMgr.selectStage = 2;
        Enter(trigger, sky);
        Engine.Run(1.1f);
        Assert.Equal(1f, fade.value);
        Assert.Equal("- WARNING -", label.text);
        Assert.Equal(Color.red, label.color);
        Assert.Same(trigger._warningSound, sky.audio.clip);
        Assert.True(sky.audio.isPlaying);
        // Four seconds later the trigger object is destroyed (a destroyed Unity object compares
        // equal to null), and the fade is back at 0 within 1.1 s.
        Engine.Run(4f);
        Assert.True(trigger == null);
        Engine.Run(1.1f);
        Assert.Equal(0f, fade.value);
    }

    [Fact]
    public void TriggerWaveRunsTheBossRoom()
    {
        SkyState sky = Sky(Vector3.zero);
        // The agent starts disabled, so its being enabled after the entry can be seen.
        sky.GetComponent<NavMeshAgent>().enabled = false;
        Mission mission = Mission(2);
        new GameObject("PortalBossRoom");
        AudioSource music = new GameObject("SkyCamera", typeof(AudioSource)).GetComponent<AudioSource>();
        Transform enemies = new GameObject("BossEnemys").transform;
        // An enemy group spawned under BossEnemys must take its position, so that object is moved
        // off the origin.
        enemies.position = new Vector3(0f, 0f, 20f);
        TriggerWave wave = Add<TriggerWave>("WaveTrigger");
        // The popup starts off-screen at y 800. Entry brings it to the origin within 1 s, and by
        // 15 s it is back up.
        wave._messagePopup.transform.localPosition = new Vector3(0f, 800f, 0f);
        Tick();
        Enter(wave, sky);
        Tick();
        Assert.Null(GameObject.Find("PortalBossRoom"));
        Assert.True(mission.isTimeStop);
        Assert.True(sky.GetComponent<NavMeshAgent>().enabled);
        Assert.Same(wave._bossRoomSound, music.clip);
        Assert.Equal(new Vector3(0f, 0f, 20f), Clones("_enemyGroup").Single(g => g.transform.parent == enemies).transform.position);
        Engine.Run(1f);
        Assert.Equal(Vector3.zero, wave._messagePopup.transform.localPosition);
        // By 15 s after entry three enemy groups exist, the side fires stand at x -5 and x 5, and
        // the mission clock runs again.
        Engine.Run(14f);
        Assert.Equal(3, Clones("_enemyGroup").Length);
        Assert.Equal(new Vector3(0f, 800f, 0f), wave._messagePopup.transform.localPosition);
        Assert.Equal(new Vector3(-5f, 0f, 0f), wave._fireMove_l.transform.position);
        Assert.Equal(new Vector3(5f, 0f, 0f), wave._fireMove_r.transform.position);
        Assert.False(mission.isTimeStop);
        // A second entry does not stop the clock again.
        Enter(wave, sky);
        Assert.False(mission.isTimeStop);
        float line = wave._deadLine.transform.position.z;
        // Once the mission is clear, no more groups spawn. The dead line keeps moving along z at
        // about one unit a second: 14 s moves it between 13.9 and 14.1.
        mission.isMissionClear = true;
        Engine.Run(14f);
        Assert.Equal(3, Clones("_enemyGroup").Length);
        Assert.InRange(wave._deadLine.transform.position.z - line, 13.9f, 14.1f);
        // Back on stage 1 the dead line stays where it is.
        LevelSelectMgr.selectStage = 1;
        line = wave._deadLine.transform.position.z;
        Engine.Run(1f);
        Assert.Equal(line, wave._deadLine.transform.position.z);
    }

    [Fact]
    public void GeneratorWaveSpawnsItsThreeEnemiesFourSecondsApartAfterThePlayersFirstEntry()
    {
        SkyState sky = Sky(Vector3.zero);
        GeneratorWave wave = Add<GeneratorWave>("Generator");
        // Spawn points 0, 1 and 2 sit at x 0, 5 and 10, so each enemy's position tells which point
        // it used.
        for (int i = 0; i < 3; i++) wave.spawnPoint[i].position = new Vector3(5f * i, 0f, 10f);
        Tick();
        // The stranger's entry and 4.1 s of waiting must spawn nothing, as the single enemy found
        // below proves.
        Enter(wave, Stranger());
        Engine.Run(4.1f);
        Enter(wave, sky);
        Engine.Run(4.1f);
        // The first enemy comes about 4 s after the player's entry, at point 0.
        Assert.Equal(new Vector3(0f, 0f, 10f), Assert.Single(Engine.Objects, o => o.name.StartsWith("_enemy")).transform.position);
        Engine.Run(8f);
        // A second entry between spawns does not restart the sequence. At the end exactly three
        // enemies exist, with _enemy1 at point 1 and _enemy2 at point 2.
        Enter(wave, sky);
        Engine.Run(8f);
        Assert.Equal(new Vector3(5f, 0f, 10f), Assert.Single(Clones("_enemy1")).transform.position);
        Assert.Equal(new Vector3(10f, 0f, 10f), Assert.Single(Clones("_enemy2")).transform.position);
        Assert.Equal(3, Engine.Objects.Count(o => o.name.StartsWith("_enemy")));
    }
}

public class StagePickupTest : SceneTest
{
    [Fact]
    public void MagRespawnMgrDropsAMagazineEvery10sAtAChildSpawnPoint_ThreeAtMost()
    {
        // The four child points sit at (i, 0, -i). The parent's own place at (100, 0, 100) is not
        // among the allowed spots.
        Transform points = new GameObject("SpawnPoints_Mag").transform;
        points.position = new Vector3(100f, 0f, 100f);
        List<Vector3> spots = new List<Vector3>();
        for (int i = 1; i <= 4; i++)
        {
            Transform point = new GameObject("Point" + i).transform;
            point.parent = points;
            point.position = new Vector3(i, 0f, -i);
            spots.Add(point.position);
        }
        Add<MagRespawnMgr>("MagMgr");
        // Nothing has dropped at 9.9 s and one magazine has at 10.2 s. A drop every 10 s would
        // make five by 50.2 s, but only three exist.
        Engine.Run(9.9f);
        Assert.Empty(Clones("_dropMag"));
        Engine.Run(0.3f);
        Assert.Single(Clones("_dropMag"));
        Engine.Run(40f);
        Assert.Equal(3, Clones("_dropMag").Length);
        Assert.All(Clones("_dropMag"), mag => Assert.Contains(mag.transform.position, spots));
    }

    [Fact]
    public void RegenMagItemDropsAMagazineEvery30sInThe50By50SquareAtHeight1()
    {
        // Nothing has dropped by 29.9 s. By 90.9 s three drops sit at three different places, each
        // with x and z within 25 of the origin and y exactly 1.
        Add<regenMagItem>("MagRegen");
        Engine.Run(29.9f);
        Assert.Empty(Clones("_dropMag"));
        Engine.Run(61f);
        GameObject[] mags = Clones("_dropMag");
        Assert.Equal(3, mags.Select(m => m.transform.position).Distinct().Count());
        Assert.All(mags, m => Assert.True(System.Math.Abs(m.transform.position.x) <= 25f && m.transform.position.y == 1f && System.Math.Abs(m.transform.position.z) <= 25f));
    }

    /// <summary>
    /// Builds the stage-5 butter scene: six respawnButterPos points 10 apart on x at height 1, then
    /// the manager, then one Tick. It returns the points' positions.
    /// </summary>
    static Vector3[] ButterScene()
    {
        Sky(Vector3.zero);
        Mission(5);
        Vector3[] spots = new Vector3[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject point = new GameObject("respawnButterPos" + (i + 1));
            point.transform.position = spots[i] = new Vector3(10f * i, 1f, 0f);
        }
        Add<Mission_majesticBt>("ButterMgr");
        Tick();
        return spots;
    }

    [Fact]
    public void MajesticButterAppearsOnceAtAButterPointWhenKillsReachTheGoal()
    {
        Vector3[] spots = ButterScene();
        Mission mission = GameObject.Find("__Mission").GetComponent<Mission>();
        // 59 kills is one short of the goal of 60, so no butter appears yet.
        mission.currentEnemy = 59;
        Tick();
        Assert.Empty(Clones("_majesticButter"));
        mission.currentEnemy = 60;
        // A full second of frames at the goal still yields exactly one butter.
        Engine.Run(1f);
        Assert.Contains(Assert.Single(Clones("_majesticButter")).transform.position, spots);
    }

    [Fact]
    public void EachOfTheSixButterPointsCanBeChosen()
    {
        HashSet<Vector3> chosen = new HashSet<Vector3>();
        // Each pass gets a fresh engine and scene, so one butter is chosen per pass. Up to 60
        // seeds are tried until all six points have turned up.
        for (int seed = 0; seed < 60 && chosen.Count < 6; seed++)
        {
            Engine.Reset();
            ButterScene();
            // The seed is set after ButterScene's own Tick, so the pick made once the kills reach
            // 60 depends on it.
            UnityEngine.Random.seed = seed;
            GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy = 60;
            Tick();
            chosen.Add(Clones("_majesticButter")[0].transform.position);
        }
        Assert.Equal(6, chosen.Count);
    }
}

public class StageHazardTest : SceneTest
{
    [Fact]
    public void PsySphereWarnsWhileThePlayerIsInsideAndHurts28Every2s()
    {
        SkyState sky = Sky(Vector3.zero);
        PsySphereDmg sphere = Add<PsySphereDmg>("PsySphere");
        Tick();
        // The caution panel's alpha shows whether the warning is on.
        TweenAlpha caution = sphere._cautionPanel.GetComponent<TweenAlpha>();
        Assert.Equal(0f, caution.value);
        Enter(sphere, Stranger());
        Engine.Run(2.1f);
        // HP starts at 100, and a stranger inside for 2.1 s takes none of it.
        Assert.Equal(100, sky.skyHP);
        Enter(sphere, sky);
        Engine.Run(4.1f);
        Assert.Equal(1f, caution.value);
        // Two hits land in 4.1 s: 100 - 2 × 28 = 44, with the panel fully shown.
        Assert.Equal(44, sky.skyHP);
        // Exiting hides the panel and stops the damage.
        sphere.SendMessage("OnTriggerExit", sky.GetComponent<Collider>());
        Engine.Run(2.1f);
        Assert.Equal(0f, caution.value);
        Assert.Equal(44, sky.skyHP);
        Enter(sphere, sky);
        // Re-entry restarts the 2 s wait: HP is still 44 at 1.9 s, then 44 - 28 = 16 by 2.1 s.
        Engine.Run(1.9f);
        Assert.Equal(44, sky.skyHP);
        Engine.Run(0.2f);
        Assert.Equal(16, sky.skyHP);
    }

    [Fact]
    public void ExplosionBoxBurstsWhenBulletsTakeItsHp_ResettingTheTntCount()
    {
        TntRespawnMgr tnt = new GameObject("__MakeTnt").AddComponent<TntRespawnMgr>();
        // A count of 3 on the __MakeTnt manager shows whether the burst resets it to 0.
        tnt.currentRespawnNum = 3;
        ExplosionBox box = Add<ExplosionBox>("Crate", typeof(Renderer));
        box.transform.position = new Vector3(2f, 0f, 3f);
        // At 100 per bullet, two hits leave the box at 100 HP and the wall hit takes nothing. The
        // third bullet bursts it.
        PlayerBulletScript.bulletDamage = 100;
        Tick();
        GameObject bullet = Tagged("playerBullet");
        Hit(box, bullet);
        Hit(box, bullet);
        Hit(box, Tagged("wall"));
        Tick();
        Assert.Equal(100, box.hp);
        Assert.Equal(3, tnt.currentRespawnNum);
        Hit(box, bullet);
        Tick();
        // The burst destroys the box and leaves one explosion clone at its position.
        Assert.True(box == null);
        Assert.Equal(0, tnt.currentRespawnNum);
        Assert.Equal(new Vector3(2f, 0f, 3f), Assert.Single(Clones("_explosionParticle")).transform.position);
    }

    [Fact]
    public void TntRespawnMgrMakesACrateEvery10sAtItsPlace_OneAtMost_SoABurstCrateStandsAgain()
    {
        TntRespawnMgr tnt = Add<TntRespawnMgr>("__MakeTnt");
        tnt.transform.position = new Vector3(2f, 0f, 3f);
        // The crate prefab is wired as an ExplosionBox, so three 100-damage hits burst a spawned
        // copy.
        tnt._tnt = Prefab("Crate", typeof(Renderer));
        Wire(tnt._tnt.AddComponent<ExplosionBox>());
        PlayerBulletScript.bulletDamage = 100;
        // The first crate stands at the manager's position at 10 s. At 20 s there is still only
        // one, since a crate already stands.
        Engine.Run(10.1f);
        ExplosionBox crate = Assert.Single(Clones("Crate")).GetComponent<ExplosionBox>();
        Assert.Equal(tnt.transform.position, crate.transform.position);
        Engine.Run(10f);
        Assert.Single(Clones("Crate"));
        GameObject bullet = Tagged("playerBullet");
        for (int i = 0; i < 3; i++) Hit(crate, bullet);
        Tick();
        Assert.Empty(Clones("Crate"));
        // Ten seconds after the burst a new crate stands at the same place, and 20 s more add
        // none.
        Engine.Run(10f);
        Assert.Equal(tnt.transform.position, Assert.Single(Clones("Crate")).transform.position);
        Engine.Run(20f);
        Assert.Single(Clones("Crate"));
    }

    [Fact]
    public void DropCubeTakesARandomTypeAndFallsOnceBulletsWearItDown()
    {
        DropCube cube = Add<DropCube>("Cube", typeof(Renderer), typeof(Rigidbody));
        Rigidbody body = cube.GetComponent<Rigidbody>();
        body.useGravity = false;
        // There are three textures, one per cube type. The texture the cube shows gives its type
        // index.
        cube._texture = new Texture[] { new Texture2D(1, 1), new Texture2D(2, 2), new Texture2D(3, 3) };
        cube.transform.position = new Vector3(4f, 10f, 5f);
        Tick();
        int type = System.Array.IndexOf(cube._texture, cube.renderer.material.mainTexture);
        // Types 0, 1 and 2 give HP 30, 60 and 100 and damage 100, 150 and 200.
        Assert.Equal(new[] { 30, 60, 100 }[type], cube.cubeHP);
        Assert.Equal(new[] { 100, 150, 200 }[type], cube.cubeDamage);
        // The shadow clone lies under the cube at y 0.001.
        Assert.Equal(new Vector3(4f, 0.001f, 5f), Assert.Single(Clones("_shadow")).transform.position);
        GameObject bullet = Tagged("playerBullet");
        // The loop treats each hit as 10 HP. For HP 30 it hits at 30 and 20, leaving 10 and the
        // cube still held. The next hit takes it to 0 and turns gravity on.
        for (int hp = cube.cubeHP; hp > 10; hp -= 10) Hit(cube, bullet);
        Assert.False(body.useGravity);
        Hit(cube, bullet);
        Assert.True(body.useGravity);
    }

    [Fact]
    public void EnemyBulletHitsThePlayerForItsDamage_16OutsideStoryMode_AWallStopsIt()
    {
        SkyState sky = Sky(Vector3.zero);
        // In story mode a hit takes 10 (100 to 90), and the bullet is destroyed.
        EquipMgr.isStoryMode = true;
        EnemyBullet story = Add<EnemyBullet>("Bullet");
        Tick();
        Hit(story, sky.gameObject);
        Tick();
        Assert.Equal(90, sky.skyHP);
        Assert.True(story == null);
        EquipMgr.isStoryMode = false;
        EnemyBullet survival = Add<EnemyBullet>("Bullet");
        EnemyBullet stray = Add<EnemyBullet>("Bullet");
        Tick();
        // Outside story mode a hit takes 16 (90 to 74). The bullet that hit a wall is destroyed
        // too.
        Hit(stray, Tagged("wall"));
        Hit(survival, sky.gameObject);
        Tick();
        Assert.Equal(74, sky.skyHP);
        Assert.True(stray == null && survival == null);
    }

    [Fact]
    public void ABulletOnTheKingsLegSlowsHimFor5s()
    {
        Sky(new Vector3(100f, 0f, 100f));
        Mission(3);
        KingEnemy king = Enemy<KingEnemy>("Orc", Vector3.zero);
        KingEnemyLeg leg = Add<KingEnemyLeg>("Leg", typeof(Renderer));
        Tick();
        // A stranger's hit leaves the king's speed at its start value of 2.2.
        Hit(leg, Stranger().gameObject);
        Assert.Equal(2.2f, king.moveSpeed);
        // A bullet cuts his speed to 0.8 and the walk animation to 0.6. Both come back between 4.8
        // s and 5.1 s.
        Hit(leg, Tagged("playerBullet"));
        Assert.Equal(0.8f, king.moveSpeed);
        Assert.Equal(0.6f, king.animation["walk"].speed);
        Engine.Run(4.8f);
        Assert.Equal(0.8f, king.moveSpeed);
        Engine.Run(0.3f);
        Assert.Equal(2.2f, king.moveSpeed);
        Assert.Equal(1f, king.animation["walk"].speed);
    }

    [Theory]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    public void ThePlayerInTheBossPortalPlaysTheBossVideoWhichHidesAndEndsTheAnimation(int stage)
    {
        // Stages 3, 4 and 5 must each play the boss video the same way.
        SkyState sky = Sky(Vector3.zero);
        Texture2D[] frames = Frames(2);
        PortalMgr portal = BossPortal(stage);
        VideoPlayer video = portal._bossVideo.GetComponent<VideoPlayer>();
        Enter(portal, Stranger());
        Assert.False(PortalMgr.isBossAniPlay || video.gameObject.activeSelf);
        Enter(portal, sky);
        Assert.True(PortalMgr.isBossAniPlay && video.gameObject.activeSelf);
        // With two frames, the second is shown 0.3 s in.
        Engine.Run(0.3f);
        Assert.Same(frames[1], video.renderer.material.mainTexture);
        // By 4.3 s the video is hidden and the flag cleared. No scene is loaded, although the
        // loading and stage-select scenes are registered.
        Engine.Run(4f);
        Assert.False(video.gameObject.activeSelf);
        Assert.False(PortalMgr.isBossAniPlay);
        Assert.Equal("", Application.loadedLevelName);
    }

    [Fact]
    public void ASecondEntryIntoTheBossPortalAfterTheVideoStartsNothing()
    {
        SkyState sky = Sky(Vector3.zero);
        Frames(2);
        PortalMgr portal = BossPortal(3);
        Enter(portal, sky);
        // 4.3 s lets the first video end before the second entry.
        Engine.Run(4.3f);
        Enter(portal, sky);
        Assert.False(PortalMgr.isBossAniPlay || portal._bossVideo.activeSelf);
    }

    /// <summary>The stage's "Portal_boss" with its boss video hidden, as the stage starts.</summary>
    static PortalMgr BossPortal(int stage)
    {
        // These are registered so that loading either one would show in loadedLevelName.
        Levels("2_loadingScene", "1_stageSelectScene");
        LevelSelectMgr.selectStage = stage;
        VideoPlayer video = Scenes.Video();
        // The video object starts inactive, as in the stage, and entering the portal must show it.
        video.gameObject.SetActive(false);
        PortalMgr portal = Add<PortalMgr>("Portal_boss");
        portal._bossVideo = video.gameObject;
        Tick();
        return portal;
    }
}
