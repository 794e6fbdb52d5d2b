/*
 * Drives one melee enemy in survival mode. It turns toward the object named SKY3, walks straight
 * at it, and strikes it on a frame-counted cooldown when closer than 1.9 units. At spawn it reads
 * the spawn manager's elapsed time to raise its health and damage. On death from playerBullet hits
 * it updates the manager's kill counts, saves a new best total, unlocks kill achievements and may
 * drop an item.
 */
using UnityEngine;

public class SurvivalEnemy : MonoBehaviour {
	
	const string SURVIVAL_SCORE_KEY = "SURVIVAL_SCORE_KEY";
	const string SURVIVAL_ACHIEVE_KEY = "SURVIVAL_ACHIEVE_KEY";
	
	bool isTestMode = false;
	public bool isLive = true;
	public int enemyHp = 0;
	public int enemyDamage = 0;
	public float moveSpeed = 2.0f;
	public float rotationSpeed = 3.0f;
	public int walkAniSpeed = 1;
	/// <summary>
	/// Counted in frames, not seconds: TargetAttack subtracts one per in-range Update, so 70 means
	/// one strike about every 70 frames.
	/// </summary>
	public float maxDelay = 70.0f; 	// 공격 딜레이
	public GameObject target; 		// 공격 타겟.	
	/// <summary>
	/// Starts at 0 unless set in the inspector, so the first strike lands on the first in-range
	/// frame (0 - 1 is already at or below 0).
	/// </summary>
	public float currentDelay;
	private float deltaSpawnTime = 0f ;
	private float enemySpawnTime = 3f ;	
	
	public GameObject[] _dropItem ;
	public int[] rewardCoin ;
	public float survivTimeLeft = 0f ;
	
	NavMeshAgent enemyNav ;
	CapsuleCollider enemyCollider ;
	reSpawnEnemyMgr respawnEnemyMgr ;
	
	public AudioSource mobAudioSource ;
	public AudioClip _attackSound ;
	public AudioClip _hurtSound ;
	public AudioClip _dieSound ;
	// Use this for initialization
	void Start () {
		// 공격력은 0으로 설정해서 테스트  
		if(isTestMode)
			enemyDamage = 0 ;		
		// 먼저 업적 불러오기	  
       	for(int i=0; i <10; i++) 
		 {
		 	int save_achieve = 0 ;
		 	save_achieve = EncryptedPlayerPrefs.GetInt("achievementPanel"+i) ;	    
		 }
		
        EncryptedPlayerPrefs.keys = new string[] {
         	"KEY_PLACEHOLDER_1",
         	"KEY_PLACEHOLDER_2",
         	"KEY_PLACEHOLDER_3",
         	"KEY_PLACEHOLDER_4",
         	"KEY_PLACEHOLDER_5" };	
		
		target = GameObject.Find("SKY3") ;
		
		mobAudioSource = GetComponent<AudioSource>() ;
		enemyNav = GetComponent<NavMeshAgent>() ;
		enemyCollider = GetComponent<CapsuleCollider>() ; 
		respawnEnemyMgr = GameObject.Find("__RespawnEnemy").GetComponent<reSpawnEnemyMgr>() ;
		// Reads the manager's elapsed time at spawn time; EnemyUpgrade toughens the enemy by it.
		survivTimeLeft = GameObject.Find("__RespawnEnemy").GetComponent <reSpawnEnemyMgr>().startTime ;		
		// Must run after survivTimeLeft is read; otherwise every tier compares against 0 and the
		// inspector values stay.
		EnemyUpgrade() ;
		// Higher layers take precedence, so dead (5) overrides attack (3), walk (2) and idle (1)
		// while it plays.
		animation["idle"].layer 	= 1 ;
		animation["walk"].layer 	= 2 ;
		animation["walk"].speed	 	= walkAniSpeed ;
		animation["attack"].layer 	= 3 ;
		animation["dead"].layer 	= 5 ;
		animation["dead"].speed	 	= 0.5f ; 	
	}
	
	// Update is called once per frame
	void Update () {		
		// A time scale of exactly 1 is required, so a paused game stops chasing; a dead enemy
		// keeps its agent and collider switched off every frame so no more bullets register.
		if(isLive == true && Time.timeScale == 1f) //@ 살아있을 때만 추적
			TargetAttack() ;
		else if(isLive == false){
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
		}		
	} // update function	
	
	/// <summary>
	/// Picks the first tier whose threshold the elapsed time strictly exceeds: 80 s gives 150 HP
	/// and 28 damage, exactly 100 s still gives 150 and 28, and 50 s or less keeps the inspector
	/// values.
	/// </summary>
	void EnemyUpgrade(){
		if(survivTimeLeft > 100f){
			enemyHp = 200 ; enemyDamage = 38 ;
		}
		else if(survivTimeLeft > 70f){
			enemyHp = 150 ; enemyDamage = 28 ;
		}
		else if(survivTimeLeft > 50f){
			enemyHp = 100 ; enemyDamage = 18 ;
		}
	}

	public void TargetAttack(){
		// target rotation
		transform.rotation = Quaternion.Slerp(transform.rotation, 
						Quaternion.LookRotation(target.transform.position - transform.position),
						Time.smoothDeltaTime * 5);			
		
		// distance
		float distance = Vector3.Distance(target.transform.position, transform.position);
		
		if(distance < 1.9){ // 가까이가면 공격		
			currentDelay-- ;
			if(currentDelay <= 0){
				animation.CrossFade("attack");
				currentDelay = maxDelay ;
				SkyState skyState = GameObject.Find("SKY3").GetComponent<SkyState>() ;
				// Damage and the attack sound apply only when the attack clip reports playing
				// right after the crossfade.
				if( animation.IsPlaying("attack")) {
					skyState.DamageCalulate(enemyDamage) ;
					if(MenuMgr.isEffectSound) audio.PlayOneShot(_attackSound) ;
				}
			}
		}
		else { // walk
			animation.CrossFade("walk");
			// Moves straight along the line to the target at a fixed 2 units per second, without
			// using the NavMeshAgent.
			transform.position += (target.transform.position - transform.position).normalized *2 *Time.deltaTime;
		}	
	}
	
	void OnCollisionEnter(Collision col){
		// The isLive check keeps a dying body from being counted twice while its collider is still
		// enabled before the next Update.
		if(col.transform.tag == "playerBullet" && isLive) {
			iTween.ColorTo(gameObject, iTween.Hash("r",20, "time",0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r",20, "time",0.02, "delay",0.02));
			if(MenuMgr.isEffectSound) audio.PlayOneShot(_hurtSound) ;
			enemyHp -= PlayerBulletScript.bulletDamage ;
			if(enemyHp <= 0) {
				isLive = false;
				DeadEnemy() ;
				// currentEnemy is the manager's per-wave kill count that triggers the next wave;
				// totalKill keeps growing across waves.
				respawnEnemyMgr.currentEnemy ++ ;
				respawnEnemyMgr.totalKill ++ ;
				
				// eliminated
				if(respawnEnemyMgr.totalKill > EncryptedPlayerPrefs.GetInt("BestTotalKill")){ 
					respawnEnemyMgr.bestTotalKill = respawnEnemyMgr.totalKill ;
					EncryptedPlayerPrefs.SetInt("BestTotalKill", respawnEnemyMgr.bestTotalKill) ;					
				} 
				
				// achivement
				SaveAchievement() ;				
				
				// 아이템 드롭 
				int dropRandNum = Random.Range(0, 100 );
				// Range(0, 100) yields 0 to 99: 61 to 99 (39 percent) drops item 0, 0 to 17 (18
				// percent) drops item 1, and 18 to 60 drops nothing.
				if(dropRandNum > 60) { // 버터 생산
					GameObject butter = Instantiate(_dropItem[0]) as GameObject ;
					butter.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
				else if(dropRandNum < 18) { // 보호막 생산
					GameObject butter = Instantiate(_dropItem[1]) as GameObject ;
					butter.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}				
			}
		}
	}
		
	/// <summary>
	/// For each of eight thresholds, unlocks when totalKill equals it exactly and saved panel i is
	/// not yet i + 1, then stores i + 1 and asks the manager to show the popup. Kills rise by one,
	/// so each threshold is met once; killAchievNumber needs at least eight entries.
	/// </summary>
	private void SaveAchievement(){		
		if(respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[0]  
						&& EncryptedPlayerPrefs.GetInt("achievementPanel0") != 1){
			EncryptedPlayerPrefs.SetInt("achievementPanel0", 1) ;
			respawnEnemyMgr.SendMessage("ShowAchievement") ;

		}
		if(respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[1]
						&& EncryptedPlayerPrefs.GetInt("achievementPanel1") != 2){
			EncryptedPlayerPrefs.SetInt("achievementPanel1", 2) ;
			respawnEnemyMgr.SendMessage("ShowAchievement") ;
			
		}
		if(respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[2]  
						&& EncryptedPlayerPrefs.GetInt("achievementPanel2") != 3){
			EncryptedPlayerPrefs.SetInt("achievementPanel2", 3) ;
			respawnEnemyMgr.SendMessage("ShowAchievement") ;

		}
		if(respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[3]  
						&& EncryptedPlayerPrefs.GetInt("achievementPanel3") != 4){
			EncryptedPlayerPrefs.SetInt("achievementPanel3", 4) ;
			respawnEnemyMgr.SendMessage("ShowAchievement") ;
		}
		if(respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[4]  
						&& EncryptedPlayerPrefs.GetInt("achievementPanel4") != 5){
			EncryptedPlayerPrefs.SetInt("achievementPanel4", 5) ;
			respawnEnemyMgr.SendMessage("ShowAchievement") ;
		}
		if(respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[5]  
						&& EncryptedPlayerPrefs.GetInt("achievementPanel5") != 6){
			EncryptedPlayerPrefs.SetInt("achievementPanel5", 6) ;
			respawnEnemyMgr.SendMessage("ShowAchievement") ;
			
		}
		if(respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[6] 
						&& EncryptedPlayerPrefs.GetInt("achievementPanel6") != 7){
			EncryptedPlayerPrefs.SetInt("achievementPanel6", 7) ;
			respawnEnemyMgr.SendMessage("ShowAchievement") ;	
		}
		if(respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[7]  
						&& EncryptedPlayerPrefs.GetInt("achievementPanel7") != 8){
			EncryptedPlayerPrefs.SetInt("achievementPanel7", 8) ;
			respawnEnemyMgr.SendMessage("ShowAchievement") ;	
		}		
	}
	
	void DeadEnemy(){
		if(MenuMgr.isEffectSound) audio.PlayOneShot(_dieSound) ;
		// 모든 애니메이션 중지 후 dead 실행		
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		
		animation.CrossFade("dead");
		// The three-second delay leaves time for the half-speed dead clip before the object is
		// removed.
		Destroy(gameObject, 3);
	} // DeadEnemy
	
} // class
