// The scenes of the story flow that the scripts load by name, built in code with blank art.
using UnityEngine;

public static class Scenes
{
    public static readonly string[] DropNames = { "Butter", "HealthPack", "Shield", "JumpBoost" };

    public static LevelSelectMgr StageSelect()
    {
        new GameObject("Camera", typeof(AudioSource));
        new GameObject("UIGrid", typeof(UIGrid));
        LevelSelectMgr select = new GameObject("StageSelect").AddComponent<LevelSelectMgr>();
        select._stagePanel = Host.Panels("StagePanel", 5);
        // Stage 1 is always open; the others' panels stay off until the stage is unlocked.
        for (int i = 1; i < 5; i++) select._stagePanel[i].SetActive(false);
        select._stageDescription = Host.Panels("StageDescription", 5);
        return Host.Wire(select);
    }

    public static VideoPlayer Video()
    {
        VideoPlayer video = Host.Add<VideoPlayer>("Video", typeof(Renderer));
        video.resourceSubfolder = "IntroVideo";
        return video;
    }

    public static LoadingScript Loading()
    {
        new GameObject("Sprite(Loading)", typeof(UISprite));
        return Host.Add<LoadingScript>("Loading");
    }

    public static void Tutorial()
    {
        // The tutorial's kill goal, as its inspector sets it.
        Host.Mission(1).maxEnemy = 2;
        Host.Sky(Vector3.zero);
        patrolEnemy guard = Host.Enemy<patrolEnemy>("Guard", new Vector3(0f, 0f, 6f));
        guard.enemyDamage = 5;
        guard._collectKeyObj = Host.Prefab("JailKey");
        guard._dropItem = Host.Prefabs(DropNames);
        GunEnemy gunner = Host.Enemy<GunEnemy>("Gunner", new Vector3(6f, 0f, 0f));
        gunner._dropItem = Host.Prefabs(DropNames);
        gunner.enemyBullet = Host.Prefab("EnemyBullet", typeof(Rigidbody), typeof(EnemyBullet)).GetComponent<Rigidbody>();
    }
}
