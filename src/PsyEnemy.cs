/*
 * Each unpaused frame runs one of two states: while isSearch is set it paces between the way
 * points and checks the target's distance, otherwise it chases and strikes. Start finds the
 * mission, the target, the boss model's animation and the sphere zone by scene name, so those
 * objects must exist when it starts. Bullet collisions lower hp. The hit that reaches zero calls
 * DeadEnemy, which updates the mission and shuts off the zone and extra mobs before the object is
 * destroyed three seconds later.
 */
using UnityEngine;

/// <summary>
/// Boss enemy that patrols its two way points, closes in on the player within 10 units and strikes
/// within 1.2 units; it is hurt by player bullets, and killing it counts one boss kill, turns off
/// the sphere damage zone and the boss-time mobs, and drops an item.
/// </summary>
public class PsyEnemy : MonoBehaviour {

	Mission mission;
	GameObject psySphereDmg;
	
	public GameObject bossTimeMobs;
	
	public GameObject wayPoint0;
	public GameObject wayPoint1;
	
	public float moveSpeed = 0.5f;
	public float rotationSpeed = 2f;
	
	public int enemyHp = 40;
	public int enemyDamage;
	
	/// <summary>
	/// False while heading to wayPoint0 and true while heading to wayPoint1; WayPointMove flips it
	/// on arrival.
	/// </summary>
	private bool isWayPoint = false;
	private bool isSearch = true;
	
	public GameObject target;
	
	public float currentDelay;
	public float maxDelay = 70f;
	
	private float deltaSpawnTime;
	private float enemySpawnTime = 3f;
	
	/// <summary>
	/// Set by the first bullet hit and never cleared here, so after that Attack no longer falls
	/// back to searching when the target moves past 10 units.
	/// </summary>
	public bool isDamaged = false;
	
	public GameObject[] _dropItem;
	
	public bool isLive = true;	// 죽었는가 살았는가.
	
	private NavMeshAgent enemyNav;
	private CapsuleCollider enemyCollider;
	private Animation psyAnimation;
	
	public AudioSource mobAudioSource;
	public AudioClip _attackSound;
	public AudioClip _hurtSound;
	public AudioClip _dieSound;
	
	void Start () {
		mission = GameObject.Find("__Mission").GetComponent<Mission>();
		target = GameObject.Find("SKY3");
		mobAudioSource = GetComponent<AudioSource>();
		psyAnimation = GameObject.Find("psy3").GetComponent<Animation>();
		psySphereDmg = GameObject.Find("PsySphere");
		enemyNav = GetComponent<NavMeshAgent>();
		enemyCollider = GetComponent<CapsuleCollider>();
		
		psyAnimation["dance"].layer = 2;
		psyAnimation["dance"].speed = 1f;
		
		psyAnimation["dead"].layer = 5;
		psyAnimation["dead"].speed = 0.5f;
	}
	
	/// <summary>
	/// Any time scale other than 1 freezes a living boss in place. A dead one has its agent and
	/// collider switched off every frame until it is destroyed.
	/// </summary>
	void Update () 
	{
		if(isLive && Time.timeScale == 1f)
		{
			if(isSearch)
			{
				WayPointMove();
				Search();
			}
			else
			{
				Attack();
			}
		}
		else if(isLive == false)	// 죽으면 //
		{
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
		}
	}
	
	/// <summary>
	/// Turns gradually toward the current way point while moving along its own forward axis, so it
	/// travels in an arc. Arriving within 0.5 units switches the goal to the other point.
	/// </summary>
	private void WayPointMove()
	{
		if(!isWayPoint)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(wayPoint0.transform.position - transform.position), Time.smoothDeltaTime * rotationSpeed);
			transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);
			
			if(Vector3.Distance(transform.position, wayPoint0.transform.position) <= 0.5f)
			isWayPoint = true;
		}
		else
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(wayPoint1.transform.position - transform.position), Time.smoothDeltaTime * rotationSpeed);
			transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);
			if(Vector3.Distance(transform.position, wayPoint1.transform.position) <= 0.5f)
			isWayPoint = false;
		}
	}
	
	private void Search()
	{
			psyAnimation.CrossFade("dance1");
		
		float distance = Vector3.Distance(target.transform.position, transform.position);

			if(isDamaged == false && distance <= 10f){
			isSearch = false;
		}
		
		
	}
	
	/// <summary>
	/// Turns toward the target faster than when patrolling (factor 5), then picks by distance. Over
	/// 10 units with no hit taken returns to searching, under 1.2 counts down to a strike, and
	/// anything between walks straight at the target at 2 units per second.
	/// </summary>
	private void Attack()
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 5f);	// 추적상태
		float dis = Vector3.Distance(target.transform.position, transform.position);
		if(dis > 10f && isDamaged == false)
		{
			isSearch = true;
		}
		else if(dis < 1.2)
		{
			// Drops by one per frame, not per second, so with maxDelay 70 a strike comes every 70
			// frames while in reach; a starting value of 0 strikes on the first frame.
			currentDelay --;
			if(currentDelay <= 0)
			{
				psyAnimation.CrossFade("dance1");
				currentDelay = maxDelay;
					
					SkyState sky  = GameObject.Find("SKY3").GetComponent<SkyState>();
					
					// Damage is dealt only if one of the dance clips is playing right after the
					// cross-fade.
					if(psyAnimation.IsPlaying("dance1") || psyAnimation.IsPlaying("dance2") || psyAnimation.IsPlaying("dance3")){
					sky.DamageCalulate(enemyDamage);	// 피해입히기
					
						if(MenuMgr.isEffectSound){
							this.audio.PlayOneShot(_attackSound);
						}	
					}
					
			}
		}
		else
		{	
			{
				psyAnimation.CrossFade("walk");
				psyAnimation["walk"].speed = 2f;
				transform.position += (target.transform.position - transform.position).normalized*2f*Time.deltaTime;
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Every bullet hit on a living boss turns the boss-time mobs on and flashes the model red.
		if(collision.transform.tag == "playerBullet" && isLive)
		{
			bossTimeMobs.SetActive(true);
			iTween.ColorTo(gameObject, iTween.Hash("r", 20,"time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20,"time", 0.02,"delay",0.02));
			
			isDamaged = true;
			if(isDamaged == true){
				if(MenuMgr.isEffectSound){
					this.audio.PlayOneShot(_hurtSound);
				}	
			}
			enemyHp -= PlayerBulletScript.bulletDamage;
			if(enemyHp <= 0)
			{
				isLive = false;
				DeadEnemy();
				GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy++;
				GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");
				// rand is 0 to 99. Values 10 to 99 (90 in 100) drop item 0 at height 0.5, and
				// values 0 to 9 drop item 1 at height 0.9, so _dropItem needs at least two
				// entries.
				int rand = Random.Range(0,100);
				if(rand >= 10)
				{
					GameObject dropItem = Instantiate(_dropItem[0]) as GameObject;
					dropItem.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);	
				}
				else if(rand < 10)
				{
					GameObject dropItem = Instantiate(_dropItem[1]) as GameObject;
					dropItem.transform.position = new Vector3(transform.position.x, 0.9f, transform.position.z);	
				}
			}
		}
	}
	
	/// <summary>
	/// Runs once, from the killing hit, since isLive is cleared first and collisions check it. The
	/// bossKill raised here is what SquidBossMobs watches to end its mobs.
	/// </summary>
	void DeadEnemy()
	{
		if(MenuMgr.isEffectSound){
			this.audio.PlayOneShot(_dieSound);
		}
		mission.bossKill += 1;
		
		psySphereDmg.SetActive(false);
		bossTimeMobs.SetActive(false);		
		
		psyAnimation.Stop("dance");
		psyAnimation.CrossFade("dead");
		Destroy(this.gameObject, 3f);
	}
	
}
