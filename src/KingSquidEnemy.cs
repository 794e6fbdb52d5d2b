/*
 * Runs a melee boss with the same patrol-then-chase pattern. It walks between two waypoints,
 * switches to Attack once the SKY3 object is within 10 units, and within 1.2 units deals
 * enemyDamage through SkyState.DamageCalulate on a frame-counted cooldown. Hits from objects
 * tagged playerBullet reduce enemyHp, switch on bossTimeMobs and force pursuit. When enemyHp
 * reaches zero, DeadEnemy runs, the Mission object is told of the kill and an item may drop.
 */
using UnityEngine;

public class KingSquidEnemy : MonoBehaviour {
	
	public float moveSpeed = 1.5f;
	public float rotationSpeed = 2f;
	public int enemyHp = 500;
	public int enemyDamage = 40;
	private bool isSearch = true;
	private Mission mission;
	public GameObject bossTimeMobs;
	public GameObject wayPoint0;
	public GameObject wayPoint1;
	private bool isWayPoint;
	public GameObject target;
	public float currentDelay;
	public float maxDelay = 150f;
	private float enemySpawnTime = 3f;
	private float deltaSpawnTime;
	public bool isLive = true;
	public bool isDamaged;
	public GameObject[] _dropItem;
	private NavMeshAgent enemyNav;
	private CapsuleCollider enemyCollider;
	private Animation kingSquidAni;
	public AudioSource mobAudioSource;
	public AudioClip _attackSound;
	public AudioClip _hurtSound;
	public AudioClip _dieSound;
	/////////////////////////////	Start
	void Start () {
		// The animations come from the scene object named KingSquid, not from this object's own
		// components.
		kingSquidAni = GameObject.Find("KingSquid").GetComponent<Animation>();
		mission = GameObject.Find("__Mission").GetComponent<Mission>();
		target = GameObject.Find("SKY3");
		mobAudioSource = GetComponent<AudioSource>();
		enemyNav = GetComponent<NavMeshAgent>();
		enemyCollider = GetComponent<CapsuleCollider>();
		kingSquidAni["idle"].layer = 1;
		kingSquidAni["walk"].layer = 2;
		kingSquidAni["walk"].speed = 1f;
		kingSquidAni["attack"].layer = 3;
		kingSquidAni["dead"].layer = 4;		
		kingSquidAni["dead"].speed = 0.5f;

	}
/////////////////////////////	Update
	void Update() {
		// Any time scale other than exactly 1 stops patrol and attack, and after death the
		// NavMeshAgent and collider are switched off every frame until removal.
		if(isLive && Time.timeScale == 1) 
		{		
			if(isSearch){
				WayPointMove();	
				Search();
			}
			else {
				Attack();
			}
		}
		
		else if(!isLive) 
		{
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
		}
	}
///////////////////////////	WayPointMove
	void WayPointMove(){
		// isWayPoint switches when the boss is within 0.5 units of the current waypoint, so it
		// loops between wayPoint0 and wayPoint1.
		if(!isWayPoint){
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(wayPoint0.transform.position - transform.position), Time.smoothDeltaTime * rotationSpeed);
			transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);
			if(Vector3.Distance(transform.position, wayPoint0.transform.position) <= 0.5f)
				isWayPoint = true;
		}
		else {
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(wayPoint1.transform.position - transform.position), Time.smoothDeltaTime * rotationSpeed);
			transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);
			if(Vector3.Distance(transform.position, wayPoint1.transform.position) <= 0.5f)
				isWayPoint = false;
		}
	}
///////////////////////////	Search
	void Search() {
		kingSquidAni.CrossFade("walk");
		float distance = Vector3.Distance(target.transform.position, transform.position);
		// A hit sets isDamaged, and nothing here clears it, so after any hit this test never
		// switches modes again; the hit handler sets isSearch false itself.
		if(!isDamaged && distance <= 10){
			isSearch = false;
		}
	}

///////////////////////////	Attack
	void Attack() {
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 5f);
		float distance = Vector3.Distance(target.transform.position, transform.position);
		// Exit (over 10) and entry (10 or less) share one boundary, so a target hovering near 10
		// units can flip the mode from frame to frame.
		if(distance > 10 && !isDamaged) {
			isSearch = true;
		}
		else if(distance < 1.2) 
		{
			// The cooldown is counted in frames. With currentDelay at its field default of 0 and
			// maxDelay 150, the first strike lands on the first frame within range and the next
			// one 150 in-range frames later.
			currentDelay -= 1;
			if(currentDelay <= 0f) {
				kingSquidAni.CrossFade("attack");
				currentDelay = maxDelay;
				SkyState sky = GameObject.Find("SKY3").GetComponent<SkyState>();
				// The check runs in the same frame as the CrossFade, so damage lands when the
				// strike starts, not at a point in the animation.
				if(kingSquidAni.IsPlaying("attack") || kingSquidAni.IsPlaying("attack2")) {
					sky.DamageCalulate(enemyDamage);
					if(MenuMgr.isEffectSound==true) {
					audio.PlayOneShot(_attackSound);
					}
				}	
			}
		}
		else 
		{
			kingSquidAni.CrossFade("walk");
			kingSquidAni["walk"].speed = 1f;
			// Closes in at a fixed 2 units per second, while moveSpeed applies only to patrol.
			transform.position += (target.transform.position - transform.position).normalized * 2 * Time.deltaTime;
		}
	}
///////////////////////////////	OnCollision_Enter
	void OnCollisionEnter(Collision collision) {
		if(collision.transform.tag == "playerBullet" && isLive) 
		{			
			bossTimeMobs.SetActive(true);
			iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));
			isDamaged = true;
			if(isDamaged) {
				if(MenuMgr.isEffectSound==true) {
				audio.PlayOneShot(_hurtSound);
				}
				isSearch = false;
				// Each hit also nudges the boss toward the target at the same fixed rate and turns
				// it, so getting shot pulls it into the chase.
				transform.position += (target.transform.position - transform.position).normalized * 2 * Time.deltaTime;
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 5f);
			}
			enemyHp -= PlayerBulletScript.bulletDamage;
			if(enemyHp <= 0) {
				isLive = false;
				DeadEnemy();
				GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy++;
				GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");
				// Same split as the gun boss: 10 to 99 drops _dropItem[0] at height 0.5, and 0 to
				// 9 drops _dropItem[1] at 0.9.
				int randomItem = Random.Range(0, 100);
				if(randomItem >= 10) {
					GameObject item = Instantiate(_dropItem[0]) as GameObject;
					item.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
				else if(randomItem < 10) {
					GameObject item = Instantiate(_dropItem[1]) as GameObject;
					item.transform.position = new Vector3(transform.position.x, 0.9f, transform.position.z);
				}
			}			
		}
	}
/////////////////////////////	DeadEnemy
	void DeadEnemy() {
		if(MenuMgr.isEffectSound==true) {
		audio.PlayOneShot(_dieSound);
		}
		// bossKill is counted here and currentEnemy in the collision handler, so one kill raises
		// both.
		mission.bossKill++;
		bossTimeMobs.SetActive(false);
		kingSquidAni.Stop("walk");
		kingSquidAni.Stop("attack");
		kingSquidAni.Stop("idle");
		kingSquidAni.CrossFade("dead");
		// The 3-second delay lets the half-speed dead animation play first.
		Destroy(gameObject, 3f);
	}
}
