/*
 * Checks scene flow and menu screens: splash, stage select, video, loading, mission goals and
 * grading, and the item shop. It also covers music that persists across loads and several small
 * scene scripts. Each test builds its objects directly or through helpers such as Scenes, Sky and
 * Mission, then advances simulated time with Tick or Engine.Run. Assertions read UI text, active
 * panels, saved EncryptedPlayerPrefs values and Application.loadedLevelName. Static flags such as
 * MenuMgr.isBgSound, LevelSelectMgr.selectStage and Mission.isEndAniPlay are set before the scene
 * is built, so the scripts read them when they start.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class LoadingSceneTest : SceneTest
{
    [Fact]
    public void SplashLoadsTheStartSceneFiveSecondsAfterStart()
    {
        // Loading 0_startScene runs this builder, so a Title object proves the load happened. The
        // Splash object must be gone afterwards.
        Engine.Scenes["0_startScene"] = () => new GameObject("Title");
        // Time scale starts at 0 so the test can see the splash put it back to 1.
        Time.timeScale = 0f;
        new GameObject("Splash", typeof(LoadingScene));
        // At 4.9 s the scene is not loaded yet, and by 5.1 s it is.
        Engine.Run(4.9f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("", Application.loadedLevelName);
        Engine.Run(0.2f);
        Assert.Equal("0_startScene", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Title"));
        Assert.Null(GameObject.Find("Splash"));
    }
}

public class LevelSelectMgrTest : SceneTest
{
    [Fact]
    public void ShowsCoinsAndUnlockedStagesAndSelectsOnlyThose()
    {
        Levels("VideoScene");
        // 120 coins and CurrentStage2 = 2 are saved before the screen is built.
        EncryptedPlayerPrefs.SetInt("ButterCoin", 120);
        EncryptedPlayerPrefs.SetInt("CurrentStage2", 2);
        // A leftover MainSound object must be removed, and the camera plays the select music in
        // its place.
        new GameObject("MainSound");
        LevelSelectMgr.selectStage = 6;
        LevelSelectMgr select = Scenes.StageSelect();
        Tick();
        Assert.Null(GameObject.Find("MainSound"));
        AudioSource music = GameObject.Find("Camera").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Same(select._bgSound, music.clip);
        Assert.Equal("120", select.myButter.text);
        // With CurrentStage2 at 2, only the first two of the five stage panels are shown.
        Assert.Equal(new[] { true, true, false, false, false }, select._stagePanel.Select(p => p.activeSelf));
        // selectStage was 6 before the screen started and reads 1 after the first tick.
        Assert.Equal(1, LevelSelectMgr.selectStage);
        // Stage 3 is locked, so clicking it leaves the choice at 1. Stage 2 is allowed and shows
        // only its own description.
        select.SendMessage("OnClickStage3");
        Assert.Equal(1, LevelSelectMgr.selectStage);
        select.SendMessage("OnClickStage2");
        Tick();
        Assert.Equal(new[] { false, true, false, false, false }, select._stageDescription.Select(d => d.activeSelf));
        select.SendMessage("OnClickStart");
        Tick();
        Assert.Equal("VideoScene", Application.loadedLevelName);
    }

    [Fact]
    public void SoundOffSilencesTheCamera_PlaySetsStoryMode_BackGoesToEquip()
    {
        Levels("1_equipScene");
        MenuMgr.isBgSound = false;
        LevelSelectMgr select = Scenes.StageSelect();
        Tick();
        // With background sound off, the camera's AudioSource is disabled, not only silent.
        Assert.False(GameObject.Find("Camera").GetComponent<AudioSource>().enabled);
        select.SendMessage("OnClickStartPlay");
        Assert.True(EquipMgr.isStoryMode);
        select.SendMessage("OnClickBack");
        Tick();
        Assert.Equal("1_equipScene", Application.loadedLevelName);
    }
}

public class VideoPlayerTest : SceneTest
{
    [Fact]
    public void ShowsTheFramesInTurnWithItsSoundThenLoadsTheLoadingScene()
    {
        Levels("2_loadingScene");
        Texture2D[] frames = Frames(3);
        VideoPlayer video = Scenes.Video();
        List<Texture> shown = new List<Texture>();
        // A texture is recorded only when it differs from the last one recorded. Over ten ticks
        // the list must equal the three frames, in order and each once.
        for (int i = 0; i < 10; i++)
        {
            Tick();
            Texture now = video.renderer.material.mainTexture;
            if (shown.LastOrDefault() != now) shown.Add(now);
        }
        Assert.Equal(frames, shown);
        Assert.True(video.audio.isPlaying);
        Assert.Same(video.sound, video.audio.clip);
        // The load waits: it has not happened 3.5 s after those ticks, and it is done 1 s later.
        Engine.Run(3.5f);
        Assert.Equal("", Application.loadedLevelName);
        Engine.Run(1f);
        Assert.Equal("2_loadingScene", Application.loadedLevelName);
    }

    [Fact]
    public void PauseHolds_UnloadFreesTheFrames_AfterAStageEndItGoesBackToStageSelect()
    {
        Levels("1_stageSelectScene");
        // The stage-end flag sends the video to stage select once it ends.
        Mission.isEndAniPlay = true;
        Texture2D[] frames = Frames(2);
        VideoPlayer video = Scenes.Video();
        Tick();
        Tick();
        // While paused for 1 s the first frame stays. After Play, one tick shows the second.
        video.Pause();
        Engine.Run(1f);
        Assert.Same(frames[0], video.renderer.material.mainTexture);
        video.Play();
        Tick();
        Assert.Same(frames[1], video.renderer.material.mainTexture);
        // Unload destroys the frame textures, so they compare equal to null, and the sound stops.
        video.UnloadFromMemory();
        Tick();
        Assert.True(frames.All(f => f == null));
        Assert.False(video.audio.isPlaying);
        Engine.Run(4.2f);
        Assert.Equal("1_stageSelectScene", Application.loadedLevelName);
    }
}

public class LoadingScriptTest : SceneTest
{
    [Theory]
    [InlineData(1, "2_stage0_tuto", "Collect 3 \nMagazines")]
    [InlineData(2, "2_stage1_forest", "Collect 5 pieces \nof the Map")]
    [InlineData(3, "2_stage2_hollywood", "Do not Kill \nCellmates")]
    [InlineData(4, "2_stage3_zombie", "Kill 30 Enemy \nPrison Guards")]
    [InlineData(5, "2_stage4_squid", "Kill 60 Secret \nAgents")]
    public void ShowsTheStageGoalsThenLoadsItsSceneInStoryMode(int stage, string scene, string firstGoal)
    {
        Levels(scene);
        LevelSelectMgr.selectStage = stage;
        // Time scale starts at 0, and the countdown below still runs.
        Time.timeScale = 0f;
        LoadingScript loading = Scenes.Loading();
        Tick();
        Assert.Equal(firstGoal, loading._missionLabel[0].text);
        // The loading sprite name is built from the stage number, for example stage3loading_568h.
        Assert.Equal("stage" + stage + "loading_568h", GameObject.Find("Sprite(Loading)").GetComponent<UISprite>().spriteName);
        // At 3.3 s story mode is still off and nothing has loaded. By 3.6 s story mode is on and
        // the stage scene is loaded.
        Engine.Run(3.3f);
        Assert.False(EquipMgr.isStoryMode);
        Assert.Equal("", Application.loadedLevelName);
        Engine.Run(0.3f);
        Assert.True(EquipMgr.isStoryMode);
        Assert.Equal(scene, Application.loadedLevelName);
    }
}

public class MissionTest : SceneTest
{
    [Fact]
    public void MetGoalsOpenThePortal_ClearSavesUnlocksAndGrades()
    {
        EncryptedPlayerPrefs.SetInt("ButterCoin", 100);
        SkyState sky = Sky(Vector3.zero);
        Mission mission = Mission(2);
        Tick();
        // Stage 2's kill goal is 16.
        Assert.Equal("16", mission.maxKillLabel.text);
        Assert.False(mission._clearPortal.activeSelf);
        mission.currentPic = 5;
        // Setting 20 kills and 5 map pieces meets both goals. The kill count is then clamped down
        // to 16, and the portal and sub-mission panel show.
        mission.currentEnemy = 20;
        Tick();
        Tick();
        Assert.Equal(16, mission.currentEnemy);
        Assert.True(mission._clearPortal.activeSelf);
        Assert.True(mission._subMissionCpl.activeSelf);
        // The completion sound is set as the clip on SKY3's AudioSource.
        Assert.Same(mission._subMissionCplSound, sky.audio.clip);
        mission.SendMessage("TweenMissionKillMsg");
        Assert.True(mission._missionKillLabel.activeSelf);
        // Clearing adds the 7 coins collected in the level to the 100 saved, which gives 107.
        ButterCoin.Instance().butter = 7;
        sky.skyHP = 60;
        mission.MissionClear();
        Engine.Run(5.1f);
        Assert.False(mission._missionKillLabel.activeSelf);
        Assert.False(mission._subMissionCpl.activeSelf);
        Assert.Equal(107, EncryptedPlayerPrefs.GetInt("ButterCoin"));
        // After 5.1 s the labels are hidden, SKY3's control object is off, stage 3 is unlocked,
        // the end-animation flag is set, and 60 HP earns two of the three stars.
        Assert.False(mission.skyCtrl.activeSelf);
        Assert.Equal(3, EncryptedPlayerPrefs.GetInt("CurrentStage3"));
        Assert.True(Mission.isEndAniPlay);
        Assert.Equal(new[] { true, true, false }, mission._star.Select(s => s.activeSelf));
        Assert.False(mission._gameClearPanel.GetComponent<TweenPosition>().enabled);
    }

    [Theory]
    [InlineData(1, 80, 3)]
    [InlineData(3, 50, 2)]
    [InlineData(2, 30, 1)]
    [InlineData(1, 29, 1)]
    [InlineData(4, 75, 3)]
    [InlineData(5, 40, 2)]
    [InlineData(4, 39, 1)]
    public void GradesBySky3HpInStages1To3AndTimeLeftIn4And5(int stage, int hpOrTimeLeft, int stars)
    {
        SkyState sky = Sky(Vector3.zero);
        Mission mission = Mission(stage);
        // The clear panel starts at y 800, so the final check shows whether it slid in.
        mission._gameClearPanel.transform.localPosition = new Vector3(0f, 800f, 0f);
        Tick();
        // Both HP and time left get the same value, so whichever one the stage grades by reads the
        // row's number.
        sky.skyHP = hpOrTimeLeft;
        mission.timeLeft = hpOrTimeLeft;
        mission.MissionClear();
        Engine.Run(3f);
        Assert.Equal(stars, mission._star.Count(s => s.activeSelf));
        // Every row expects at least one star, so each case expects the panel to end below y 1.
        Assert.Equal(stars > 0, mission._gameClearPanel.transform.localPosition.y < 1f);
    }

    [Fact]
    public void CountsDownEvery1_1sUnlessStopped_RedUnder20_NeverBelow0()
    {
        Sky(Vector3.zero);
        Mission mission = Mission(5);
        Tick();
        // Stage 5 starts with 560 s.
        Assert.Equal(560, mission.timeLeft);
        Engine.Run(2.5f);
        // At one step every 1.1 s, 2.5 s gives two steps: 560 becomes 558.
        Assert.Equal(558, mission.timeLeft);
        Assert.Equal("558", mission.missionTime.text);
        mission.isTimeStop = true;
        Engine.Run(2.5f);
        Assert.Equal(558, mission.timeLeft);
        mission.isTimeStop = false;
        // From 20, another 2.5 s leaves 17 to 19, and the label turns red at font size 55.
        mission.timeLeft = 20;
        Engine.Run(2.5f);
        Assert.InRange(mission.timeLeft, 17, 19);
        Assert.Equal(Color.red, mission.missionTime.color);
        Assert.Equal(55, mission.missionTime.fontSize);
        mission.timeLeft = 0;
        Engine.Run(2.5f);
        // Starting from 0, the countdown stays at 0.
        Assert.Equal(0, mission.timeLeft);
    }

    [Fact]
    public void StageFourNamesRemoteTntAndShowsTheMinesNotThePortal()
    {
        Sky(Vector3.zero);
        Mission mission = Mission(4);
        mission._questMines.SetActive(false);
        Tick();
        // Stage 4 calls its mission object Remote TNT.
        Assert.Equal("Remote TNT", mission.missionObjectNameLabel.text);
        // Reaching the 30-kill goal here shows the mines quest rather than the clear portal.
        mission.currentEnemy = 30;
        Tick();
        Assert.True(mission._questMines.activeSelf);
        Assert.False(mission._clearPortal.activeSelf);
    }
}

public class ItemShopMgrTest : SceneTest
{
    /// <summary>
    /// Saves the coins and builds the camera, coin manager, panel sprites and shop. It gives the
    /// shop eight gun panels and their prices, hides the popups, then ticks once so the first
    /// labels are set.
    /// </summary>
    static ItemShopMgr Shop(int coins)
    {
        EncryptedPlayerPrefs.SetInt("ButterCoin", coins);
        new GameObject("Camera", typeof(AudioSource));
        new GameObject("CoinMgr", typeof(ButterCoin));
        foreach (string panel in new[] { "nPanel", "gPanel", "GtPanel", "uPanel", "G_nPanel", "G_gPanel", "G_GtPanel", "G_uPanel" })
            new GameObject("Sprite(" + panel + ")", typeof(UISprite));
        ItemShopMgr shop = new GameObject("Shop", typeof(AudioSource)).AddComponent<ItemShopMgr>();
        shop._gunState = Panels("Gun", 8);
        // Prices in gun order, so gun 1 costs 90 and gun 7 costs 800.
        shop.price = new[] { 50, 90, 150, 180, 400, 470, 600, 800 };
        Wire(shop);
        foreach (GameObject panel in new[] { shop._blackBG, shop._blankPopup, shop._notEnoughPanel, shop._purchasePanel }) panel.SetActive(false);
        Tick();
        return shop;
    }

    static string Panel(string name) { return GameObject.Find("Sprite(" + name + ")").GetComponent<UISprite>().spriteName; }

    [Fact]
    public void ChoosingShowsTheGun_BuyingTakesItsPriceAndSaves()
    {
        Levels("1_equipScene");
        ItemShopMgr shop = Shop(100);
        Assert.Equal("MP5", shop.gunNameLabel.text);
        Assert.Equal("100", shop.myButter.text);
        // The chosen gun's panel shows itempanel2_pad, and the others show itempanel1_pad.
        Assert.Equal("itempanel2_pad", Panel("nPanel"));
        shop.SendMessage("ViewGoodGunImage");
        Tick();
        Assert.Equal("UMP", shop.gunNameLabel.text);
        Assert.Equal("90", shop.gunPrice.text);
        Assert.Equal(new[] { "itempanel1_pad", "itempanel2_pad" }, new[] { Panel("nPanel"), Panel("gPanel") });
        Assert.Equal(new[] { false, true }, shop._gunState.Take(2).Select(g => g.activeSelf));
        shop.SendMessage("OnClickBuy");
        Assert.True(shop._blankPopup.activeSelf && shop._blackBG.activeSelf);
        // Confirming the purchase takes 100 - 90 = 10, saves BuyItemNumber1 as 1, closes the popup
        // and plays the buy sound.
        shop.SendMessage("BlankPopupOK");
        Assert.Equal(10, EncryptedPlayerPrefs.GetInt("ButterCoin"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("BuyItemNumber1"));
        Assert.False(shop._blankPopup.activeSelf || shop._blackBG.activeSelf);
        Assert.Contains(shop._buySound, shop.audio.oneShots);
        shop.SendMessage("OnClickBack");
        Tick();
        Assert.Equal("1_equipScene", Application.loadedLevelName);
    }

    [Fact]
    public void AnOwnedGunIsNotChargedAndTooFewCoinsShowTheNotEnoughPanelUntilCancel()
    {
        ItemShopMgr shop = Shop(150);
        // The first purchase of gun 0 costs 50, leaving 100. It saves BuyItemNumber0 as 0 without
        // showing the already-purchased panel.
        shop.SendMessage("OnClickBuy");
        shop.SendMessage("BlankPopupOK");
        Assert.False(shop._alreadyPurchase.activeSelf);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("BuyItemNumber0", -1));
        // Buying gun 0 again shows the already-purchased panel for about 3 s and charges nothing.
        shop.SendMessage("OnClickBuy");
        shop.SendMessage("BlankPopupOK");
        Assert.True(shop._alreadyPurchase.activeSelf);
        Engine.Run(3.1f);
        Assert.False(shop._alreadyPurchase.activeSelf);
        // Gun 7 costs 800, more than the 100 left, so the coins stay at 100 and the not-enough
        // panel opens.
        shop.SendMessage("GoldUltraGunImage");
        shop.SendMessage("OnClickBuy");
        shop.SendMessage("BlankPopupOK");
        Assert.Equal(100, ButterCoin.Instance().myButter);
        Assert.True(shop._notEnoughPanel.activeSelf && shop._blackBG.activeSelf);
        // Choosing another gun while the panel is open still updates the name, and Cancel closes
        // the panel.
        shop.SendMessage("ViewGoodGunImage");
        Tick();
        Assert.Equal("Butter AK47", shop.gunNameLabel.text);
        shop.SendMessage("OnClickCancel");
        Assert.False(shop._notEnoughPanel.activeSelf || shop._blackBG.activeSelf);
        Assert.Equal(100, EncryptedPlayerPrefs.GetInt("ButterCoin"));
    }
}

public class MainSoundTest : SceneTest
{
    [Fact]
    public void MusicOutlivesLoads_ASecondCopyTurnsItselfOff_SoundOffMutes()
    {
        // Loading Next builds a second MainSound.
        Engine.Scenes["Next"] = () => Add<MainSound>("MainSound", typeof(AudioSource));
        MainSound music = Add<MainSound>("MainSound", typeof(AudioSource));
        Tick();
        Assert.True(music.mainAudioSource.isPlaying);
        Assert.Same(music._mainBGsound, music.mainAudioSource.clip);
        // After the load the first object keeps playing, and the new copy deactivates itself.
        Application.LoadLevel("Next");
        Tick();
        Tick();
        Assert.True(music.mainAudioSource.isPlaying);
        MainSound copy = Engine.Objects.Select(o => o.GetComponent<MainSound>()).Single(m => m != null && m != music);
        Assert.False(copy.gameObject.activeSelf);
        // Turning background sound off stops the music within one tick.
        MenuMgr.isBgSound = false;
        Tick();
        Assert.False(music.mainAudioSource.isPlaying);
    }
}

public class SmallScreenScriptsTest : SceneTest
{
    [Fact]
    public void ScreenUITextDrawsABoxWithTheDateAndTime()
    {
        new GameObject("Clock", typeof(ScreenUIText));
        Tick();
        // The box text must parse as yyyy-MM-dd HH:mm and lie within a minute of now. The box's x
        // is 82% of the screen width.
        System.DateTime shown = System.DateTime.ParseExact(GUI.lastBoxText, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        Assert.InRange((System.DateTime.Now - shown).TotalMinutes, 0, 1);
        Assert.Equal(Screen.width * 0.82f, GUI.lastBoxRect.x);
    }

    [Fact]
    public void SlideShowShowsEachSlideCentredInTurnAndWraps()
    {
        Texture2D[] slides = { new Texture2D(100, 50), new Texture2D(40, 20), new Texture2D(60, 80) };
        SlideShow show = new GameObject("Slides", typeof(GUITexture)).AddComponent<SlideShow>();
        show.slides = slides;
        show.changeTime = 2f;
        Tick();
        Assert.Same(slides[0], show.guiTexture.texture);
        // Each slide is centred: the inset is (-w/2, -h/2, w, h), for example 100x50 gives (-50,
        // -25).
        Assert.Equal(new Rect(-50f, -25f, 100f, 50f), show.guiTexture.pixelInset);
        // With changeTime 2, the first change comes within 1.1 s and later ones every 2 s. After
        // the third slide it wraps back to the first.
        Engine.Run(1.1f);
        Assert.Same(slides[1], show.guiTexture.texture);
        Engine.Run(2.1f);
        Assert.Same(slides[2], show.guiTexture.texture);
        Assert.Equal(new Rect(-30f, -40f, 60f, 80f), show.guiTexture.pixelInset);
        Engine.Run(2.1f);
        Assert.Same(slides[0], show.guiTexture.texture);
    }

    [Fact]
    public void StaminaTakesAPointAndAQuarterFillPerUseAndStopsAtZero()
    {
        StaminaScript stamina = Add<StaminaScript>("Stamina");
        Tick();
        // Three uses leave 1 and a fill of 0.25, so stamina starts at 4 and each use takes one
        // point and a quarter of the fill.
        for (int i = 0; i < 3; i++) stamina.SendMessage("UseStamina");
        Assert.Equal(1, StaminaScript.currentStamina);
        Assert.Equal(0.25f, stamina._uiSprite.fillAmount);
        // The fifth use stops at 0 and does not go below it.
        stamina.SendMessage("UseStamina");
        stamina.SendMessage("UseStamina");
        Assert.Equal(0, StaminaScript.currentStamina);
        Assert.Equal(0f, stamina._uiSprite.fillAmount);
    }

    [Fact]
    public void MaterialSetPutsTheChosenSkinOnItsOwnMaterial_OutOfRangeGivesTheFirst()
    {
        // Thirteen skins are available.
        Texture[] skins = Enumerable.Range(0, 13).Select(i => (Texture)new Texture2D(4, 4)).ToArray();
        Material shared = new Material();
        MaterialSet Body()
        {
            MaterialSet set = new GameObject("Body", typeof(Renderer)).AddComponent<MaterialSet>();
            set._texture = skins;
            set.renderer.sharedMaterial = shared;
            Tick();
            return set;
        }
        // characterNumber 5 picks skins[4]. 14 is out of range and gives skins[0].
        CharacterSelectMgr.characterNumber = 5;
        Assert.Same(skins[4], Body().renderer.material.mainTexture);
        CharacterSelectMgr.characterNumber = 14;
        Assert.Same(skins[0], Body().renderer.material.mainTexture);
        // The shared material keeps no texture, so each skin goes on the renderer's own material.
        Assert.Null(shared.mainTexture);
    }

    [Fact]
    public void TextureChangeTexturesItsOwnMaterialAndClearsItWhenDestroyed()
    {
        Material shared = new Material();
        TextureChange change = new GameObject("Sign", typeof(Renderer)).AddComponent<TextureChange>();
        change.renderer.sharedMaterial = shared;
        change._texture = new Texture2D(4, 4);
        Tick();
        // The texture goes on the renderer's own material, not the shared one. Destroying the
        // object clears that material's texture.
        Material own = change.renderer.material;
        Assert.Same(change._texture, own.mainTexture);
        Assert.Null(shared.mainTexture);
        UnityEngine.Object.Destroy(change.gameObject);
        Tick();
        Assert.Null(own.mainTexture);
    }

    [Fact]
    public void MiniMapFollowsSky3InXAndZAtItsOwnHeight()
    {
        SkyState sky = Sky(new Vector3(3f, 0f, 4f));
        miniMap map = new GameObject("MiniMapCamera").AddComponent<miniMap>();
        map.transform.position = new Vector3(0f, 20f, 0f);
        Tick();
        // The camera takes SKY3's x and z but keeps its own height of 20.
        Assert.Equal(new Vector3(3f, 20f, 4f), map.transform.position);
        sky.transform.position = new Vector3(-5f, 1f, 2f);
        Tick();
        Assert.Equal(new Vector3(-5f, 20f, 2f), map.transform.position);
    }

    [Fact]
    public void LookAtFacesSky3AndGoes1_1sAfterStart()
    {
        // With SKY3 at (10, 0, 0), facing it turns forward to +x. The marker still exists after 1
        // s and is gone by 1.15 s.
        Sky(new Vector3(10f, 0f, 0f));
        GameObject marker = new GameObject("Marker", typeof(LookAt));
        Tick();
        Assert.Equal(new Vector3(1f, 0f, 0f), marker.transform.rotation * Vector3.forward);
        Engine.Run(1f);
        Assert.True(marker != null);
        Engine.Run(0.15f);
        Assert.True(marker == null);
    }

    [Fact]
    public void SpawnGizmosDrawsARedSphereOfHalfAUnitAtTheSpawnPoint()
    {
        GameObject spawn = new GameObject("Spawn", typeof(SpawnGizmos));
        spawn.transform.position = new Vector3(1f, 2f, 3f);
        // OnDrawGizmos is called directly, and the last sphere drawn is checked.
        spawn.SendMessage("OnDrawGizmos");
        Assert.Equal(new Vector3(1f, 2f, 3f), Gizmos.lastSphereCenter);
        Assert.Equal(0.5f, Gizmos.lastSphereRadius);
        Assert.Equal(Color.red, Gizmos.lastSphereColor);
    }

    [Fact]
    public void SoundInstancePlaysItsClipOnACopyOfTheResource_NoClipNoSound()
    {
        GameObject resource = Prefab("Sound", typeof(AudioSource), typeof(Sound));
        AudioClip click = new AudioClip();
        resource.GetComponent<Sound>()._audioClip = click;
        Engine.Resources["Sound"] = resource;
        // Instance clones the Sound resource once and returns the same object afterwards.
        Sound sound = Sound.Instance;
        Assert.Same(sound, Sound.Instance);
        Assert.NotSame(resource, sound.gameObject);
        sound.PlayEffect();
        Assert.Equal(new[] { click }, sound.audio.oneShots);
        // With no clip, PlayEffect adds no one-shot, so only the earlier click is recorded.
        sound._audioClip = null;
        sound.PlayEffect();
        Assert.Single(sound.audio.oneShots);
    }

    [Fact]
    public void VungleUseStartsTheAdServicePlaysAnAdThenResumes()
    {
        // The call list is static, so it is cleared before the object is created. Creation
        // initialises the service and plays a modal ad, and the first tick adds onResume.
        VungleAndroid.calls.Clear();
        new GameObject("Ads", typeof(VungleUse));
        Assert.Equal(new[] { "init YOUR_VUNGLE_APP_ID", "playModalAd True" }, VungleAndroid.calls);
        Tick();
        Assert.Equal("onResume", VungleAndroid.calls.Last());
    }
}
