/*
 * Tracks mission progress for the selected stage, draws it on NGUI labels, runs a countdown on
 * stages 4 and 5, and grades and saves a cleared stage. Start fixes the per-stage targets from
 * LevelSelectMgr.selectStage and hides the pop-up labels. Each Update runs all five clear checks,
 * but only the one for the current stage acts; once its targets are met, it reveals the clear
 * portal, or on stage 4 the mine objects. MissionClear, a public entry point, saves progress and
 * sets grade. The next Update then starts the matching star coroutine once, and grade returns to
 * D. OnGUI rewrites every label from the public counters on each GUI event.
 */
using UnityEngine;
using System.Collections;

public class Mission : MonoBehaviour {

    enum GRADE
    {
        A,B,C,D
    }
    private const string LEVEL_KEY = "LEVEL_KEY";
    /// <summary>
    /// Stays D until MissionClear sets it; Update acts on A, B and C once, then sets it back to D.
    /// </summary>
    private GRADE grade = GRADE.D;

    public UILabel currentKeyLabel;
    public UILabel maxKeyLabel;
    public UILabel currentQuestItemLabel;
    public UILabel maxQuestItemLabel;
    public UILabel currentKillLabel;
    public UILabel maxKillLabel;
    public UILabel butterCollectNum;
    /// <summary>
    /// Replaced in Start by the label found under the name Label(Count), so a value set here in the
    /// Inspector is overwritten.
    /// </summary>
    public UILabel missionTime;

    // Collect Mission Labels
    public GameObject _collectMissionLabel;
    public UILabel collectObjectNameLabel;
    public UILabel currentCollectMissionLabel;
    public UILabel maxCollectMissionLabel;

    // Mission Labels
    public GameObject _missionLabel;
    public UILabel missionObjectNameLabel;
    public UILabel currentMissionLabel;
    public UILabel maxMissionLabel;

    // Mission Kill Labels
    public GameObject _missionKillLabel;
    public UILabel missionKillObjectNameLabel;
    public UILabel currentMissionKillLabel;
    public UILabel maxMissionKillLabel;

    // Sub Mission
    public GameObject _subMissionCpl;
    public UILabel subMissionCplLabel;
    
    // Tutorial
    public int currentKeyNum = 0; // 열쇠
    public int maxKeyNum = 5;

    public int currentMissionMag = 0; // 미션 가방
    public int maxMissionMag = 3;

    public int currentTargetNum = 0; // 타겟
    public int maxTargetNum = 5;

    // Chapter Two
    public int currentEnemy = 0;
    /// <summary>
    /// Has no default here: Start sets 16, 16, 30 or 60 for stages 2 to 5, while stage 1 keeps
    /// whatever the Inspector holds.
    /// </summary>
    public int maxEnemy;

    public int currentPic = 0;
    public int maxPic = 5;

    //Chapter Three
    public int currentMap = 0;
    public int maxMap = 5;

    //Chapter Four
    public int currentRemoteMine = 0;
    public int maxRemoteMine = 4;

    private string s_key = "Key"; // 열쇠
    private string s_mag = "Mag"; // 미션 가방
    private string s_target = "Poster"; // 타겟
    private string s_pic = "Map"; // 그림
    private string s_monster = "Cops"; // 몬스터
    /// <summary>
    /// OnGUI shows this text as the item name on both stage 3 and stage 4.
    /// </summary>
    private string s_map = "Remote TNT"; // 지도

    private string s_celeb = "Cops"; // 유명인
    private string s_zombie = "Cops"; // 좀비
    string s_majesticButter = "Majestic Butter";
    private string s_kills = "Cops";

    public GameObject _questMines;
    public int majesticButter = 0;
    public int maxMajesticButter = 1;
    public int bossKill = 0;

    public GameObject _gameClearPanel;
    public GameObject[] _star;
    public GameObject _clearPortal;
    public GameObject _portalView;
    /// <summary>
    /// Set by MissionClear; once true, Update never runs the countdown again.
    /// </summary>
    public bool isMissionClear;
    /// <summary>
    /// While true, Update skips the countdown, so timeLeft holds its value.
    /// </summary>
    public bool isTimeStop;

    /// <summary>
    /// 1, 2 or 3 for grade A, B or C; set together with grade in MissionClear.
    /// </summary>
    public int missionGrade;
    /// <summary>
    /// 310 on stage 4 and 560 on stage 5, otherwise 0; copied into timeLeft at the end of Start.
    /// </summary>
    int startTime;
    public int timeLeft;
    /// <summary>
    /// Accumulates frame time. Every 1.1 s it resets, and timeLeft drops by one.
    /// </summary>
    float realTime;
    /// <summary>
    /// Counter used by SubMissionCplMessage: only its first increment shows the sub-mission
    /// message. The message therefore appears once, even though the clear checks start that
    /// coroutine on every frame while their targets hold.
    /// </summary>
    public int oneTime;
    /// <summary>
    /// Same one-shot counter as oneTime, but for BossStartMessage, so each of the two messages can
    /// appear once independently.
    /// </summary>
    int bossOneTime;

    public GameObject _flareParticle;
    public GameObject _startParticle;
    public GameObject skyCtrl;

    SkyState sky;
    public AudioSource skyAudio;
    public AudioClip _subMissionCplSound;
    public AudioClip _shookSound;
    public AudioClip _gradeSound;
 
   /// <summary>
   /// Static, so it outlives this component and the scene; this class only ever sets it to true.
   /// </summary>
   public static bool isEndAniPlay = false;

	// Use this for initialization
	void Start () {
        // Clears the butter count for this run; MissionClear later saves it through SaveData.
        ButterCoin.Instance().butter = 0;

        // Installs five keys on EncryptedPlayerPrefs before MissionClear writes stage unlocks
        // through it.
        EncryptedPlayerPrefs.keys = new string[5];
        EncryptedPlayerPrefs.keys[0] = "PREFS_KEY_PLACEHOLDER_0";
        EncryptedPlayerPrefs.keys[1] = "PREFS_KEY_PLACEHOLDER_1";
        EncryptedPlayerPrefs.keys[2] = "PREFS_KEY_PLACEHOLDER_2";
        EncryptedPlayerPrefs.keys[3] = "PREFS_KEY_PLACEHOLDER_3";
        EncryptedPlayerPrefs.keys[4] = "PREFS_KEY_PLACEHOLDER_4";

        // Each lookup by name calls a member on the result, so a missing Label(Count), SKY3 or
        // Ctrl_Main object throws here.
        missionTime = GameObject.Find("Label(Count)").GetComponent<UILabel>();
        sky = GameObject.Find("SKY3").GetComponent<SkyState>();
        skyAudio = GameObject.Find("SKY3").GetComponent<AudioSource>();
        
        skyCtrl = GameObject.Find("Ctrl_Main");
        // Stars start hidden; GradeA, GradeB and GradeC reveal three, two or one of them.
        for (int i = 0; i < _star.Length; i++)
        {
            _star[i].SetActive(false);
        }

         
        // The portal stays hidden until the current stage's clear check finds its targets met.
        if (_clearPortal != null)
        {
            _clearPortal.SetActive(false);
        }

        if (LevelSelectMgr.selectStage == 1)
        {
        }
        
        if (LevelSelectMgr.selectStage == 2)
        {
            maxEnemy = 16;

        }
        if (LevelSelectMgr.selectStage == 3)
        {
            maxEnemy = 16;
        }
        // Only the timed stages 4 and 5 set startTime. Elsewhere it stays 0, and MissionClear
        // grades those stages on HP instead of time.
        if (LevelSelectMgr.selectStage == 4)
        {
            maxEnemy = 30;
            startTime = 310;
        }
        if (LevelSelectMgr.selectStage == 5)
        {
            maxEnemy = 60;
            startTime = 560;
        }
        timeLeft = startTime;
        // The pop-up labels start hidden; the Tween coroutines and the message coroutines show
        // each one for 5 seconds.
        NGUITools.SetActive(_collectMissionLabel, false);
        NGUITools.SetActive(_missionLabel, false);
        NGUITools.SetActive(_missionKillLabel, false);
        NGUITools.SetActive(_subMissionCpl, false);
	}

	// Update is called once per frame
    
	void Update () {

        // The countdown runs only on stages 4 and 5. It stops for good once the mission is
        // cleared, and pauses while isTimeStop is set.
        if (isMissionClear == false)
        {
            if(isTimeStop == false)
            {
                if (LevelSelectMgr.selectStage == 4 || LevelSelectMgr.selectStage == 5)
                {   
                    MissionTimeLeft();
                }
            }
        }
        // Each clear check returns at once unless its own stage is selected, so only one of the
        // five acts in a frame.
        TutoMissionClear();

        ChapterTwoClear();
        ChapterThreeClear();
        ChapterFourClear();
        ChapterFiveClear();

        
        // Starts the grade's panel and star animation once after grading.
        switch (grade)
        {
            case GRADE.A:
                StartCoroutine(GradeA());
                break;
            case GRADE.B:
                StartCoroutine(GradeB());
                break;
            case GRADE.C:
                StartCoroutine(GradeC());
                break;

            default:
                break;
        }
        // Resetting to D right away means a grade set by MissionClear starts its coroutine in
        // exactly one Update; D has no case, so every other frame does nothing.
        grade = GRADE.D;


	}

    /// <summary>
    /// Each tick takes 1.1 s of frame time, so the stage-4 start of 310 lasts about 341 real
    /// seconds. Below 20, every tick turns the counter label red, moves it to (0, 120, 0) and sets
    /// its font size to 55.
    /// </summary>
    void MissionTimeLeft()
    {
        realTime += Time.deltaTime;
        if (realTime >= 1.1f)
        {
            realTime = 0.0f;
            timeLeft--;
            if (timeLeft < 20)
            {
                missionTime.color = Color.red;
                missionTime.transform.localPosition = new Vector3(0f, 120f, 0f);
                missionTime.fontSize = 55;
            }
            // Clamped so that both the label and the grading in MissionClear never see negative
            // time.
            if (timeLeft < 0)
            {
                timeLeft = 0;
            }
        }
    }

    /// <summary>
    /// Runs on every GUI event, possibly several times a frame. The first block of stage tests
    /// fills the HUD counters, and the second fills the texts of the pop-up labels.
    /// </summary>
    void OnGUI()
    {
        if (LevelSelectMgr.selectStage == 4 || LevelSelectMgr.selectStage == 5)
        {
            missionTime.text = timeLeft.ToString();
        }
        butterCollectNum.text = ButterCoin.Instance().ShowCollectButter();
        if (LevelSelectMgr.selectStage == 1)
        {
            // 열쇠
            currentKeyLabel.text = currentKeyNum.ToString();
            maxKeyLabel.text = maxKeyNum.ToString();

            // 메자진 가방
            currentQuestItemLabel.text = currentMissionMag.ToString();
            maxQuestItemLabel.text = maxMissionMag.ToString();

            // 타겟 죽임
            currentKillLabel.text = currentTargetNum.ToString();
            maxKillLabel.text = maxTargetNum.ToString();
        }

        if (LevelSelectMgr.selectStage == 2)
        {
            // 그림
            currentQuestItemLabel.text = currentPic.ToString();
            maxQuestItemLabel.text = maxPic.ToString();

            // monster
            currentKillLabel.text = currentEnemy.ToString();
            maxKillLabel.text = maxEnemy.ToString();
        }

        if (LevelSelectMgr.selectStage == 3)
        {
            // 지도
            currentQuestItemLabel.text = currentMap.ToString();
            maxQuestItemLabel.text = maxMap.ToString();

            // 유명인
            currentKillLabel.text = currentEnemy.ToString();
            maxKillLabel.text = maxEnemy.ToString();
        }
        if (LevelSelectMgr.selectStage == 4)
        {
            // 원격폭탄
            currentQuestItemLabel.text = currentRemoteMine.ToString();
            maxQuestItemLabel.text = maxRemoteMine.ToString();

            // 좀비
            currentKillLabel.text = currentEnemy.ToString();
            maxKillLabel.text = maxEnemy.ToString();
        }

        if (LevelSelectMgr.selectStage == 5)
        {
            // 메자진 버터
            currentQuestItemLabel.text = majesticButter.ToString();
            maxQuestItemLabel.text = maxMajesticButter.ToString();

            // 좀비
            currentKillLabel.text = currentEnemy.ToString();
            maxKillLabel.text = maxEnemy.ToString();  
        }
        // Clamping keeps currentEnemy at maxEnemy, so the exact-equality tests in the clear checks
        // can still match after an overshoot. For example, on stage 4 a count of 31 becomes 30.
        if (currentEnemy > maxEnemy)
        {
            currentEnemy = maxEnemy;
        }


        if (LevelSelectMgr.selectStage == 1)
        {
            collectObjectNameLabel.text = s_key; // Key
            currentCollectMissionLabel.text = currentKeyNum.ToString();
            maxCollectMissionLabel.text = maxKeyNum.ToString();


            // Mag
            missionObjectNameLabel.text = s_mag;
            currentMissionLabel.text = currentMissionMag.ToString();
            maxMissionLabel.text = maxMissionMag.ToString();

            // Poster
            missionKillObjectNameLabel.text = s_target;
            currentMissionKillLabel.text = currentTargetNum.ToString();
            maxMissionKillLabel.text = maxTargetNum.ToString();

            subMissionCplLabel.text = "Find Blue Portal!";
            subMissionCplLabel.color = Color.yellow;
        }


        if (LevelSelectMgr.selectStage == 2)
        {
            // Map
            missionObjectNameLabel.text = s_pic;
            currentMissionLabel.text = currentPic.ToString();
            maxMissionLabel.text = maxPic.ToString();

            // Cops
            missionKillObjectNameLabel.text = s_monster;
            currentMissionKillLabel.text = currentEnemy.ToString();
            maxMissionKillLabel.text = maxEnemy.ToString();

            subMissionCplLabel.text = "Find Blue Portal!";
            subMissionCplLabel.color = Color.yellow;
        }

        if (LevelSelectMgr.selectStage == 3)
        {
            // Map
            missionObjectNameLabel.text = s_map;
            currentMissionLabel.text = currentMap.ToString();
            maxMissionLabel.text = maxMap.ToString();

            // Cops
            missionKillObjectNameLabel.text = s_celeb;
            currentMissionKillLabel.text = currentEnemy.ToString();
            maxMissionKillLabel.text = maxEnemy.ToString();

            subMissionCplLabel.text = "Find Blue Portal!";
            subMissionCplLabel.color = Color.yellow;
        }
        if (LevelSelectMgr.selectStage == 4)
        {
            // Remote Mine
            missionObjectNameLabel.text = s_map;
            currentMissionLabel.text = currentRemoteMine.ToString();
            maxMissionLabel.text = maxRemoteMine.ToString();

            // Cops
            missionKillObjectNameLabel.text = s_zombie;
            currentMissionKillLabel.text = currentEnemy.ToString();
            maxMissionKillLabel.text = maxEnemy.ToString();

            // Stage 4 alone gets a different hint, because meeting its kill target reveals
            // _questMines rather than the portal.
            subMissionCplLabel.text = "Find Yellow Auras\n to Plant Remote TNT";
            subMissionCplLabel.color = Color.yellow;
        }
        if (LevelSelectMgr.selectStage == 5)
        {
            // Majestic Butter
            missionObjectNameLabel.text = s_majesticButter;
            currentMissionLabel.text = majesticButter.ToString();
            maxMissionLabel.text = maxMajesticButter.ToString();

            // Cops
            missionKillObjectNameLabel.text = s_kills;
            currentMissionKillLabel.text = currentEnemy.ToString();
            maxMissionKillLabel.text = maxEnemy.ToString();

            subMissionCplLabel.text = "Find Blue Portal!";
            subMissionCplLabel.color = Color.yellow;
        }
    }

    /// <summary>
    /// Each of these three shows its label for 5 seconds. If one is started again while it is still
    /// running, the earlier run's hide can end the later showing early.
    /// </summary>
    public IEnumerator TweenMissionCollectMsg()
    {     
        NGUITools.SetActive(_collectMissionLabel, true);
        yield return new WaitForSeconds(5f);
        NGUITools.SetActive(_collectMissionLabel, false);

    }

    public IEnumerator TweenMissionMsg()
    {
        NGUITools.SetActive(_missionLabel, true);
        yield return new WaitForSeconds(5f);
        NGUITools.SetActive(_missionLabel, false);
    }

    public IEnumerator TweenMissionKillMsg()
    {
        NGUITools.SetActive(_missionKillLabel, true);
        yield return new WaitForSeconds(5f);
        NGUITools.SetActive(_missionKillLabel, false);
    }

    

    /// <summary>
    /// Slides the clear panel to the origin over 0.3 s and waits 1.6 s. It then drops stars at x =
    /// -150, 0 and 150, 0.4 s apart; GradeB stops after two stars and GradeC after one. _star needs
    /// at least three entries.
    /// </summary>
    IEnumerator GradeA()
    {
        
        TweenPosition.Begin(_gameClearPanel, 0.3f, new Vector3(0f,0f,0f));

        yield return new WaitForSeconds(1.6f);
        
        _star[0].SetActive(true);
        TweenPosition.Begin(_star[0], 0.1f, new Vector3(-150f, 47f, -300f));
        
        yield return new WaitForSeconds(0.4f);

        _star[1].SetActive(true);
        TweenPosition.Begin(_star[1], 0.1f, new Vector3(0f, 47f, -300f));
        yield return new WaitForSeconds(0.4f);

        _star[2].SetActive(true);
        TweenPosition.Begin(_star[2], 0.1f,new Vector3(150f,47f,-300f));
        
    }

    IEnumerator GradeB()
    {
        TweenPosition.Begin(_gameClearPanel, 0.3f, new Vector3(0f, 0f, 0f));

        yield return new WaitForSeconds(1.6f);
         
        _star[0].SetActive(true);
        TweenPosition.Begin(_star[0], 0.1f, new Vector3(-150f, 47f, -300f));
      

        yield return new WaitForSeconds(0.4f);

        _star[1].SetActive(true);
        TweenPosition.Begin(_star[1], 0.1f, new Vector3(0f, 47f, -300f));

    }

    IEnumerator GradeC()
    {
        TweenPosition.Begin(_gameClearPanel, 0.3f, new Vector3(0f, 0f, 0f));

        yield return new WaitForSeconds(1.6f);

        _star[0].SetActive(true);
        TweenPosition.Begin(_star[0], 0.1f, new Vector3(-150f, 47f, -300f));

    }

    /// <summary>
    /// Its waits place the three grade sounds at 1.7, 2.1 and 2.5 s, just after the GradeA star
    /// times of 1.6, 2.0 and 2.4 s.
    /// </summary>
    IEnumerator StarSoundOn()
    {
        yield return new WaitForSeconds(1.5f);
        skyAudio.PlayOneShot(_shookSound); // starring
        yield return new WaitForSeconds(0.2f);
        skyAudio.PlayOneShot(_gradeSound);
        yield return new WaitForSeconds(0.4f);
        skyAudio.PlayOneShot(_gradeSound);
        yield return new WaitForSeconds(0.4f);
        skyAudio.PlayOneShot(_gradeSound);
    }
    /// <summary>
    /// Stage 1 clears when all three counts exactly equal their maxima. While that holds, this
    /// starts SubMissionCplMessage and reactivates the portal every frame, and oneTime keeps the
    /// message to one showing.
    /// </summary>
    void TutoMissionClear()
    {
        if (LevelSelectMgr.selectStage != 1)
        {
            return;
        }
        
        if (currentMissionMag == maxMissionMag && currentTargetNum == maxTargetNum && currentKeyNum == maxKeyNum)
        {
            // 미션 클리어 한번만 실행
            int once = 0;
            once++;
            if (once == 1)
            {
                StartCoroutine(SubMissionCplMessage());
            }
            _clearPortal.SetActive(true);
        }
    }

    void ChapterTwoClear()
    {
        if (LevelSelectMgr.selectStage != 2)
        {
            return;
        }

        // For example, five pictures and 16 enemies on stage 2 open the portal.
        if (currentPic == maxPic && currentEnemy == maxEnemy)
        {
            // 미션 클리어 한번만 실행
            int once = 0;
            once++;
            if (once == 1)
            {
                StartCoroutine(SubMissionCplMessage());
            }
            _clearPortal.SetActive(true);
        }
    }
    void ChapterThreeClear()
    {
        if (LevelSelectMgr.selectStage != 3)
        {
            return;
        }

        if (currentEnemy == maxEnemy && currentMap == maxMap)
        {
            // 미션 클리어 한번만 실행
            int once = 0;
            once++;
            if (once == 1)
            {
                StartCoroutine(SubMissionCplMessage());
            }
            _clearPortal.SetActive(true);
        }
    }
    void ChapterFourClear()
    {
        if (LevelSelectMgr.selectStage != 4)
        {
            return;
        }
       
        // Stage 4 needs only the 30 kills, and it reveals _questMines rather than the portal;
        // currentRemoteMine plays no part in this check.
        if (currentEnemy == maxEnemy)
        {
            // 미션 클리어 한번만 실행
            int once = 0;
            once++;
            if (once == 1)
            {
                StartCoroutine(SubMissionCplMessage());
            }
            _questMines.SetActive(true);
        }
    }
    void ChapterFiveClear()
    {
        if (LevelSelectMgr.selectStage != 5)
        {
            return;
        }
        

        // Stage 5 needs only the 60 kills; majesticButter is not part of this check.
        if (currentEnemy == maxEnemy)
        {
            // 미션 클리어 한번만 실행
            int once = 0;
            once++;
            if (once == 1)
            {
                StartCoroutine(SubMissionCplMessage());
            }
            _clearPortal.SetActive(true);
        }
    }

    /// <summary>
    /// Shares _subMissionCpl and _subMissionCplSound with SubMissionCplMessage, but keeps its own
    /// counter.
    /// </summary>
    IEnumerator BossStartMessage()
    {
        bossOneTime++;
        if(bossOneTime == 1)
        {
            if (MenuMgr.isEffectSound)
            {
                skyAudio.clip = _subMissionCplSound;
                skyAudio.Play();
            }
            NGUITools.SetActive(_subMissionCpl, true);
            yield return new WaitForSeconds(5f);
            NGUITools.SetActive(_subMissionCpl, false);
        }
    }

    /// <summary>
    /// The counter rises before the test, so every call after the first ends at once without
    /// yielding. Assigning the clip and calling Play replaces anything skyAudio was playing.
    /// </summary>
    IEnumerator SubMissionCplMessage()
    {
        // 한번만 실행 (_subMissionCpl)
        oneTime++;
        if (oneTime == 1)
        {
            if (MenuMgr.isEffectSound)
            {
                skyAudio.clip = _subMissionCplSound;
                skyAudio.Play();
            }
            NGUITools.SetActive(_subMissionCpl, true);
            yield return new WaitForSeconds(5f);
            NGUITools.SetActive(_subMissionCpl, false);
        }
    }
    /// <summary>
    /// Saves the butter count and freezes the countdown through isMissionClear. It also deactivates
    /// the Ctrl_Main object found in Start and writes the next stage's unlock. Stage 5 writes no
    /// unlock. The grade set here is acted on in the next Update.
    /// </summary>
    public void MissionClear()
    {
        ButterCoin.Instance().SaveData();
#region data save
        isMissionClear = true;
        StartCoroutine(StarParticle());
        skyCtrl.SetActive(false);
        if (LevelSelectMgr.selectStage == 1)
        {     
            // The key name and the value both carry the next stage number: clearing stage n stores
            // n + 1 under CurrentStage followed by n + 1.
            EncryptedPlayerPrefs.SetInt("CurrentStage2", 2);
        }

        if (LevelSelectMgr.selectStage == 2)
        {
            EncryptedPlayerPrefs.SetInt("CurrentStage3", 3);
        }
        if (LevelSelectMgr.selectStage == 3)
        {
            EncryptedPlayerPrefs.SetInt("CurrentStage4", 4);
        }
        if (LevelSelectMgr.selectStage == 4)
        {
            EncryptedPlayerPrefs.SetInt("CurrentStage5", 5);
        }
        #endregion

        // Timed stages are graded on seconds left. For example, 80 gives A (1), 60 gives B (2),
        // and both 30 and 10 give C (3).
        if (LevelSelectMgr.selectStage == 4 || LevelSelectMgr.selectStage == 5)
        {
            // 75 or more seconds left gives A, 40 or more B, and anything less C.
            if (timeLeft >= 75) // 75
            {
                grade = GRADE.A;
                missionGrade = 1;
            }
            else if (timeLeft >= 40) // 40
            {
                grade = GRADE.B;
                missionGrade = 2;
            }
            else if (timeLeft >= 20) // 20
            {
                grade = GRADE.C;
                missionGrade = 3;
            }
            else
            {
                grade = GRADE.C;
                missionGrade = 3;
            }
            
        }
        else
        {
            // HP 80 or more gives A, 50 or more B, and anything less C.
            if (sky.skyHP >= 80)
            {
                grade = GRADE.A;
                missionGrade = 1;
            }
            else if (sky.skyHP >= 50)
            {
                grade = GRADE.B;
                missionGrade = 2;
            }
            else
            {
                grade = GRADE.C;
                missionGrade = 3;
            }
        }

         // StartCoroutine runs NextLevel up to its first yield at once, so isEndAniPlay is already
         // true when MissionClear returns.
         StartCoroutine(NextLevel());
         
    }
    IEnumerator NextLevel()
    {
        isEndAniPlay = true;
        yield return null;
    }
    
    /// <summary>
    /// After 1.85 s, parents a flare under Sprite(GameClear) at that object's position.
    /// </summary>
    IEnumerator FlareParticle()
    {
        yield return new WaitForSeconds(1.85f);
        GameObject particle = Instantiate(_flareParticle) as GameObject;
        GameObject parent = GameObject.Find("Sprite(GameClear)");
        particle.transform.parent = parent.transform;
        particle.transform.position = parent.transform.position;
        yield return null;
    }

    /// <summary>
    /// Waits 1.85 s, which is past the panel slide and the first star at 1.6 s. It then spawns the
    /// star effect under Sprite(GameClear) and destroys it 2 s later. GameObject.Find only finds
    /// active objects, so that sprite must be active by then.
    /// </summary>
    IEnumerator StarParticle()
    {
        yield return new WaitForSeconds(1.85f);
        GameObject particle = Instantiate(_startParticle) as GameObject;
        GameObject parent = GameObject.Find("Sprite(GameClear)");
        particle.transform.parent = parent.transform;
        particle.transform.position = parent.transform.position;
        yield return new WaitForSeconds(2f);
        Destroy(particle);
        yield return null;
    }
}
