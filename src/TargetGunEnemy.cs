/*
 * Walks toward the target until within 10.5 units, then stands and fires a bullet every maxDelay
 * frames. A one-time warning shout may play on the first frame the target comes within 12 units.
 * Shooting is a coroutine that plays the attack clip, waits half a second and fires only if still
 * alive. Bullets and explosions both lower hp. The killing hit adds to the mission's enemy count,
 * sends its kill message and may drop an item.
 */
using UnityEngine;
using System.Collections;

public class TargetGunEnemy : MonoBehaviour {
	
	// 런타임 개별 변수
	
	public float moveSpeed = 2.2f;
	public float rotationSpeed = 6f;
	
	public int enemyHp;
	
	public GameObject target;
	
	public float currentDelay;
	public float maxDelay = 100f;
	
	public GameObject[] _dropItem;
	
	public bool isLive = true;	// 죽었는가 살았는가.
	
	private NavMeshAgent enemyNav;
	private CapsuleCollider enemyCollider;
	
	// 원거리 공격
	public Transform launcherPoint;
	
	public Rigidbody enemyBullet;
	public float bulletSpeed = 30f;
	
	public AudioSource mobAudioSource;
	public AudioClip _attackSound;
	public AudioClip _hurtSound;
	public AudioClip _dieSound;
	
	public AudioClip[] _shouting;
	private int shoutingCount;
	
		// 최초 시작시에 해야할 일들.
	void Start () {
		
		// Starting at 1 means the decrement in TargetAttack reaches 0 on the first frame in range,
		// so the first shot starts at once.
		currentDelay = 1f;
		target = GameObject.Find("SKY3");
		mobAudioSource = GetComponent<AudioSource>();
		
		enemyNav = GetComponent<NavMeshAgent>();
		enemyCollider = GetComponent<CapsuleCollider>();
		
		
		animation["idle"].layer = 1;
		
		animation["walk"].layer = 2;
		animation["walk"].speed = 1f;
		
		
		animation["attack"].layer = 3;
		
		
		animation["dead"].layer = 5;
		animation["dead"].speed = 0.5f;
	}
	
	void Update () {
		
		if(isLive && Time.timeScale == 1)	// 살아 있을 때 실행
		{
			TargetAttack();
		}
		else if(isLive == false)	// 죽으면 //
		{
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
		}
	}
	
	public void TargetAttack()
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 5f);	// 추적상태
		float dis = Vector3.Distance(target.transform.position, transform.position);
		
		if(dis < 12f) // 거리 12 이내로 다가오면 경고 사운드 출력
		{
			// Increments every frame in range and is never reset, so the shout check runs only on
			// the first such frame of this enemy's life.
			shoutingCount++;
			if(shoutingCount == 1)
			{
				// Random.Range(1,3) gives 1 or 2, a half chance to shout. randNode is 1 to 9 and
				// plays _shouting[randNode-1]; with four clips, a roll of 4 plays the fourth and
				// rolls of 5 to 9 stay silent.
				int randShouting = Random.Range(1,3);
				if(randShouting == 1)
				{
					int randNode = Random.Range(1,10);
					if(MenuMgr.isEffectSound){
						for(int i=0;i<_shouting.Length;i++){
							if(randNode == i+1){
								this.audio.PlayOneShot(_shouting[i]);
							}	
						}
					}
				}	
			}
		}
		
		// Inside 10.5 units it stops moving but keeps turning toward the target; outside it walks
		// at moveSpeed.
		if(dis < 10.5f)
		{
			// Counted in frames, so with maxDelay 100 a shot starts every 100 frames and fires 0.5
			// s later.
			currentDelay --;
			if(currentDelay <= 0)
			{
				//원거리 공격					
				StartCoroutine(Shooting());
				currentDelay = maxDelay;
			}
		}
		else
		
		{	
			animation.CrossFade("walk");
			transform.position += (target.transform.position - transform.position).normalized*moveSpeed*Time.deltaTime;	
		}
	}
	
	// 원거리 공격하는 메소드
	IEnumerator Shooting()
	{
		animation.Stop("walk");
		animation.CrossFade("attack");
		yield return new WaitForSeconds(0.5f);
		// A kill during the wait leaves the shot unfired.
		if(isLive) Fire();
	}
	
	void Fire()
	{
		if(MenuMgr.isEffectSound){
			this.audio.PlayOneShot(_attackSound);
		}		
		
		Rigidbody bulletClone = (Rigidbody)Instantiate(enemyBullet);
		bulletClone.transform.position = launcherPoint.transform.position;		
		// TransformDirection turns the local forward speed into world space, so bullets leave
		// along the launcher point's facing at bulletSpeed.
		bulletClone.velocity = launcherPoint.transform.TransformDirection(new Vector3 (0, 0, bulletSpeed));
	}

	
	void OnCollisionEnter(Collision col)
	{		
		// 유탄에 맞은 경우에 적 민둥이 적 사망
		if(col.transform.tag == "explosion" && isLive)
		{	
			
			iTween.ColorTo(gameObject, iTween.Hash("r", 20,"time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20,"time", 0.02,"delay",0.02));
			
			if(MenuMgr.isEffectSound){
				this.audio.PlayOneShot(_hurtSound);
			}	
			
			// A flat 1000 damage, so any explosion kills an enemy whose hp is 1000 or less.
			enemyHp -= 1000;
			if(enemyHp <= 0)
			{
				isLive = false;
				DeadEnemy();
				
				// 미션 현재 적 숫자
				GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy += 1;
				
				// 미션 진행상황 상단 메시지
				GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");
				
				// Same split as the bullet branch: 81–99 drops item 0, 61–80 item 1, 41–60 item 2,
				// 0–9 item 3, and 10–40 nothing.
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
		
		if(col.transform.tag == "playerBullet" && isLive)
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
				
				// 미션 현재 적 숫자
				GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy += 1;
				
				// 미션 진행상황 상단 메시지
				GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");
				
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
	
	void DeadEnemy()
	{
		if(MenuMgr.isEffectSound){
			this.audio.PlayOneShot(_dieSound);
		}		
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		animation.CrossFade("dead");
		Destroy(this.gameObject, 3f); 
	}
}
