/*
 * Moves an enemy of random grade along its local left axis until it is shot down, reaches a
 * deadLine or touches the player. Start picks grade A, B or C, which sets HP, contact damage and
 * tint. OnCollisionEnter then applies bullet damage or removes the object. DeadEnemy disables the
 * collider and plays the death animation before delayed removal.
 */
using UnityEngine;

public class bossRoomEnemy : MonoBehaviour {

	public float moveSpeed = 2f;
	public float rotationSpeed = 3f;

	public int enemyHp;
	public int enemyDamage;

	public float maxDelay = 70f;
	float enemySpawnTime = 3.0f;

	public bool isLive = true;

	public GameObject[] _dropItem;

	float deltaSpawnTime;
	bool isWayPoint;

	public float currentDelay ;

	public UISprite _uiHPSprite;


	MOBGRADE mobGrade;

	CapsuleCollider enemyCollider;

	Color red = new Color(10.0f,0.0f,0.0f,1.0f);


	void Start(){

		_uiHPSprite = GameObject.Find("Sprite(HP_bar)").GetComponent<UISprite>();

		// Random.Range(0,3) returns 0, 1 or 2, each about one third of the time.
		int _ran = Random.Range(0,3);

		if(_ran==0){
			mobGrade = MOBGRADE.A;
		}
		if(_ran==1){
			mobGrade = MOBGRADE.B;
		}
		if(_ran==2){
			mobGrade = MOBGRADE.C;
		}

		// A is toughest and hits hardest, tinted red. B is in between, tinted green. C is weakest
		// and keeps its original colour.
		switch(mobGrade){
		case MOBGRADE.A:
			iTween.ColorTo(gameObject, iTween.Hash("r", 5, "time", 0.05));
			enemyHp = 545;
			enemyDamage = 80;
			break;
			
		case MOBGRADE.B:
			iTween.ColorTo(gameObject, iTween.Hash("g", 5, "time", 0.05));
			enemyHp = 485;
			enemyDamage = 60;
			break;
			
			
		case MOBGRADE.C:
			enemyHp = 355;
			enemyDamage = 40;
			break;
			
		}




		enemyCollider = GetComponent<CapsuleCollider> ();
		animation["idle"].layer = 1; 
		animation["walk"].layer = 2; 
		animation["walk"].speed = 1; 
		animation["dead"].layer = 4; 
		animation["dead"].speed = 0.5f; 
	}
	
	void Update()
	{   
		if (isLive) {
			FrontMove();
		}
	}
	
	private void FrontMove(){
		
		animation.Play("walk");
		transform.Translate(Vector3.left * moveSpeed*Time.deltaTime);
		
		
	}
	

	
	private void OnCollisionEnter(Collision collision)
	{
		
		if (collision.transform.tag == "playerBullet" && isLive)
		{
			iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));
			
			enemyHp -= PlayerBulletScript.bulletDamage;			
			
			if (enemyHp <= 0)
			{
				isLive = false;
				DeadEnemy();
			}
		}

		// Reaching a deadLine removes the enemy at once, with no death animation.
		if(collision.transform.tag=="deadLine"){

			isLive = false;
			Destroy(gameObject);

		}

		// Touching the player deals the grade's full damage once and destroys the enemy
		// immediately. This check does not require isLive.
		if (collision.transform.tag == "Player")
		{
			SkyState skyState = GameObject.Find("SKY3").GetComponent<SkyState>();
			skyState.DamageCalulate(enemyDamage);
			Destroy(gameObject);
			
		}
	}
	
	private void DeadEnemy()
	{
		enemyCollider.enabled = false;
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		animation.CrossFade("dead");
		Destroy(gameObject,3);
		
	}
	
	
	

	enum MOBGRADE{
		
		A,B,C

	}

}
