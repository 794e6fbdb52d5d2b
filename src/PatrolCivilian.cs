/*
 * Moves a civilian back and forth between two waypoints for as long as it lives, since nothing
 * here clears isSearch. Hits from objects tagged playerBullet flash it, play a hurt sound and
 * subtract PlayerBulletScript.bulletDamage. When HP reaches zero, DeadEnemy takes 500 skyHP from
 * the SKY3 object and sends it bloodTween, then plays the death and removes the civilian after 3
 * seconds. No kill is reported to a Mission object.
 */
using UnityEngine;

public class PatrolCivilian : MonoBehaviour {

	public float moveSpeed = 3f;
	public float rotationSpeed = 3f;
	public int enemyHp = 40;
	private bool isSearch = true;
	public GameObject wayPoint0;
	public GameObject wayPoint1;
	public int enemyDamage;
	public bool isLive = true;
	private bool isWayPoint;
	public bool isDamaged;
	private NavMeshAgent enemyNav;
	private CapsuleCollider enemyCollider;
	private Animation civilianAni;
	private SkyState sky;
	public AudioSource mobAudioSource;
	public AudioClip _attackSound;
	public AudioClip _hurtSound;
	public AudioClip _dieSound;
	/////////////////////////////	Start
	void Start () {
		mobAudioSource = GetComponent<AudioSource>();
		// The animations come from the scene object named NPC1, not from this object.
		civilianAni = GameObject.Find("NPC1").GetComponent<Animation>();
		enemyNav = GetComponent<NavMeshAgent>();
		enemyCollider = GetComponent<CapsuleCollider>();
		// Cached here because DeadEnemy changes its skyHP when the civilian dies.
		sky = GameObject.Find("SKY3").GetComponent<SkyState>();
		
		civilianAni["walk"].layer = 1;
		civilianAni["walk"].speed = 2f;
		civilianAni["dead"].layer = 2;	
		civilianAni["dead"].speed = 0.5f;
	}
	
	// Update is called once per frame
	void Update () {
		// Any time scale other than exactly 1 stops the patrol, and after death the NavMeshAgent
		// and collider are switched off every frame until removal.
		if(isLive && Time.timeScale == 1) {		
			if(isSearch){
				WayPointMove();	
			}
		}

		else if(!isLive) {
			
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
		}

	}

	void WayPointMove(){
		// isWayPoint switches when the civilian is within 0.5 units of the current waypoint,
		// turning the walk into a loop between the two.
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

/////////////////////////////	OnCollisionEnter

	void OnCollisionEnter(Collision col) {
		if(col.transform.tag == "playerBullet" && isLive) {
			iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));
			isDamaged = true;
			if(isDamaged) {
				if(MenuMgr.isEffectSound==true) {
				audio.PlayOneShot(_hurtSound);
				}
			}
			// For example, with the default 40 HP and a bulletDamage of 15, hits leave 25, then
			// 10, then -5, and the civilian dies on the third.
			enemyHp -= PlayerBulletScript.bulletDamage;
			if(enemyHp <= 0) {
				isLive = false;
				DeadEnemy();
			}
		}
	}

/////////////////////////////	DeadEnemy

	void DeadEnemy() {
		sky.skyHP -= 500;
		// SendMessage calls the method named bloodTween on SKY3's components; by default it logs
		// an error if no component has it.
		sky.SendMessage("bloodTween");
		if(MenuMgr.isEffectSound==true) {
		audio.PlayOneShot(_dieSound);
		}
		civilianAni.Stop("walk");
		civilianAni.CrossFade("dead");
		Destroy(gameObject, 3f);
	}
}
