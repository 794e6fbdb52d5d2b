/*
 * Drives a boss that walks back and forth between two waypoints, chases the SKY3 object once it is
 * within 10 units, and fires rigidbody bullets from a launcher point when close enough. Update
 * chooses patrol (WayPointMove then Search) or pursuit (Attack) from isSearch, and Search, Attack
 * and the collision handler each change that flag. Hits from objects tagged explosion or
 * playerBullet lower enemyHp. When enemyHp reaches zero or below, isLive goes false and DeadEnemy
 * plays the death and schedules removal. The Mission object is then told of the kill and an item
 * is dropped.
 */
using UnityEngine;
using System.Collections;

public class KingGunEnemy : MonoBehaviour {
		
		public float moveSpeed = 2.2f;
		public float rotationSpeed = 2f;
		public int enemyHp = 500;
		private bool isSearch = true;
		private Mission mission;
		public GameObject bossTimeMobs;
		public GameObject wayPoint0;
		public GameObject wayPoint1;
		private int explosionCount = 0;
		private bool isWayPoint;
		private bool isBossSounds;
		public GameObject target;
		public float currentDelay;
		/// <summary>
		/// Counted in Attack calls, not seconds: each in-range frame subtracts 1, so 150 means a
		/// shot every 150 in-range frames.
		/// </summary>
		public float maxDelay = 150f;
		private float enemySpawnTime = 3f;
		private float deltaSpawnTime;
		public bool isLive = true;
		public bool isDamaged;
		public GameObject[] _dropItem;
		public Transform launcherPoint;
		public Rigidbody enemyBullet;
		public float bulletSpeed = 30f;	
		public float attackDistance = 8f;
		private NavMeshAgent enemyNav;
		private CapsuleCollider enemyCollider;
		public AudioSource mobAudioSource;
		public AudioClip _attackSound;
		public AudioClip _hurtSound;
		public AudioClip _dieSound;
		public AudioClip[] _shouting;
		private int shoutingCount = 0;
		// Use this for initialization
		void Start () {
		
		// Starting at 1 fires the first shot on the first in-range Attack frame, because 1 - 1
		// already reaches 0.
		currentDelay = 1f;
		mission = GameObject.Find("__Mission").GetComponent<Mission>();
		target = GameObject.Find("SKY3");
		mobAudioSource = GetComponent<AudioSource>();
		enemyNav = GetComponent<NavMeshAgent>();
		enemyCollider = GetComponent<CapsuleCollider>();
		
		// The legacy Animation component gives higher layers precedence, so dead on layer 4
		// overrides attack, walk and idle.
		animation["idle"].layer = 1;
		animation["walk"].layer = 2;
		animation["walk"].speed = 0.5f;
		animation["attack"].layer = 3;
		animation["dead"].layer = 4;		
		animation["dead"].speed = 0.5f;
		}
	
		// Update is called once per frame
		void Update () {
		// Any time scale other than exactly 1, such as 0, freezes movement and attacking.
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
			// This runs again every frame until the delayed Destroy takes effect, so the body
			// neither steers nor collides.
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
		}

	}
///////////////////////////	WayPointMove
	void WayPointMove(){
		// isWayPoint picks the leg: false heads for wayPoint0, and arriving within 0.5 units
		// switches to wayPoint1 and back again, giving an endless back-and-forth.
		if(!isWayPoint){
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(wayPoint0.transform.position - transform.position), Time.smoothDeltaTime * rotationSpeed);
			// Moves along its own forward axis, so the path curves while the Slerp is still
			// turning toward the waypoint.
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
		animation.CrossFade("walk");
		float distance = Vector3.Distance(target.transform.position, transform.position);
		if(!isDamaged && distance <= 10){
			isSearch = false;
		}
	}
	
	
///////////////////////////	Attack
	void Attack() {
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 8f);
		float distance = Vector3.Distance(target.transform.position, transform.position);
		// The 15-unit exit is wider than the 10-unit entry in Search, so a target at 10 to 15
		// units does not flip the mode every frame. Nothing in this class clears isDamaged, so
		// after any hit the pursuit never ends.
		if(distance > 15 && !isDamaged) {
			isSearch = true;
		}
		else if(distance < attackDistance)	{
			currentDelay -= 1;
			if(currentDelay <= 0f) {
				StartCoroutine(Shooting());
				currentDelay = maxDelay;
					}		
				}
				else {
					animation.CrossFade("walk");
					animation["walk"].speed = 1f;
					// Steps straight at the target at moveSpeed units per second without going
					// through the NavMeshAgent.
					transform.position += (target.transform.position - transform.position).normalized * moveSpeed * Time.deltaTime;
				}
				// Runs on every Attack frame, whichever branch was taken.
				BossVoice();
			}
///////////////////////////////	Shooting
	IEnumerator Shooting()
	{
		animation.Stop("walk");
		animation.CrossFade("attack");
		// The half-second wait lets the attack animation start, and the isLive check keeps a boss
		// killed during the wait from firing.
		yield return new WaitForSeconds (0.5f);
		if(isLive) Fire ();

	}
///////////////////////////////	Fire
	void Fire() {
		if(MenuMgr.isEffectSound==true) {
		audio.PlayOneShot(_attackSound);
		}
		Rigidbody bulletClone = (Rigidbody) Instantiate(enemyBullet);
		bulletClone.transform.position = launcherPoint.transform.position;
		// TransformDirection turns the local (0, 0, bulletSpeed) into world space, so the bullet
		// leaves along the launcher's forward axis at bulletSpeed.
		bulletClone.velocity = launcherPoint.transform.TransformDirection(new Vector3(0, 0, bulletSpeed));	
	}
	
///////////////////////////////	BossVoice
	void BossVoice() {
		if(!isLive){
			return;
		}
		
		// Counts Attack frames. A shout plays when the count is 1, and the reset at 500 makes the
		// next call 1 again, so there is one shout per 500 frames.
		shoutingCount ++;		
		if(shoutingCount == 1){
			// Range(1, 5) yields 1 to 4. The loop plays _shouting[randomNum - 1], and plays
			// nothing if the array is shorter than that.
			int randomNum = Random.Range(1, 5);
			if(MenuMgr.isEffectSound==true){
			for(int i = 0 ; i<_shouting.Length ; i++){
					if(randomNum == i+1){
					audio.PlayOneShot(_shouting[i]);
					}
				}
			}
		}
		if(shoutingCount >= 500){
			shoutingCount = 0;
		}
	}
///////////////////////////////	OnCollision_Enter
	void OnCollisionEnter(Collision col) {
		if(col.transform.tag == "explosion" && isLive) {
			// Raised to 1 and reset to 0 at the end of the branch, so every explosion contact is
			// handled.
			explosionCount ++;
			if(explosionCount == 1) {
				iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.08));
				iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.08, "delay", 0.02));
				isDamaged = true;
				if(isDamaged) {
					if(MenuMgr.isEffectSound==true) {
					audio.PlayOneShot(_hurtSound);
					}
					isSearch = false;
					transform.position += (target.transform.position - transform.position).normalized * moveSpeed * Time.deltaTime;
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 5f);
				}
				// With the default 500 HP, one explosion gives 500 - 2000 = -1500 and kills
				// outright.
				enemyHp -= 2000;
				if(enemyHp <= 0) {
					isLive = false;
					DeadEnemy();
					GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy++;
					GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");
					// Range(0, 100) yields 0 to 99. Values 10 to 99 (90%) drop _dropItem[0] at
					// height 0.5, and 0 to 9 (10%) drop _dropItem[1] at 0.9.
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
				explosionCount = 0;
			}
		}
		
		
		if(col.transform.tag == "playerBullet" && isLive) {
			// The first bullet hit switches on bossTimeMobs, and DeadEnemy switches it off again.
			bossTimeMobs.SetActive(true);
			iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));
			isDamaged = true;
			if(isDamaged) {
				if(MenuMgr.isEffectSound==true) {
				audio.PlayOneShot(_hurtSound);
				}
				isSearch = false;
				transform.position += (target.transform.position - transform.position).normalized * moveSpeed * Time.deltaTime;
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 5f);
			}
			// Damage per hit comes from the static PlayerBulletScript.bulletDamage, so every
			// bullet uses the same value.
			enemyHp -= PlayerBulletScript.bulletDamage;
			if(enemyHp <= 0) {
				isLive = false;
				DeadEnemy();
				GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy++;
				GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");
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
///////////////////////////////	DeadEnemy	
	void DeadEnemy() {
		// Only on stage 3 is the scene object TriggerCloseTheDoor deactivated.
		if(LevelSelectMgr.selectStage == 3) {
			GameObject.Find ("TriggerCloseTheDoor").SetActive(false);
		}
		if(MenuMgr.isEffectSound==true) {
		audio.PlayOneShot(_dieSound);
		}
		mission.bossKill++;
		bossTimeMobs.SetActive(false);
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		animation.CrossFade("dead");
		// The 3-second delay lets the slowed dead animation play before the object is removed.
		Destroy(gameObject, 3f);
	}
}
