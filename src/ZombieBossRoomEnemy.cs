/*
 * Walks straight ahead along its own facing with no steering, after Start rolls one of three
 * grades with equal odds that set its hp, contact damage and tint. Collisions decide its end:
 * bullets wear down hp, the dead line removes it at once, and touching an object tagged Player
 * deals its damage and removes it.
 */
using UnityEngine;

public class ZombieBossRoomEnemy : MonoBehaviour {

	private enum MOBGRADE 
	{
		A,
		B,
		C
	};
	
	private MOBGRADE mobGrade;
	
	public float moveSpeed = 2f;
	public float rotationSpeed = 3f;
	
	public int enemyHp;
	public int enemyDamage;
	
	public float currentDelay;
	public float maxDelay = 70f;
	
	private float deltaSpawnTime;
	private float enemySpawnTime = 3f;
	
	public GameObject[] _dropItem;
	
	public bool isLive = true;	// 죽었는가 살았는가.
	
	private CapsuleCollider enemyCollider;
	
	// 체력바 표시
	public UISprite _uiHPSprite;
	
	
	Color red = new Color(10f,0f,0f,1f);
	
	void Start () {
		
		_uiHPSprite = GameObject.Find("Sprite(HP_bar)").GetComponent<UISprite>();
		
		// A roll of 0 gives grade A (475 hp, 80 damage, red tint), 1 gives grade B (415, 60, green
		// tint), and 2 gives grade C (285, 40, untinted).
		int rand = Random.Range(0, 3);
		if(rand == 0)
		{
			mobGrade = MOBGRADE.A;
		}
		
		if(rand == 1)
		{
			mobGrade = MOBGRADE.B;
		}
		
		if(rand == 2)
		{
			mobGrade = MOBGRADE.C;
		}
		switch(mobGrade)
		{
			case MOBGRADE.A:
				iTween.ColorTo(gameObject, iTween.Hash("r", 5,"time", 0.05));
				enemyHp = 475;
				enemyDamage = 80;
				break;
			case MOBGRADE.B:
				iTween.ColorTo(gameObject, iTween.Hash("g", 5,"time", 0.05));
				enemyHp = 415;
				enemyDamage = 60;
				break;
				
			case MOBGRADE.C:
				enemyHp = 285;
				enemyDamage = 40;
				break;
		}

		enemyCollider = GetComponent<CapsuleCollider>();
		
		animation["idle"].layer = 1;
		animation["walk"].layer = 2;
		animation["walk"].speed = 1f;
		animation["dead"].layer = 4;
		animation["dead"].speed = 0.5f;
	}
	
	void Update () {
		
		if(isLive)	// 살아 있을 때 실행
		{
			FrontMove();
		}
	}
	
	
	void FrontMove()
	{
		animation.Play("walk");
		transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);	
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.transform.tag == "playerBullet" && isLive)
		{	
			
			
			iTween.ColorTo(gameObject, iTween.Hash("r", 20,"time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20,"time", 0.02,"delay",0.02));
			
			enemyHp -= PlayerBulletScript.bulletDamage;
			if(enemyHp <= 0)
			{
				isLive = false;
				DeadEnemy();
			}
		}
	
	
		if(collision.transform.tag == "deadLine" )
		{
			isLive = false;
			Destroy(gameObject);
		}

		// This branch does not check isLive. It stops applying once DeadEnemy has disabled the
		// collider.
		if(collision.transform.tag == "Player")
		{
			SkyState sky  = GameObject.Find("SKY3").GetComponent<SkyState>();
			sky.DamageCalulate(enemyDamage);	// 피해입히기
			Destroy(gameObject);
		}
	}
	
	void DeadEnemy()
	{
		// Disabling the collider first stops further hits and player contact during the
		// three-second death animation.
		enemyCollider.enabled = false;
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		animation.CrossFade("dead");
		Destroy(this.gameObject, 3f); 
	}
}
