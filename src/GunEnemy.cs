/*
 * Drives a ranged enemy that patrols between two waypoints until the object named SKY3 comes
 * within 10 units, then turns toward it and fires rigidbody bullets on a frame-counted delay.
 * Update picks patrol (WayPointMove plus Search) or Attack each frame from isSearch, which Search,
 * Attack and OnCollisionEnter all change. A player bullet hit sets isDamaged and subtracts damage.
 * On death the enemy stops acting, updates the mission object, rolls an item drop and destroys
 * itself after three seconds.
 */
using UnityEngine;
using System.Collections;

public class GunEnemy : MonoBehaviour 
{
	public GameObject wayPoint0;
	public GameObject wayPoint1;
	
	public float moveSpeed = 3f;
	public float rotationSpeed = 3f;
	/// <summary>
	/// Which waypoint is the current goal: false heads to wayPoint0, true to wayPoint1; it flips on
	/// arrival, so the enemy shuttles between them.
	/// </summary>
	bool isWayPoint = false;
	
	public GameObject target;
	/// <summary>
	/// Frames left until the next shot; Attack and TargetAttack count it down by one per frame and
	/// reset it to maxDelay after firing, so the fire rate follows the frame rate.
	/// </summary>
	public float currentDelay;
	
	public int enemyHp = 200;
	
	/// <summary>
	/// True while patrolling, false while in Attack mode.
	/// </summary>
	bool isSearch = true; 
	public float maxDelay = 100;
	
	private float enemySpawnTime = 3;
	private float deltaSpawnTime;
	
	public bool isLive = true;
	
	/// <summary>
	/// Set by a player bullet hit; while true, Attack will not fall back to patrol and Search will
	/// not start an attack by distance, and nothing in this class clears it.
	/// </summary>
	public bool isDamaged = false;
	
	/// <summary>
	/// Drop prefabs indexed 0 to 3 by the death roll in OnCollisionEnter, so it needs at least four
	/// entries.
	/// </summary>
	public GameObject[] _dropItem;
	
	
	public Transform launcherPoint;
	public Rigidbody enemyBullet;
	public float bulletSpeed = 30.0f;
	
	private NavMeshAgent enemyNav;
	private CapsuleCollider enemyCollider;
	
	public AudioSource	mobAudioSource;
	public AudioClip	_attackSound;
	public AudioClip	_hurtSound;
	public AudioClip	_dieSound;
	
	
	
	public AudioClip[]	_shouting;
	/// <summary>
	/// Frames spent in Attack since the last Search call; the shout image and sound happen only
	/// when it reaches 1.
	/// </summary>
	int shoutingCount;
	
	public GameObject _shoutImage;
	 
	
	void Start () 
	{
		// Starting at 1 lets the first in-range Attack frame count down to 0 and shoot at once.
		currentDelay = 1.0f;
		target = GameObject.Find("SKY3");
		
		mobAudioSource = GetComponent<AudioSource>();
		
		enemyNav = GetComponent<NavMeshAgent>();
		enemyCollider = GetComponent<CapsuleCollider>();
		
		// Higher layers take priority when clips blend, so dead overrides attack, walk and idle.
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
		// Behaviour runs only at normal time scale, so any slowed or paused time freezes the
		// enemy.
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
			// Runs every frame after death, so the dying body neither navigates nor collides
			// during its three-second destroy delay.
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
		// Resetting here makes the next switch into Attack count from 1 again and replay the
		// shout.
		shoutingCount = 0;

		animation.CrossFade("walk");
		
		float distance = Vector3.Distance(target.transform.position, transform.position);
		
		
		// Attack starts at 10 units but only ends beyond 12, so the enemy does not flicker between
		// modes near the boundary.
		if(!isDamaged && distance <= 10.0f)
		{
			isSearch = false;
		}
		
	}
	
	void Attack()
	{
		shoutingCount++;
		if(shoutingCount == 1)
		{
			GameObject shoutImg = Instantiate(_shoutImage) as GameObject;
			shoutImg.transform.parent = gameObject.transform;
			shoutImg.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
			
			
			// Integer Random.Range excludes the upper bound, so this is 1 or 2, and a shout sound
			// is tried half the time.
			int soundType = Random.Range(1, 3);
			
			if(soundType == 1)
			{
				// Gives 1 to 9; the loop plays clip randomNum - 1 only if the array is that long,
				// so with three clips a roll of 5 stays silent.
				int randomNum = Random.Range(1, 10);
				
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
		}
		
		
		transform.rotation = Quaternion.Slerp(transform.rotation, 	
		Quaternion.LookRotation(target.transform.position - transform.position),
		Time.smoothDeltaTime * 8.0f);
		
		float distance = Vector3.Distance(target.transform.position, transform.position);
		
		// Returns to patrol beyond 12 units unless damaged; between 10.5 and 12 it closes in, and
		// under 10.5 it counts down and shoots.
		if (distance > 12.0f && !isDamaged == true)
		{
			isSearch = true;
		}
		else
		{	
			if(distance < 10.5f)
			{	
				currentDelay --;
				if(currentDelay <= 0)
				{
					StartCoroutine(Shooting());
					// Example: with maxDelay 100, shots come every 100 in-range frames, about 1.7
					// seconds at 60 frames per second.
					currentDelay = maxDelay;
					if (animation.IsPlaying("attack"))
					{
					}
				}

			}
			else
			{ 	

				animation.CrossFade("walk");
				transform.position += (target.transform.position - transform.position).normalized * moveSpeed * Time.deltaTime;
			}
		}
		
	}
	
	/// <summary>
	/// Plays the attack clip and fires half a second later, skipping the shot if the enemy died in
	/// between.
	/// </summary>
	IEnumerator Shooting()
	{
		animation.Stop("walk");
		animation.CrossFade("attack");
		yield return new WaitForSeconds(0.5f);
		if(isLive) Fire();

	}
	
	
	/// <summary>
	/// Alternative attack routine with a 14-unit range that fires straight away without the
	/// animation and closes in at a fixed speed of 2; it shares currentDelay with Attack.
	/// </summary>
	public void TargetAttack()
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, 	
		Quaternion.LookRotation(target.transform.position - transform.position),
		Time.smoothDeltaTime * 5.0f);
		
		float distance = Vector3.Distance(target.transform.position, transform.position);
		
		
		if(distance < 14.0f)
		{	
			currentDelay --;
			if(currentDelay <= 0)
			{
				currentDelay = maxDelay;
				Fire();
			}

		}
		else
		{
			transform.position += (target.transform.position - transform.position).normalized * 2 * Time.deltaTime;
		}
	}
	
	void Fire()
	{
		if(MenuMgr.isEffectSound)
		{
			audio.PlayOneShot(_attackSound);
		}
			
		Rigidbody cloneBullet = Instantiate(enemyBullet) as Rigidbody;
		cloneBullet.transform.position = launcherPoint.transform.position;
		// TransformDirection turns the local forward speed into world space, so the bullet leaves
		// along the launcher's facing.
		cloneBullet.velocity = launcherPoint.transform.TransformDirection(new Vector3(0, 0, bulletSpeed));
	}
	
	void OnCollisionEnter(Collision col)
	{
		// Hits count only while alive, so bullets striking the body during its death delay do
		// nothing.
		if(col.transform.tag == "playerBullet" && isLive == true)
		{
			iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));
			
			isDamaged = true;
			
			if(isDamaged == true)
			{
				if(MenuMgr.isEffectSound)
				{
					audio.PlayOneShot(_hurtSound);
				}
				// Forcing attack mode and nudging toward the target makes a shot enemy react even
				// when the target is beyond its detection range.
				isSearch = false;
				transform.position += (target.transform.position - transform.position).normalized * moveSpeed * Time.deltaTime;
				transform.rotation = Quaternion.Slerp(transform.rotation, 	
				Quaternion.LookRotation(target.transform.position - transform.position),
				Time.smoothDeltaTime * 5.0f);
			}
			
			enemyHp -= PlayerBulletScript.bulletDamage;
			if(enemyHp <= 0)
			{
				isLive = false;
				DeadEnemy();
				GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy ++;
				
				if(LevelSelectMgr.selectStage != 1)
				{
					GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");
				}
				// Roll of 0 to 99: 81 to 99 drops item 0 (19%), 61 to 80 drops item 1 and 41 to 60
				// drops item 2 (20% each), 0 to 9 drops item 3 (10%), and 10 to 40 drops nothing.
				int kind = Random.Range(0, 100); 
				
				if(kind > 80)
				{
					GameObject dropItem = Instantiate(_dropItem[0]) as GameObject;
					dropItem.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
				else if(kind > 60)
				{
					GameObject dropItem = Instantiate(_dropItem[1]) as GameObject;
					dropItem.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
				else if(kind > 40)
				{
					GameObject dropItem = Instantiate(_dropItem[2]) as GameObject;
					dropItem.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
				else if(kind < 10) 
				{
					GameObject dropItem = Instantiate(_dropItem[3]) as GameObject;
					dropItem.transform.position = new Vector3(transform.position.x, 0.9f, transform.position.z);
				}
				
				
			}
		}
	}
	
	/// <summary>
	/// Starts the delayed death sound, stops the other clips so dead plays alone, and schedules
	/// destruction after three seconds.
	/// </summary>
	private void DeadEnemy()
	{
		StartCoroutine(DeadSound());
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		animation.CrossFade("dead");
		Destroy(gameObject, 3.0f);
	}
	
	private IEnumerator DeadSound()
	{
		yield return new WaitForSeconds(0.5f);
		if(MenuMgr.isEffectSound)
		{
			audio.PlayOneShot(_dieSound);
		}
	}
	
	
}
