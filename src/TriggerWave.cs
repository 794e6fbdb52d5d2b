using UnityEngine;
using System.Collections;

/// <summary>
/// Entering this trigger starts the boss room: the portal is removed, boss music starts, waves
/// spawn every 7 s and the dead line later starts advancing.
/// </summary>
public class TriggerWave : MonoBehaviour {
	
	public GameObject _bossPortal;
	public GameObject _deadLine;
	
	public GameObject _messagePopup;
	public GameObject _enemyGroup;
	
	public bool isDeadLineMove = false;
	
	float deadLinemoveSpeed = 1f;
	private Mission mission;
	public int triggerEnter;
	
	public GameObject sky;
	public GameObject skyCtrl;
	
	private NavMeshAgent skyNav;
	
	public GameObject _fireMove_l;
	public GameObject _fireMove_r;
	
	// TriggerIn시 bgm을 보스룸 사운드로 바꾼다.
	private AudioSource bgAudioSource;
	public AudioClip _bossRoomSound;
	
	// Use this for initialization
	void Start () {
		
		_bossPortal = GameObject.Find("PortalBossRoom");
		mission = GameObject.Find("__Mission").GetComponent<Mission>();
		bgAudioSource = GameObject.Find("SkyCamera").GetComponent<AudioSource>();
		sky = GameObject.Find("SKY3");
		skyCtrl = GameObject.Find("Ctrl_Main");
		
		skyNav = GameObject.Find("SKY3").GetComponent<NavMeshAgent>();
	}
	
	// Update is called once per frame
	void Update () {
		// In stage 1 the dead line never moves, even after the sequence sets it moving.
		if(LevelSelectMgr.selectStage != 1){
			DeadLineMove();
		}
	}
		
	void OnTriggerEnter (Collider col) 
	{
		if (col.transform.tag == "Player")  
		{
			Destroy(_bossPortal);
			// Mission time stays stopped during the intro and resumes only when the line starts
			// moving, 14 s later; an entry after that leaves it running.
			mission.isTimeStop = !isDeadLineMove;

			skyNav.enabled = true;
			
			if(MenuMgr.isBgSound){
				bgAudioSource.clip = _bossRoomSound;
				bgAudioSource.Play();
			}
			// Entering again replays the music, but the counter keeps the sequence from starting
			// twice.
			triggerEnter++;
			if(triggerEnter == 1){
				StartCoroutine(CloseAndStart());
			}
		}
	}
	
		
	IEnumerator CloseAndStart()
	{
		StartCoroutine("WaveMonsters");
		TweenPosition.Begin(_messagePopup, 0.5f, new Vector3(0f, 0f, 0f));
		yield return new WaitForSeconds(8f);
		TweenPosition.Begin(_messagePopup, 0.5f, new Vector3(0f, 800f, 0f));
		yield return new WaitForSeconds (3f);
		// Fire walls open 5 units to each side over 3 s before the line moves.
		iTween.MoveBy(_fireMove_l, iTween.Hash("x", -5f, "time",3f));
		iTween.MoveBy(_fireMove_r, iTween.Hash("x", 5f, "time",3f));
		
		yield return new WaitForSeconds(3f);
		mission.isTimeStop = false;
		
		isDeadLineMove = true;
	}
	
	void DeadLineMove()
	{
	
		if(isDeadLineMove)	// 데드라인 이동
		{
			deadLinemoveSpeed = 1f;
			// Moves along the line's local z at 1 unit per second.
			_deadLine.transform.Translate(new Vector3(0,0,deadLinemoveSpeed*Time.deltaTime));
		}
		else				// 데드라인 정지
		{
			deadLinemoveSpeed = 0f;
			_deadLine.transform.Translate(new Vector3(0,0,deadLinemoveSpeed*Time.deltaTime));
		}
		

	}
	
	
	IEnumerator WaveMonsters()
	{
		// The clear flag is checked only when a wave is due, so one more group may spawn after
		// clearing before spawning stops.
		if(mission.isMissionClear)
		{
			StopCoroutine("WaveMonsters");
		}
		else
		{
			GameObject enemyGroup = Instantiate(_enemyGroup) as GameObject;
			GameObject parent = GameObject.Find("BossEnemys");
			
			enemyGroup.transform.parent = parent.transform;
			enemyGroup.transform.position = parent.transform.position;
			
			yield return new WaitForSeconds(7f);
			// Each wave starts a new coroutine rather than looping, so waves continue every 7 s
			// until the mission is cleared.
			StartCoroutine(WaveMonsters());
		}
	}

}
