/*
 * Plays a flipbook video by loading every Texture2D from a Resources subfolder and swapping them
 * onto the renderer's main texture, one per coroutine step, while a sound clip plays. Update
 * starts the import once a subfolder is set and starts a Player step whenever the play flag is
 * true. Each step clears the flag and sets it again only after a frame has been shown and waited
 * on. When a non-looping video ends, static mission and boss flags decide whether to load a scene
 * or hide the player and make the boss portal skip its animation.
 */
using UnityEngine;
using System;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class VideoPlayer : MonoBehaviour
{
    private UnityEngine.Object[] movie_stills;
    public float fps = 30.0f;
    public string resourceSubfolder = string.Empty;
    private int number_of_stills = 0;
    public bool loop = false;
    public bool playOnStart = false;
    public AudioClip sound;
    int stills = 0;
    bool play = false;
    bool loaded = false;
    
    
    PortalMgr portalMgr;

    void Update()
    {
        // ImportVideo sets loaded before its first yield, so this starts it only once.
        if (resourceSubfolder != string.Empty && loaded == false)
        {
            StartCoroutine(ImportVideo());
        }

        // The check runs every frame, so a non-positive fps logs an error every frame and no new
        // steps start.
        if (fps <= 0)
        {
            Debug.LogError("'fps' must be set to a value greater than 0.");
        }
        else
        {
            // In the frame where it runs, the import comes before this call, so the stills are
            // already loaded when the first step reads them.
            if (play)
                StartCoroutine(Player());
        }
    }

    IEnumerator Player()
    {
        play = false;

        if (loop == true)
        {
            
            Debug.Log("looped. stills: " + stills + ", length: " + movie_stills.Length);
            // After the last frame stills equals the length, so the next step stops the audio and
            // goes back to the first frame.
            if (stills >= movie_stills.Length)
            {
                audio.Stop();
                stills = 0;
                Debug.Log("restarting. stills: " + stills);
            }
        }
        else
        {
            if (stills > movie_stills.Length)
            {
                // end of list. decrement stills
                audio.Stop();
                stills--;
            }
            // With neither flag set, the last frame leads to a four-second pause and the loading
            // scene; the mission-end flag alone leads to stage select instead.
            if ((Mission.isEndAniPlay == false && PortalMgr.isBossAniPlay == false))
            {
                if (stills == movie_stills.Length)
                {
                    yield return new WaitForSeconds(4f);
                    Application.LoadLevel("2_loadingScene");
                }
            }
            else if (Mission.isEndAniPlay == true && PortalMgr.isBossAniPlay == false)// 보스스테이지를 깼을때
            {
                if (stills == movie_stills.Length)
                {
                    yield return new WaitForSeconds(4f);
                    if (LevelSelectMgr.selectStage == 3)
                    {
                    }
                    Application.LoadLevel("1_stageSelectScene");                    
                }
            }

            // Stages 3, 4 and 5 handle the boss the same way: after the last frame and four
            // seconds, the player hides itself and calls SkipAnimation on the portal found in
            // Start.
            if (LevelSelectMgr.selectStage == 3)
            {
                if (PortalMgr.isBossAniPlay == true && stills == movie_stills.Length)
                {
                    yield return new WaitForSeconds(4f);
                    gameObject.SetActive(false);
                    portalMgr.SkipAnimation();
                }
            }
            else if (LevelSelectMgr.selectStage == 4)
            {
                if (PortalMgr.isBossAniPlay == true && stills == movie_stills.Length)
                {
                    yield return new WaitForSeconds(4f);
                    gameObject.SetActive(false);
                    portalMgr.SkipAnimation();
                }
            }
            else if (LevelSelectMgr.selectStage == 5)
            {
                if (PortalMgr.isBossAniPlay == true && stills == movie_stills.Length)
                {
                    yield return new WaitForSeconds(4f);
                    gameObject.SetActive(false);
                    portalMgr.SkipAnimation();
                }
            }
        }

        // Once stills reaches the length, play stays false, so Update starts no more steps and the
        // last frame stays on screen.
        if (stills >= 0 && stills < movie_stills.Length)
        {

            // display value of 'stills' until it equals movie_sills.Length
            // then stop. (unless loop is set to true)

            Texture2D MainTex = movie_stills[stills] as Texture2D;
            renderer.material.SetTexture("_MainTex", MainTex);

            stills++;

            // The delay is a third of the nominal period: at fps 30 each still waits 1/90 s, about
            // 11 ms, but a wait that short still lasts until the next frame.
            float fps_fixer = fps * 3;
            float wait_time = 1.0f / fps_fixer;

            yield return new WaitForSeconds(wait_time);

            if (!audio.clip && sound)
            {
            }
            play = true;


        }
    }

    public void Play()
    {

        play = true;
    }

    public void Pause()
    {

        play = false;
    }

    void Start()
    {

        // portalMgr is looked up only here, so the boss branches in Player rely on the stage and
        // the boss flag as they stand at start.
        if (LevelSelectMgr.selectStage >= 3 && PortalMgr.isBossAniPlay == true)
        {
            portalMgr = GameObject.Find("Portal_boss").GetComponent<PortalMgr>();
        }
        audio.loop = false;
        number_of_stills--;



        Play();

    }

    IEnumerator ImportVideo()
    {
        audio.clip = sound;
        audio.Play();
        movie_stills = Resources.LoadAll(resourceSubfolder, typeof(Texture2D));
        loaded = true;
        if (playOnStart)
        {
            play = true;
        }
        yield return null;
    }

    void OnDestroy()
    {
        // Frees assets that nothing references any more, such as stills that are no longer held.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Manually unloads the video from memory. This must be done if a video is only played once, but remains in the memory.
    /// </summary>
    public void UnloadFromMemory()
    {
        play = false;
        audio.Stop();
        // Destroys each loaded still, but loaded stays true, so Update does not import them again.
        foreach (UnityEngine.Object Object in movie_stills)
        {
            Destroy(Object);
        }
    }
}
