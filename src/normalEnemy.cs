/*
 * Runs a melee enemy that, while alive, turns toward the object named "Player" and walks at it at
 * 2 units per second every frame. Within 1.2 units it subtracts enemyDamage from that object's
 * playerScript health on a cooldown. Each player bullet that hits it takes 10 hit points, so the
 * default 40 lasts four hits. At zero it plays its death animation, is destroyed three seconds
 * later and may drop an item.
 */
using UnityEngine;

public class normalEnemy : MonoBehaviour 
{
	
	public GameObject wayPoint0;
	public GameObject wayPoint1;
	
	bool isSearch = true;
	
	public float moveSpeed = 3f;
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
	
	public GameObject[] _dropItem;


	void Start () 
	{
		target = GameObject.Find("Player");
		
		// Higher layers take priority, so the dead clip on layer 4 overrides walking or attacking;
		// it plays at half speed.
		animation["idle"].layer = 1;
		animation["walk"].layer = 2;
		animation["attack"].layer = 3;
		animation["dead"].layer = 4;
		
		animation["dead"].speed = 0.5f;	
	}
	
	void Update ()
	{
		if(isLive == true)
			TargetAttack();
	}
	
	public void TargetAttack()
	{
		transform.rotation = 
			Quaternion.Slerp(transform.rotation, 
			Quaternion.LookRotation(target.transform.position - transform.position), 
			Time.smoothDeltaTime * 5f);
		
		float distance = Vector3.Distance(target.transform.position, transform.position);
		
		// currentDelay counts down once per frame, not per second, so with maxDelay 70 a hit lands
		// every 70 frames; it starts at 0, so the first hit is immediate on arrival.
		if(distance < 1.2)
		{
			currentDelay--;
			
			if(currentDelay <= 0f)
			{
				animation.CrossFade("attack");
				currentDelay = maxDelay;
					
				GameObject.Find("Player").GetComponent<playerScript>().currentHealth -= enemyDamage;	
			}
		}
		else
		{
			animation.CrossFade("walk");			
			transform.position += (target.transform.position - transform.position).normalized * 2f * Time.deltaTime;
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.transform.tag =="playerBullet" && isLive == true)
		{
			iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", .05));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", .05, "delay", .05));
			
			enemyHp -= 10;
			
			if(enemyHp <= 0)
			{
				isLive = false;
				
				DeadEnemy();	
				
				// Range gives 0–99: 81–99 (19%) drops item 0, 41–80 (40%) item 1, 21–40 (20%) item
				// 2 and 0–20 (21%) nothing, so _dropItem needs at least three entries.
				int rand = Random.Range(0,100);
				
				if(rand > 80)
				{
					var clone = Instantiate(_dropItem[0]) as GameObject;
					clone.transform.position = new Vector3(transform.position.x, 1f, transform.position.z);
				}
				else if(rand > 40)
				{
					var clone = Instantiate(_dropItem[1]) as GameObject;
					clone.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
				else if(rand > 20)
				{
					var clone = Instantiate(_dropItem[2]) as GameObject;
					clone.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
			}
		}
	}
	
	void DeadEnemy()
	{		
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		
		animation.CrossFade("dead");			
		Destroy(gameObject, 3f);
	}
}
