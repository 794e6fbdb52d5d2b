/*
 * Drives one ranged enemy in survival mode. It turns toward the object named SKY3 and walks
 * straight at it at moveSpeed until within attackDistance. Once in range, it plays an attack and
 * fires a bullet on a frame-counted cooldown. Its health comes only from the inspector, and hits
 * from playerBullet objects lower it. On death it updates the spawn manager's kill counts, best
 * total and achievements, may drop one of four items, and is destroyed after three seconds.
 */
using UnityEngine;
using System.Collections;

public class SurvivalGunEnemy : MonoBehaviour {	
	
	const string SURVIVAL_SCORE_KEY = "SURVIVAL_SCORE_KEY";
	const string SURVIVAL_ACHIEVE_KEY = "SURVIVAL_ACHIEVE_KEY";
	
	public bool isLive = true;
	public int enemyHp = 0;
	public float moveSpeed = 2.2f;
	public float rotationSpeed = 6.0f;
	/// <summary>
	/// Counted in frames: TargetAttack subtracts one per in-range Update, so 100 means a shot about
	/// every 100 frames.
	/// </summary>
	public float maxDelay = 100.0f; 	// 공격 딜레이
	public GameObject target; 		// 공격 타겟.	
	public float currentDelay;
	public GameObject[] _dropItem ;
	NavMeshAgent enemyNav ;
	CapsuleCollider enemyCollider ;
	reSpawnEnemyMgr respawnEnemyMgr ;
	
	public Transform launcherPoint;
	public Rigidbody enemyBullet;
	public float bulletSpeed = 30;
	public float attackDistance ;
	
	public AudioSource mobAudioSource ;
	public AudioClip _attackSound ;
	public AudioClip _hurtSound ;
	public AudioClip _dieSound ;
	// Use this for initialization
	void Start () {
		// Set to 1 so the first shot starts on the first in-range frame (1 - 1 reaches 0).
		currentDelay = 1.0f ;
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
		
		animation["idle"].layer = 1 ;
		animation["walk"].layer = 2 ;
		animation["walk"].speed = 1 ;
		animation["attack"].layer = 3 ;
		animation["dead"].layer = 5 ;
		animation["dead"].speed = 0.5f ; 	
	}
	
	// Update is called once per frame
	void Update () {		
		// Chasing runs only at a time scale of exactly 1; once dead, the agent and collider are
		// switched off every frame.
		if(isLive == true && Time.timeScale == 1f) //@ 살아있을 때만 추적
			TargetAttack() ;
		else if(isLive == false){
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
		}		
	} // update function	
	
	public void TargetAttack(){
		// target rotation
		transform.rotation = Quaternion.Slerp(transform.rotation, 
						Quaternion.LookRotation(target.transform.position - transform.position),
						Time.smoothDeltaTime * 5);			
		
		// distance
		float distance = Vector3.Distance(target.transform.position, transform.position);
		
		// attackDistance has no default, so it comes from the inspector; at 0 this branch is never
		// taken and the enemy only walks.
		if(distance < attackDistance){
			
			currentDelay-- ;
			if(currentDelay <= 0){		
				// The cooldown resets at once, while the shot itself comes half a second later in
				// Shooting.
				StartCoroutine(Shooting()) ;
				currentDelay = maxDelay ;	
			}
							
		} else { // walk
				animation.CrossFade("walk");			
				transform.position += (target.transform.position - transform.position).normalized *moveSpeed *Time.deltaTime;
		}  //else
		
	} // targetattack
	
	/// <summary>
	/// Stops walk and crossfades to attack, waits 0.5 s, and fires only if the enemy is still alive
	/// after the wait.
	/// </summary>
	IEnumerator Shooting(){
		
		animation.Stop("walk");
		animation.CrossFade("attack");
		yield return new WaitForSeconds(0.5f);
		if(isLive) Fire() ;
		
	} //IEnumerator    
	
	void Fire() { // 몬스터 공격 구현
		if(MenuMgr.isEffectSound) audio.PlayOneShot(_attackSound) ;
		Rigidbody newBullet = (Rigidbody)Instantiate(enemyBullet);
		newBullet.transform.position = launcherPoint.transform.position;
		// TransformDirection turns the local (0, 0, bulletSpeed) into world space, so the bullet
		// flies along launcherPoint's forward axis at bulletSpeed, 30 units per second by default.
		newBullet.velocity = launcherPoint.transform.TransformDirection(new Vector3(0, 0, bulletSpeed));
	}
	
	void OnCollisionEnter(Collision col){
		// isLive keeps a dying enemy from being hit and counted again before Update disables its
		// collider.
		if(col.transform.tag == "playerBullet" && isLive) {
			iTween.ColorTo(gameObject, iTween.Hash("r",20, "time",0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r",20, "time",0.02, "delay",0.02));
			if(MenuMgr.isEffectSound) audio.PlayOneShot(_hurtSound) ;
			enemyHp -= PlayerBulletScript.bulletDamage ;
			if(enemyHp <= 0) {
				isLive = false;
				DeadEnemy() ;
				// currentEnemy counts kills toward the manager's next wave and is reset there;
				// totalKill keeps growing for records and achievements.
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
				// With 0 to 99: 81 to 99 drops item 0, 61 to 80 item 1, 41 to 60 item 2, 0 to 9
				// item 3 (placed higher, at 0.9), and 10 to 40 drops nothing, so _dropItem needs
				// four entries.
				if(dropRandNum > 80) { // 버터 생산
					GameObject butter = Instantiate(_dropItem[0]) as GameObject ;
					butter.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
				else if(dropRandNum > 60) { // 체력팩 생산
					GameObject butter = Instantiate(_dropItem[1]) as GameObject ;
					butter.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
				else if(dropRandNum > 40) { // 보호막 생산
					GameObject butter = Instantiate(_dropItem[2]) as GameObject ;
					butter.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
				}
				else if(dropRandNum < 10) { // 점프력 강화
					GameObject butter = Instantiate(_dropItem[3]) as GameObject ;
					butter.transform.position = new Vector3(transform.position.x, 0.9f, transform.position.z);
				}
			}
		}
	}
		
	/// <summary>
	/// For each i from 0 to 7, an exact match of totalKill against killAchievNumber[i], with saved
	/// panel i not yet at i + 1, stores i + 1 and triggers ShowAchievement on the manager.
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
		// Removal waits three seconds, leaving time for the half-speed dead clip set in Start.
		Destroy(gameObject, 3);
	} // DeadEnemy
	
} // class
