// The start: plays the story flow on the stand-in engine, from the stage select to 30 s of the
// tutorial stage, printing each scene as it loads and what the scripts show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    const float FrameTime = 1f / 30f;

    public static void Main()
    {
        // Each entry only registers a builder wrapped with a load banner; nothing is built until a
        // script's Application.LoadLevel takes effect at the end of a frame. Registration has to
        // come first, because Engine.LoadLevel rejects any name not in Engine.Scenes.
        Scene("1_stageSelectScene", () => Scenes.StageSelect());
        Scene("VideoScene", () => Scenes.Video());
        Scene("2_loadingScene", () => Scenes.Loading());
        Scene("2_stage0_tuto", Scenes.Tutorial);
        // The four frames go into Resources under "IntroVideo", the subfolder that Scenes.Video
        // gives the VideoPlayer, so the video has textures to cycle through.
        for (int i = 0; i < 4; i++) Engine.Resources["IntroVideo/frame" + i] = new Texture2D(4, 4) { name = "frame" + i };

        Application.LoadLevel("1_stageSelectScene");
        // Two frames are needed here. The first only ends in the load that builds the select
        // scene. The second runs Start and Update on the new scripts, which fills the coin label
        // and the panels read below.
        Engine.Run(2 * FrameTime);
        LevelSelectMgr select = GameObject.Find("StageSelect").GetComponent<LevelSelectMgr>();
        Console.WriteLine("coins: " + select.myButter.text);
        // Panels 0 to 4 are reported as stages 1 to 5. Only the first panel is left on by the
        // scene, so the others show only if the script switches them on.
        string[] unlocked = Enumerable.Range(0, 5).Where(i => select._stagePanel[i].activeSelf).Select(i => "stage " + (i + 1)).ToArray();
        Console.WriteLine("unlocked: " + (unlocked.Length > 0 ? string.Join(", ", unlocked) : "none"));
        // The click goes through Engine.Send, which reaches the handler whatever its access, as a
        // UI button would.
        select.SendMessage("OnClickStage1");
        Console.WriteLine("click OnClickStage1: selected stage " + LevelSelectMgr.selectStage);
        Console.WriteLine("click OnClickStart");
        select.SendMessage("OnClickStart");

        Texture shown = null;
        // The callback compares each frame's texture with the last one seen, so each change of
        // video frame prints once. Before the Video scene loads, and after it is gone, Find gives
        // null and nothing prints.
        RunUntil("2_loadingScene", () =>
        {
            GameObject video = GameObject.Find("Video");
            Texture frame = video == null ? null : video.GetComponent<Renderer>().material.mainTexture;
            if (frame != null && frame != shown) Console.WriteLine("video shows " + frame.name + " at " + Time.time.ToString("0.00") + " s");
            shown = frame;
        });

        // The Loading scene was built at the end of the last frame, so this frame runs its Start
        // before _missionLabel is read.
        Engine.Frame(FrameTime);
        foreach (UILabel goal in GameObject.Find("Loading").GetComponent<LoadingScript>()._missionLabel)
            Console.WriteLine("goal: " + goal.text.Replace("\n", ""));
        RunUntil("2_stage0_tuto", () => { });

        Engine.Frame(FrameTime);
        PlayTutorial();
    }

    static void Scene(string name, Action build)
    {
        Engine.Scenes[name] = () =>
        {
            Console.WriteLine("== scene " + name + " loads at " + Time.time.ToString("0.00") + " s");
            build();
        };
    }

    static void RunUntil(string level, Action everyFrame)
    {
        // The level name is checked before each frame, so nothing runs if the level is already
        // loaded. The cap is 1800 frames, 60 s at 30 frames a second, and a flow that stalls
        // longer throws.
        for (int i = 0; i < 30 * 60 && Application.loadedLevelName != level; i++)
        {
            Engine.Frame(FrameTime);
            everyFrame();
        }
        if (Application.loadedLevelName != level) throw new InvalidOperationException(level + " did not load");
    }

    /// <summary>
    /// The player hits each living enemy with a bullet once a second; the enemies' bullets fly as
    /// the host's physics would carry them, hitting SKY3 or a wall.
    /// </summary>
    static void PlayTutorial()
    {
        SkyState sky = GameObject.Find("SKY3").GetComponent<SkyState>();
        Mission mission = GameObject.Find("__Mission").GetComponent<Mission>();
        patrolEnemy guard = GameObject.Find("Guard").GetComponent<patrolEnemy>();
        GunEnemy gunner = GameObject.Find("Gunner").GetComponent<GunEnemy>();
        GameObject bullet = Host.Tagged("playerBullet");
        GameObject wall = Host.Tagged("wall");
        // The snapshot holds everything present before play, so only objects made afterwards, such
        // as drops, get reported below.
        HashSet<GameObject> seen = new HashSet<GameObject>(Engine.Objects);
        for (int second = 1; second <= 30; second++)
        {
            // One bullet contact per enemy per second, and only while the enemy reports isLive.
            if (guard != null && guard.isLive) Host.Hit(guard, bullet);
            if (gunner != null && gunner.isLive) Host.Hit(gunner, bullet);
            for (int i = 0; i < 30; i++)
            {
                Engine.Frame(FrameTime);
                foreach (EnemyBullet shot in Engine.Objects.Select(o => o.GetComponent<EnemyBullet>()).Where(b => b != null))
                {
                    // Nothing else moves enemy bullets, so the host advances each one by velocity
                    // times 1/30 s; a speed of 15 gives 0.5 units a frame. A bullet within 1 unit
                    // of SKY3 counts as a hit on the player, and one more than 30 units from the
                    // origin counts as a wall hit.
                    shot.transform.position += shot.GetComponent<Rigidbody>().velocity * FrameTime;
                    if (Vector3.Distance(shot.transform.position, sky.transform.position) < 1f) Host.Hit(shot, sky.gameObject);
                    else if (shot.transform.position.magnitude > 30f) Host.Hit(shot, wall);
                }
            }
            Console.WriteLine(string.Format("{0,2} s  SKY3 HP {1,3}  kills {2}", second, sky.skyHP, mission.currentEnemy));
            foreach (GameObject drop in Engine.Objects.Where(o => !seen.Contains(o)))
            {
                seen.Add(drop);
                // Instantiate names copies with "(Clone)", so only copies of the JailKey or
                // DropNames prefabs are printed.
                if (drop.name == "JailKey(Clone)" || Scenes.DropNames.Any(n => drop.name == n + "(Clone)"))
                    Console.WriteLine("   dropped: " + drop.name.Replace("(Clone)", "") + " at " + drop.transform.position);
            }
        }
    }
}
