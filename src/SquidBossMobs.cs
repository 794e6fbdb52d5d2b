/*
 * Chases the target, strikes in melee, and dies either from bullets or when the mission's
 * boss-kill count reaches 1. Update runs the chase while alive and unpaused. Once isLive is false
 * it disables the agent and collider and calls DeadEnemy every frame, relying on deadNum so the
 * death sound, animation and delayed destroy happen just once.
 */
using UnityEngine;

public class SquidBossMobs : MonoBehaviour {
	
	Mission mission;
	
	public float moveSpeed = 1.6f;
	public float rotationSpeed = 3f;
	
	public int enemyHp;
	public int enemyDamage;
	
	public int deadNum = 0;
	
	public GameObject target;
	
	public float currentDelay;
	public float maxDelay = 80f;
	
	public GameObject[] _dropItem;
	
	public bool isLive = true;	// 죽었는가 살았는가.
	
	private NavMeshAgent enemyNav;
	private CapsuleCollider enemyCollider;
	
	private Animation squidAni;
	
	public AudioSource mobAudioSource;
	public AudioClip _attackSound;
	public AudioClip _hurtSound;
	public AudioClip _dieSound;
	
	void Start () {
		
		squidAni = GetComponentInChildren<Animation>();
		mission = GameObject.Find("__Mission").GetComponent<Mission>();
		target = GameObject.Find("SKY3");
		mobAudioSource = GetComponent<AudioSource>();
		enemyNav = GetComponent<NavMeshAgent>();
		enemyCollider = GetComponent<CapsuleCollider>();
		

		
		squidAni["idle"].layer = 1;
		
		squidAni["walk"].layer = 2;
		squidAni["walk"].speed = 1f;
		
		
		squidAni["attack"].layer = 3;
		
		squidAni["attack2"].layer = 4;
		
		
		
		squidAni["dead"].layer = 5;
		squidAni["dead"].speed = 0.5f;
	}
	
	void Update () {

		// Ends every squid mob together when bossKill equals exactly 1, which PsyEnemy's DeadEnemy
		// raises.
		if(mission.bossKill == 1){
			isLive = false;
		}
		
		if(isLive && Time.timeScale == 1)	// 살아 있을 때 실행
		{
			
			TargetAttack();
		}
		else if(isLive == false)	// 죽으면 //
		{
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
			
			DeadEnemy();
		}
	}
	
	public void TargetAttack()
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 5f);	// 추적상태
		float dis = Vector3.Distance(target.transform.position, transform.position);
		 // Within 1.9 units it stops and counts frames down to an attack. Farther away it walks
		 // straight at the target at a fixed 2 units per second.
		 if(dis < 1.9)
		{
			currentDelay --;
			if(currentDelay <= 0)
			{
				// Random.Range(0,2) returns 0 or 1, so each attack picks one of the two clips with
				// equal odds. Damage applies only if one of them is playing right after the
				// cross-fade.
				int random = Random.Range(0,2);
				if(random == 0){
					squidAni.CrossFade("attack");	
				}else{
					squidAni.CrossFade("attack2");	
				}
				currentDelay = maxDelay;
				
				SkyState sky  = GameObject.Find("SKY3").GetComponent<SkyState>();
				
				if(squidAni.IsPlaying("attack") || squidAni.IsPlaying("attack2")){
					sky.DamageCalulate(enemyDamage);	// 피해입히기
					
					if(MenuMgr.isEffectSound){
						this.audio.PlayOneShot(_attackSound);
					}	
				}
			}
		}
		else
		
		{	squidAni.CrossFade("walk");
			transform.position += (target.transform.position - transform.position).normalized*2f*Time.deltaTime;	
		}
	}
	
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.transform.tag == "playerBullet" && isLive)
		{	
			
			
			iTween.ColorTo(gameObject, iTween.Hash("r", 20,"time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20,"time", 0.02,"delay",0.02));
			
			if(MenuMgr.isEffectSound){
				this.audio.PlayOneShot(_hurtSound);
			}	
			
			enemyHp -= PlayerBulletScript.bulletDamage;
			if(enemyHp <= 0)
			{
				isLive = false;
				DeadEnemy();
				
				// rand is 0 to 99. 81–99 drops item 0, 61–80 item 1, 41–60 item 2, and 0–9 item 3
				// at height 0.9, while 10–40 drops nothing. _dropItem needs four entries.
				int rand = Random.Range(0,100);
				if(rand > 80){
					GameObject dropItem = Instantiate(_dropItem[0]) as GameObject;
					dropItem.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);	
				}else if(rand > 60){
					GameObject dropItem = Instantiate(_dropItem[1]) as GameObject;
					dropItem.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);						
				}else if(rand > 40){
					GameObject dropItem = Instantiate(_dropItem[2]) as GameObject;
					dropItem.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);			
				}else if(rand < 10){
					GameObject dropItem = Instantiate(_dropItem[3]) as GameObject;
					dropItem.transform.position = new Vector3(transform.position.x, 0.9f, transform.position.z);	
				}
				
			}
		}
	}
	public void DeadEnemy()
	{	
		// Counts calls so the body runs only on the first, even though a bullet kill calls this
		// and Update keeps calling it every frame after death.
		deadNum++;
		if(deadNum == 1){
		if(MenuMgr.isEffectSound){
			this.audio.PlayOneShot(_dieSound);
		}		
		
		squidAni.Stop("walk");
		squidAni.Stop("attack");
		squidAni.Stop("attack2");
		squidAni.Stop("idle");
		squidAni.CrossFade("dead");
		Destroy(this.gameObject, 3f);
		}
	}
}
