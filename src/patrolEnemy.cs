/*
 * Runs an enemy that patrols between two waypoints until the object named "SKY3" comes within 10
 * units or a player bullet hits it, then chases that object and strikes it through its SkyState on
 * a cooldown. Update uses isSearch to choose between patrolling and attacking, and Search, Attack
 * and the collision handler each change that flag. Bullet hits subtract
 * PlayerBulletScript.bulletDamage. At zero the enemy dies, counts toward the Mission kill total,
 * and drops a key on stage 1 or a random item on other stages.
 */
using UnityEngine;
using System.Collections;

public class patrolEnemy : MonoBehaviour 
{
	bool isTestMode; // 테스트 모드일 경우 true
	
	public GameObject wayPoint0;
	public GameObject wayPoint1;
	
	bool isSearch = true;
	
	public float moveSpeed = 2f;
	public float rotationSpeed = 3f;
	public int enemyHp = 40;
	public int enemyDamage;
	
	bool isWayPoint = false;
	public GameObject target;

	public float maxDelay = 70f;
	public float currentDelay = 0f;
	float enemySpawnTime = 3f;
	float deltaSpawnTime = 0;
	
	public bool isLive = true;
	public bool isDamaged = false;
	
	public GameObject[] _dropItem;
	public GameObject _collectKeyObj;
	
	NavMeshAgent enemyNav;
	CapsuleCollider enemyCollider;
	
	public AudioSource mobAudioSource;
	public AudioClip _attackSound;
	public AudioClip _hurtSound;
	public AudioClip _dieSound;
	public AudioClip[] _shouting;
	int shoutingCount = 0;
	
	public GameObject _shoutImage;


	void Start () 
	{
		if(isTestMode == true)
		{
			enemyDamage = 1;
		}
		
		target = GameObject.Find("SKY3");
		
		mobAudioSource = GetComponent<AudioSource>();
		enemyNav = GetComponent<NavMeshAgent>();		
		enemyCollider = GetComponent<CapsuleCollider>();

		
		animation["idle"].layer = 1;
		
		animation["walk"].layer = 2;
		animation["walk"].speed = 1f;
		
		animation["attack"].layer = 3;
		
		animation["dead"].layer = 4;
		animation["dead"].speed = 0.5f;
	}
	
	void Update () 
	{
		// Any timeScale other than exactly 1, such as a pause at 0, freezes the enemy; once dead,
		// the agent and collider are disabled every frame until the delayed Destroy removes the
		// object.
		if(isLive == true && Time.timeScale == 1)
		{
			if(isSearch == true)
			{
				WayPointMove();
				Search();
			}
			else
				Attack();
		}
		else if(isLive == false)
		{
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
		}
	}
	
	void WayPointMove()
	{
		// isWayPoint selects the goal: false heads for wayPoint0 and true for wayPoint1, flipping
		// within 0.5 units so the enemy shuttles between them indefinitely.
		if(isWayPoint == false)
		{
			transform.rotation = 
				Quaternion.Slerp(transform.rotation, 
				Quaternion.LookRotation(wayPoint0.transform.position - transform.position), 
				Time.smoothDeltaTime * rotationSpeed);
			transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);
			
			if(Vector3.Distance(transform.position, wayPoint0.transform.position) <= .5f)
				isWayPoint = true;
		}
		else
		{
			transform.rotation = 
				Quaternion.Slerp(transform.rotation, 
				Quaternion.LookRotation(wayPoint1.transform.position - transform.position), 
				Time.smoothDeltaTime * rotationSpeed);
			transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);
			
			if(Vector3.Distance(transform.position, wayPoint1.transform.position) <= .5f)
				isWayPoint = false;
		}
	}
	
	void Search()
	{
		// Resetting the counter here makes the shout in Attack fire once each time the enemy
		// switches from searching to attacking.
		shoutingCount = 0;
		
		animation.CrossFade("walk");
		
		float searchDistance = Vector3.Distance(target.transform.position , transform.position);
		
		// Only an undamaged enemy reacts to distance here; a damaged one is switched into attack
		// directly by the collision handler.
		if(isDamaged == false && searchDistance <= 10)
		{
			isSearch = false;
		}
	}
	
	void Attack()
	{
		shoutingCount++;
		
		if(shoutingCount == 1)
		{
			GameObject shoutObj = Instantiate(_shoutImage) as GameObject;
			shoutObj.transform.parent = gameObject.transform;
			shoutObj.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
			
			// Range(1, 3) yields 1 or 2, so a shout is tried half the time; Range(1, 10) yields
			// 1–9 and plays _shouting[rand2 - 1] only if that index exists.
			int rand1 = Random.Range(1, 3);
		
			if(rand1 == 1)
			{
				int rand2 = Random.Range(1, 10);
				
				if(MenuMgr.isEffectSound == true)
				{
					for(int i = 0; i < _shouting.Length; i++)
					{
						if(rand2 == i + 1)
						{
							audio.PlayOneShot(_shouting[i]);
						}
					}
				}	
			}
		}
		
		
		transform.rotation = 
			Quaternion.Slerp(transform.rotation, 
			Quaternion.LookRotation(target.transform.position - transform.position), 
			Time.smoothDeltaTime * 8f);
		
		
		float searchDistance = Vector3.Distance(target.transform.position , transform.position);
		
		
		
		// Nothing in this class clears isDamaged, so once hit the enemy keeps chasing at any
		// distance; an unhit enemy past 10 units goes back to patrolling.
		if(searchDistance > 10 && isDamaged == false)
		{
			isSearch = true;
		}
		else if(searchDistance < 1.5)
		{
			// This counts frames: starting at 0 the first swing is immediate, then one every
			// maxDelay (70) frames while within 1.5 units.
			currentDelay--;
			
			if(currentDelay <= 0f)
			{
				animation.CrossFade("attack");
				currentDelay = maxDelay;
				
				StartCoroutine(ClubAttack());
			}
		}			
		else
		{
			animation.CrossFade("walk");			
			transform.position += (target.transform.position - transform.position).normalized * moveSpeed * Time.deltaTime;
		}
	}
	
	IEnumerator ClubAttack()
	{
		// Damage applies 0.7 seconds after the swing starts, and only if the attack clip is still
		// playing then, so a swing whose clip has already stopped deals nothing.
		yield return new WaitForSeconds(0.7f);
		
		SkyState skyState = GameObject.Find("SKY3").GetComponent<SkyState>();
		
		if(animation.IsPlaying("attack"))
		{
			skyState.DamageCalulate(enemyDamage);
			
			if(MenuMgr.isEffectSound == true)
			{
				audio.PlayOneShot(_attackSound);
			}
		}
	}
	
	void OnCollisionEnter(Collision col)
	{
		if(col.transform.tag == "playerBullet" && isLive == true)
		{
			iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", .02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", .02, "delay", .02));
			
			isDamaged = true;
			
			if(isDamaged == true)
			{
				if(MenuMgr.isEffectSound == true)
				{
					audio.PlayOneShot(_hurtSound);
				}
				
				isSearch = false;
				
				
				// Each hit also nudges the enemy one frame's step toward the target and turns it
				// partway to face it.
				transform.position += (target.transform.position - transform.position).normalized * moveSpeed * Time.deltaTime;
				transform.rotation = 
					Quaternion.Slerp(transform.rotation, 
					Quaternion.LookRotation(target.transform.position - transform.position), 
					Time.smoothDeltaTime * 5f);
			}
			
			enemyHp -= PlayerBulletScript.bulletDamage;
			
			if(enemyHp <= 0)
			{
				isLive = false;
				
				DeadEnemy();
			
				// Stages other than 1 also send TweenMissionKillMsg to the same Mission component.
				GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy++;
				
				if(LevelSelectMgr.selectStage != 1)
				{
					GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");
				}
				
				if(LevelSelectMgr.selectStage == 1)
				{
					var clone = Instantiate(_collectKeyObj) as GameObject;
					clone.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
				else
				{
					// Range gives 0–99: 81–99 (19%) drops item 0, 61–80 (20%) item 1, 41–60 (20%)
					// item 2, 0–9 (10%) item 3 and 10–40 (31%) nothing, so _dropItem needs four
					// entries.
					int rand = Random.Range(0,100);
					
					if(rand > 80)
					{
						var cloneItem0 = Instantiate(_dropItem[0]) as GameObject;
						cloneItem0.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
					}
					else if(rand > 60)
					{
						var cloneItem1 = Instantiate(_dropItem[1]) as GameObject;
						cloneItem1.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
					}
					else if(rand > 40)
					{
						var cloneItem2 = Instantiate(_dropItem[2]) as GameObject;
						cloneItem2.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
					}
					else if(rand < 10)
					{
						var cloneItem3 = Instantiate(_dropItem[3]) as GameObject;
						cloneItem3.transform.position = new Vector3(transform.position.x, 0.9f, transform.position.z);
					}
				}
			}
		}
	}
	
	void DeadEnemy()
	{
		if(MenuMgr.isEffectSound == true)
		{
			audio.PlayOneShot(_dieSound);
		}
		
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		
		animation.CrossFade("dead");			
		Destroy(gameObject, 3f);
	}
}
