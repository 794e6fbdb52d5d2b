/*
 * Drives a regular squid enemy with no patrol. On every running frame it turns toward the SKY3
 * object and walks straight at it. Within 1.9 units it strikes with a randomly chosen attack clip
 * on a frame-counted cooldown. Hits from objects tagged playerBullet subtract
 * PlayerBulletScript.bulletDamage. At zero HP it dies, tells the Mission object and rolls a
 * four-way drop table; unlike the bosses it does not change bossKill.
 */
using UnityEngine;

public class MakeSquidEnemy : MonoBehaviour {
	public float moveSpeed = 1.6f;
	public float rotationSpeed = 3f;
	/// <summary>
	/// Neither field has a default here, so both take their values from the Inspector or stay 0.
	/// </summary>
	public int enemyHp;
	public int enemyDamage;
	private Mission mission;
	public GameObject target;
	public float currentDelay;
	public float maxDelay = 80f;
	public bool isLive = true;
	public GameObject[] _dropItem;
	private NavMeshAgent enemyNav;
	private CapsuleCollider enemyCollider;
	public Animation squidAnimation;
	public AudioSource mobAudioSource;
	public AudioClip _attackSound;
	public AudioClip _hurtSound;
	public AudioClip _dieSound;

	// Use this for initialization
	void Start () {
		mission = GameObject.Find("__Mission").GetComponent<Mission>();
		target = GameObject.Find("SKY3");
		mobAudioSource = GetComponent<AudioSource>();
		// Uses the first Animation found on this object or its children, so the model may be a
		// child object.
		squidAnimation = GetComponentInChildren<Animation>();
		enemyNav = GetComponent<NavMeshAgent>();
		enemyCollider = GetComponent<CapsuleCollider>();
		
		squidAnimation["idle"].layer = 1;
		squidAnimation["walk"].layer = 2;
		squidAnimation["walk"].speed = 1f;
		squidAnimation["attack"].layer = 3;
		// attack2 has its own layer, so either strike clip can play over walk and idle.
		squidAnimation["attack2"].layer = 4;
		squidAnimation["dead"].layer = 5;	
		squidAnimation["dead"].speed = 0.5f;
	}
	// Update is called once per frame
	void Update () {
		
		if(isLive && Time.timeScale == 1) 
		{		
			TargetAttack();
		}
		
		else if(!isLive) 
		{
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
		}
	}
///////////////////////////////	
		public void TargetAttack() {
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 5f);
		float distance = Vector3.Distance(target.transform.position, transform.position);
		// Inside 1.9 units it stands and counts down; outside, it walks. With maxDelay 80 that is
		// one strike per 80 in-range frames.
		if(distance < 1.9) {
			currentDelay -= 1;
			if(currentDelay <= 0f) {
				// Range(0, 2) yields 0 or 1, an even choice between attack and attack2.
				int random = Random.Range(0, 2);
				if(random == 0){
					squidAnimation.CrossFade("attack");
				}
				else {
					squidAnimation.CrossFade("attack2");
				}
				currentDelay = maxDelay;
				// Looks SKY3 up by name on each strike, separately from the target cached in
				// Start.
				SkyState sky = GameObject.Find("SKY3").GetComponent<SkyState>();
				if(squidAnimation.IsPlaying("attack") || squidAnimation.IsPlaying("attack2")) {
					sky.DamageCalulate(enemyDamage);
					if(MenuMgr.isEffectSound==true) {
					audio.PlayOneShot(_attackSound);
					}
				}	
				
			}
		}
		else {
			squidAnimation.CrossFade("walk");
			// Closes in at a fixed 2 units per second, whatever moveSpeed holds.
			transform.position += (target.transform.position - transform.position).normalized * 2 * Time.deltaTime;
		}
	}
///////////////////////////////	OnCollisionEnter
	void OnCollisionEnter(Collision collision) {
		if(collision.transform.tag == "playerBullet" && isLive) {
			iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));
			if(MenuMgr.isEffectSound==true) {
			audio.PlayOneShot(_hurtSound);
			}
			enemyHp -= PlayerBulletScript.bulletDamage;
			if(enemyHp <= 0) {
				isLive = false;
				DeadEnemy();
				GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy++;
				GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");
				// A roll of 81 to 99 (19 values) drops _dropItem[0]. A roll of 61 to 80 (20
				// values) drops _dropItem[1], and 41 to 60 (20 values) drops _dropItem[2]. A roll
				// of 0 to 9 (10 values) drops _dropItem[3] at height 0.9. Rolls of 10 to 40 (31
				// values) drop nothing.
				int randomItem = Random.Range(0, 100);
				if(randomItem > 80) {
					GameObject item = Instantiate(_dropItem[0]) as GameObject;
					item.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
				else if(randomItem > 60) {	
					GameObject item = Instantiate(_dropItem[1]) as GameObject;
					item.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
				else if(randomItem > 40) {	
					GameObject item = Instantiate(_dropItem[2]) as GameObject;
					item.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
				else if(randomItem < 10) {
					GameObject item = Instantiate(_dropItem[3]) as GameObject;
					item.transform.position = new Vector3(transform.position.x, 0.9f, transform.position.z);
				}
			}		
		}
	}
///////////////////////////////	Dead
	public void DeadEnemy() {
		if(MenuMgr.isEffectSound==true) {
		audio.PlayOneShot(_dieSound);
		}
		squidAnimation.Stop("walk");
		squidAnimation.Stop("attack");
		squidAnimation.Stop("attack2");
		squidAnimation.Stop("idle");
		squidAnimation.CrossFade("dead");
		// The 3-second delay lets the half-speed dead animation play before removal.
		Destroy(gameObject, 3f);
	}
}
