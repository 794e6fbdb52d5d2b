/*
 * Drives a melee boss that patrols two waypoints, then chases the object named SKY3 and deals
 * enemyDamage through its SkyState when within 1.2 units. Update chooses patrol or Attack from
 * isSearch, and Attack also calls BossVoice, which shouts about once every 500 attack frames. A
 * player bullet hit switches on bossTimeMobs and takes bullet damage, while an explosion hit takes
 * 2000. On death the boss updates the mission counters, switches bossTimeMobs off, rolls a drop
 * and destroys itself after three seconds.
 */
using UnityEngine;

public class KingEnemy : MonoBehaviour {
	
	// =============================================
	// ========== Object Declaration ===============
	// =============================================
	private Mission mission;
	/// <summary>
	/// Extra enemies switched on by a player bullet hit and off again in DeadEnemy; both places use
	/// it directly, so it must be assigned.
	/// </summary>
	public GameObject bossTimeMobs;
	// ===============================================
	// ========== Variable Declaration ===============
	// ===============================================
	public GameObject wayPoint0;
	public GameObject wayPoint1;
	/// <summary>
	/// KingEnemyLeg lowers this when a leg is hit and restores it later; Attack and WayPointMove
	/// read it each frame, so the change applies at once.
	/// </summary>
	public float moveSpeed = 2.2f;
	public float rotationSpeed = 2.0f;
	/// <summary>
	/// Counts explosion collisions; it is reset to 0 at the end of each handled hit, so every
	/// explosion takes effect.
	/// </summary>
	private int explosionCount;
	private bool isWayPoint = false;
	private bool isBossSounds = false;
	
	public GameObject target;
	/// <summary>
	/// Frames until the next melee strike; Start does not set it, so the first strike waits from
	/// its serialized value.
	/// </summary>
	public float currentDelay;
	public int enemyHp = 500;
	/// <summary>
	/// Health removed from the target's SkyState for each landed strike.
	/// </summary>
	public int enemyDamage = 40;
	
	bool isSearch = true; //적을 찾는 변수값
	/// <summary>
	/// Example: 150 frames between strikes is 2.5 seconds at 60 frames per second.
	/// </summary>
	public float maxDelay = 150;
	
	private float enemySpawnTime = 3;
	private float deltaSpawnTime;
	
	public bool isLive = true;
	
	public bool isDamaged = false;
	
	public GameObject[] _dropItem;
	
	
	private NavMeshAgent enemyNav;
	private CapsuleCollider enemyCollider;
	
	public AudioSource	mobAudioSource;
	public AudioClip	_attackSound;
	public AudioClip	_hurtSound;
	public AudioClip	_dieSound;
	
	public AudioClip[]	_shouting;
	int shoutingCount;
	
	void Start()
	{
		mission = GameObject.Find("__Mission").GetComponent<Mission>();
		
		target = GameObject.Find("SKY3");
		
		mobAudioSource = GetComponent<AudioSource>();
		
		enemyNav = GetComponent<NavMeshAgent>();
		enemyCollider = GetComponent<CapsuleCollider>();
		
		animation["idle"].layer = 1;
		animation["walk"].layer = 2;
		animation["walk"].speed = 1.0f;
		animation["attack"].layer = 3;
		animation["dead"].layer = 4;
		animation["dead"].speed = 0.5f;
	}

	// Update is called once per frame
	void Update ()
	{
		// Any time scale other than 1, such as a pause, freezes the boss.
		if(isLive == true  && Time.timeScale == 1.0f)
		{
			if(isSearch)
			{
				WayPointMove();
				Search();
			}
			else
			{
				Attack ();
			}
		}
		else if(!isLive)
		{
			// Keeps the dying body from navigating or colliding until it is destroyed.
			enemyNav.enabled = false;
			enemyCollider.enabled = false;		
		}
	}
	
	void WayPointMove()
	{
		if(isWayPoint == false)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, 	
			Quaternion.LookRotation(wayPoint0.transform.position - transform.position),
			Time.smoothDeltaTime * rotationSpeed);
			transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);
			
			if(Vector3.Distance(transform.position, wayPoint0.transform.position)	<= 0.5f)
			{
				isWayPoint = true;
			}
		}
		else
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, 	
			Quaternion.LookRotation(wayPoint1.transform.position - transform.position),
			Time.smoothDeltaTime * rotationSpeed);
			transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);
			
			if(Vector3.Distance(transform.position, wayPoint1.transform.position)	<= 0.5f)
			{
				isWayPoint = false;
			}
		}
	}
	
	void Search()
	{
		animation.CrossFade("walk");
		
		float distance = Vector3.Distance(target.transform.position, transform.position);
		
		// Attack begins at 10 units and ends just beyond 10, so unlike GunEnemy there is no gap
		// between the two thresholds.
		if(!isDamaged && distance <= 10.0f)
		{
			isSearch = false;
		}
		
	}
	
	void Attack()
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, 	
		Quaternion.LookRotation(target.transform.position - transform.position),
		Time.smoothDeltaTime * 8.0f);
		
		float distance = Vector3.Distance(target.transform.position, transform.position);
		
		
		if (distance > 10.0f && !isDamaged == true)
		{
			isSearch = true;
		}
		else
		{	
			// Strikes only when almost touching; otherwise the else branch walks straight toward
			// the target.
			if(distance < 1.2)
			{					
				currentDelay --;
				if(currentDelay <= 0)
				{
					// Damage lands in the same frame only if the attack or attack2 clip reports
					// playing right after CrossFade starts it.
					animation.CrossFade("attack");
					currentDelay = maxDelay;
					SkyState skyState = GameObject.Find("SKY3").GetComponent<SkyState>();
					
					if (animation.IsPlaying("attack") || animation.IsPlaying("attack2"))
					{
						skyState.DamageCalulate(enemyDamage);

						if(MenuMgr.isEffectSound)
						{
							audio.PlayOneShot(_attackSound);
						}
					}
				}
			}
			else
			{ 			
				
				animation.CrossFade("walk");
				// Setting this on each chasing frame restores the normal walk speed, replacing the
				// 0.6 that KingEnemyLeg sets on a leg hit.
				animation["walk"].speed = 1.0f;
				transform.position += (target.transform.position - transform.position).normalized * moveSpeed * Time.deltaTime;
				
			}
		}
		// Runs after the attack step on every Attack frame, including a frame that has just
		// switched back to patrol.
		BossVoice();
	}
	
	/// <summary>
	/// Plays a shout on the first call and again each time shoutingCount wraps from 500 back to 0,
	/// so roughly once per 500 Attack frames.
	/// </summary>
	private void BossVoice()
	{
		
		if(!isLive)
		{
			return;
		}
		
		shoutingCount++;
		if(shoutingCount == 1)
		{
			// Range 1 to 4 picks clip randomNum - 1, which plays only if _shouting holds that many
			// clips.
			int randomNum = Random.Range(1, 5);
			
			if(MenuMgr.isEffectSound)
			{
				for(int i=0; i<_shouting.Length; i++)
				{
					if(randomNum == i + 1)
					{
						audio.PlayOneShot(_shouting[i]);
					}
				}
			}

		}
		if(shoutingCount >= 500)
		{
			shoutingCount = 0;
		}
	}
	
	void OnCollisionEnter(Collision col)
	{
		// An explosion hit uses its own damage of 2000, so with the default 500 health one
		// explosion kills: 500 - 2000 = -1500.
		if(col.transform.tag == "explosion" && isLive == true) 
		{
			explosionCount ++;

			if(explosionCount == 1)
			{
				iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.08));
				iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.08, "delay", 0.02));
				
				isDamaged = true;
				
				if(isDamaged == true)
				{
					if(MenuMgr.isEffectSound)
					{
						audio.PlayOneShot(_hurtSound);
					}
					isSearch = false;
					transform.position += (target.transform.position - transform.position).normalized * moveSpeed * Time.deltaTime;
					transform.rotation = Quaternion.Slerp(transform.rotation, 	
					Quaternion.LookRotation(target.transform.position - transform.position),
					Time.smoothDeltaTime * 5.0f);
				}
				
				enemyHp -= 2000;
				if(enemyHp <= 0)
				{
					isLive = false;
					DeadEnemy();
					GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy ++;
					GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");
					
					// Roll of 0 to 99: 10 and up (90%) drops item 0; below 10 (10%) drops item 1,
					// placed higher.
					int dropKind = Random.Range(0, 100); 	
					
					if(dropKind >= 10)
					{
						GameObject dropItem = Instantiate(_dropItem[0]) as GameObject;
						dropItem.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
					}
					else if(dropKind < 10)
					{
						GameObject dropItem = Instantiate(_dropItem[1]) as GameObject;
						dropItem.transform.position = new Vector3(transform.position.x, 0.9f, transform.position.z);
					}
				}
				explosionCount = 0;
			}
			
		}
		
		// Bullet hits also switch on bossTimeMobs, so the extra enemies appear from the first shot
		// onward.
		if(col.transform.tag == "playerBullet" && isLive == true)
		{
			bossTimeMobs.SetActive(true);
			
			iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));
			
			isDamaged = true;
			
			if(isDamaged == true)
			{
				if(MenuMgr.isEffectSound)
				{
					audio.PlayOneShot(_hurtSound);
				}
				isSearch = false;
				transform.position += (target.transform.position - transform.position).normalized * moveSpeed * Time.deltaTime;
				transform.rotation = Quaternion.Slerp(transform.rotation, 	
				Quaternion.LookRotation(target.transform.position - transform.position),
				Time.smoothDeltaTime * 5.0f);
			}
			
			// PlayerBulletScript.bulletDamage is one static value shared by all bullets, so at the
			// default 500 health the hits needed are 500 divided by it, rounded up.
			enemyHp -= PlayerBulletScript.bulletDamage;
			if(enemyHp <= 0)
			{
				isLive = false;
				DeadEnemy();
				GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy ++;
				GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");
				
				int dropKind = Random.Range(0, 100); 	
				
				if(dropKind >= 10)
				{
					GameObject dropItem = Instantiate(_dropItem[0]) as GameObject;
					dropItem.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
				else if(dropKind < 10)
				{
					GameObject dropItem = Instantiate(_dropItem[1]) as GameObject;
					dropItem.transform.position = new Vector3(transform.position.x, 0.9f, transform.position.z);
				}
			}
		}
	}
	
	private void DeadEnemy()
	{
		// On stage 3 the object named TriggerCloseTheDoor is switched off; GameObject.Find only
		// sees active objects, so it must still be active here.
		if(LevelSelectMgr.selectStage == 3)
		{
			GameObject.Find("TriggerCloseTheDoor").SetActive(false);
		}
		
		if(MenuMgr.isEffectSound)
		{
			audio.PlayOneShot(_dieSound);
		}
		
		// Counted on the cached Mission, in addition to the currentEnemy increment done by the
		// caller.
		mission.bossKill++;
		bossTimeMobs.SetActive(false);
		
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		animation.CrossFade("dead");
		Destroy(gameObject, 3.0f);
	}
}
