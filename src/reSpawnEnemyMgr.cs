/*
 * Runs the survival waves. Once the mission object reports the wave has started, it spawns an
 * enemy about every four seconds at a random spot until the wave's quota is used up, drawing the
 * last one or two spawns from the boss prefabs. Enemies report kills back into currentEnemy and
 * totalKill. When kills reach the quota, a coroutine pauses spawning, raises the wave, grows the
 * quota and adds mission time. The class also shows the counters on labels and plays the
 * achievement popup with its coin bonus.
 */
using UnityEngine;
using System.Collections;

public class reSpawnEnemyMgr : MonoBehaviour {
	
	public GameObject[] _enemy ;
	
	public GameObject[] _bossEnemy ;
	
	public GameObject _achievement ;
	
	
	/// <summary>
	/// Enemies spawned this wave; it is clamped to maxRespawnNum and reset by WaveLevelUp.
	/// </summary>
	public int currentRespawnNum = 0 ; //@ 좀비가 생성된 개수
	private int maxRespawnNum = 5 ; 
	private float respawnDelay = 0 ;
	private float maxDelay = 4 ;
	/// <summary>
	/// Seconds of active waves so far; each enemy reads it at spawn to pick its strength tier.
	/// </summary>
	public float startTime = 0 ;  // 웨이브 업시 좀비 스폰유지시간
	
	public UILabel waveCount ;
	private int currentWaveLevel = 1 ;
	private int maxWaveLevel = 20 ;
	
	public UILabel waveNumLabel ;
	public UILabel currentKillLabel ;
	public UILabel maxKillLabel ;
	public UILabel totalKillLabel ;
	public UILabel enemyKillNumLabel ;
	
	public UILabel achievKillLabel ;
	public UILabel achievBonusLabel ;
	/// <summary>
	/// Parallel arrays indexed 0 to 7: killAchievNumber[i] is the total-kill count for achievement
	/// i, and bonusButter[i] is its coin reward.
	/// </summary>
	public int[] killAchievNumber ;
	public int[] bonusButter ;
	
	public int currentEnemy ; // respawn시 초기화되는 킬 수 ,   maxRespawnNum 에 도달하면 웨이브 업 
	public int totalKill ; // 계속 유지되는 킬 수 
	public int bestTotalKill ;
	
	private bool isWaveComplate = false ;
	
	private SurvivalMission survivalMission ;
	
	private SurvivalMission missionTime ;
	
	// Use this for initialization
	void Start () {
		
		EncryptedPlayerPrefs.keys = new string[] {
         	"KEY_PLACEHOLDER_1",
         	"KEY_PLACEHOLDER_2",
         	"KEY_PLACEHOLDER_3",
         	"KEY_PLACEHOLDER_4",
         	"KEY_PLACEHOLDER_5" };			
		
		waveCount = GameObject.Find("Label(Wave)").GetComponent<UILabel>();
		survivalMission = GameObject.Find("__Mission").GetComponent<SurvivalMission>() ;
		missionTime = GameObject.Find("__Mission").GetComponent<SurvivalMission>() ;
		
		waveCount.enabled = false ;
		
		// Fades the popup to transparent right away so it stays hidden until ShowAchievement.
		TweenAlpha.Begin(_achievement, 0.1f, 0);
	} //

	void Update () {			
		if(!survivalMission.isWaveStart) 
			return;
		
		// Both timers advance only while the wave flag is set.
		startTime += Time.deltaTime;
		respawnDelay += Time.deltaTime ;
		
		if(respawnDelay > maxDelay ) {
			respawnDelay = 0 ;     // 리젠시 초기화지점.
			// StartCoroutine runs WaveLevelUp up to its first yield at once, so isWaveComplate is
			// already true and currentEnemy already 0 when the spawn check below runs.
			if(currentEnemy >= maxRespawnNum )
				StartCoroutine (WaveLevelUp()) ; //## for specific wait	
			
			if(currentRespawnNum < maxRespawnNum && !isWaveComplate){
				
				// 5레벨 이상일 때는 부분적으로 대형 몬스터를 스폰
				if(currentWaveLevel >= 5) {
					// With a quota of 15 at wave 5, spawn indices 13 and 14 (the last two) are
					// bosses; at wave 1 with a quota of 5, only index 4 is.
					if(currentRespawnNum == maxRespawnNum -2 || currentRespawnNum == maxRespawnNum -1)//보스적군 0 , 1 위치값
						ReSpawnBoss() ; //@ 대형 몬스터 스폰	
					else
						ReSpawnEnemy() ; //@ 기본 몬스터 스폰
				}
				else { 	
					// 5레벨 이하일 때는 기본 몬스터
					if(currentRespawnNum == maxRespawnNum -1 ) //보스적군 0 , 1 위치값
						ReSpawnBoss() ; //@ 대형 몬스터 스폰	
					else
						//@ 5레벨 이하일 때는 기본 몬스터			
						ReSpawnEnemy() ; //@ 기본 몬스터 스폰
				}
			} 			
		}      
	}
	
	void ReSpawnEnemy(){
		//@ 웨이브 레벨하나씩 증가되는 시점에서 소환되는 몬스터 부분
		
		GameObject respawnEnemy ;		
		// Picks a random spot in a 36 by 36 square centred on the origin, at height 0.
		float respawnPos_x = Random.Range(-18f, 18f); 
		float respawnPos_z = Random.Range(-18f, 18f); 		

		// Creates at most one enemy: the prefab whose index is currentWaveLevel - 1.
		for(int i=0 ; i < _enemy.Length ; i++)
		{
			if(currentWaveLevel == i + 1) {
				respawnEnemy = Instantiate(_enemy[i]) as GameObject; 
				respawnEnemy.transform.position = new Vector3(respawnPos_x,0f,respawnPos_z); 				
			}
		}

		currentRespawnNum ++ ;
		if(currentRespawnNum >= maxRespawnNum) currentRespawnNum = maxRespawnNum ; 
	} //
	
	 
		void ReSpawnBoss(){
			
		GameObject respawnEnemy ;
		int randBossEnemy = 0;
		// randnum
		float respawnPos_x = Random.Range(-18f, 18f); 
		float respawnPos_z = Random.Range(-18f, 18f); 		
		
		// instantiate
		for(int i=0 ; i < _bossEnemy.Length ; i++)
		{
			if(currentWaveLevel == i + 1) {
				respawnEnemy = Instantiate(_bossEnemy[i]) as GameObject; 
				respawnEnemy.transform.position = new Vector3(respawnPos_x,0f,respawnPos_z); 				
			}
		}

		currentRespawnNum ++ ;
		if(currentRespawnNum >= maxRespawnNum) currentRespawnNum = maxRespawnNum ; 
	} //
	
	
	/// <summary>
	/// Refreshes the counter labels on every GUI event, so they follow changes made by enemies
	/// without extra calls.
	/// </summary>
	void OnGUI() {
		waveNumLabel.text = currentWaveLevel.ToString() ;
		currentKillLabel.text = currentEnemy.ToString() ;
		maxKillLabel.text = maxRespawnNum.ToString() ;
		totalKillLabel.text = totalKill.ToString() ;
		enemyKillNumLabel.text = totalKill.ToString() ;
	}
	
	// 다른 클래스 SurvivalEnemy에서 업적 조건 달성시 Send
	public IEnumerator ShowAchievement() { 		
		achievKillLabel.text = totalKill.ToString() + "  kills";
		
		// Only the first threshold equal to totalKill pays out; its bonus is added to the coin
		// total and saved.
		if(totalKill == killAchievNumber[0]){ 
			achievBonusLabel.text = "+ " +bonusButter[0].ToString();
			ButterCoin.Instance().myButter += bonusButter[0] ;
			EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter) ;
		}
		else if(totalKill == killAchievNumber[1]){ 
			achievBonusLabel.text = "+ " +bonusButter[1].ToString();
			ButterCoin.Instance().myButter += bonusButter[1]  ;
			EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter) ;
		}
		else if(totalKill == killAchievNumber[2]){ 
			achievBonusLabel.text = "+ " +bonusButter[2].ToString();
			ButterCoin.Instance().myButter += bonusButter[2]  ;
			EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter) ;
		}
		else if(totalKill == killAchievNumber[3]){ 
			achievBonusLabel.text = "+ " +bonusButter[3].ToString();
			ButterCoin.Instance().myButter += bonusButter[3]  ;
			EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter) ;

		}
		else if(totalKill == killAchievNumber[4]){ 
			achievBonusLabel.text = "+ " +bonusButter[4].ToString();
			ButterCoin.Instance().myButter += bonusButter[4]  ;
			EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter) ;
		
		}
		else if(totalKill == killAchievNumber[5]){ 
			achievBonusLabel.text = "+ " +bonusButter[5].ToString();
			ButterCoin.Instance().myButter += bonusButter[5]  ;
			EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter) ;
		}
		else if(totalKill == killAchievNumber[6]){ 
			achievBonusLabel.text = "+ " +bonusButter[6].ToString();
			ButterCoin.Instance().myButter += bonusButter[6]  ;
			EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter) ;
		
		}
		else if(totalKill == killAchievNumber[7]){ 
			achievBonusLabel.text = "+ " +bonusButter[7].ToString();
			ButterCoin.Instance().myButter += bonusButter[7] ;
			EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter) ;
		}
		
		// The popup fades in over 1 s and is held until 3 s have passed, then fades out over 2 s
		// and is deactivated, five seconds in all.
		TweenAlpha.Begin(_achievement, 1, 1);
		NGUITools.SetActive(_achievement, true) ;
											
		yield return new WaitForSeconds(3.0f);
		
		TweenAlpha.Begin(_achievement, 2, 0);
		
		yield return new WaitForSeconds(2.0f);
		NGUITools.SetActive(_achievement, false) ;
		
	} //

	/// <summary>
	/// Holds spawning for one second, then raises the wave. Even waves add 5 to the quota (5, then
	/// 10 at wave 2 and 15 at wave 4), and each wave adds 60 s to the mission timer.
	/// </summary>
	IEnumerator WaveLevelUp() { // 간격 단절하며 웨이브 레벨 올린다!
		
		isWaveComplate = true ;
		currentEnemy = 0 ;
		currentRespawnNum = 0 ;
		
		// 휴식 시간
		yield return new WaitForSeconds(1);
		
		// 웨이브 레벨 상승
		currentWaveLevel = currentWaveLevel + 1 ;
		
		// 웨이브 생성(마리수) 증가
		if(currentWaveLevel % 2 == 0)
			maxRespawnNum = maxRespawnNum + 5 ;
		
		// 시간 업
		missionTime.timeLeft = missionTime.timeLeft + 60 ;
		
		// The Wave label shows for two seconds before spawning resumes.
		waveCount.enabled = true ;
		waveCount.text = "Wave " + currentWaveLevel.ToString() ;
		
		yield return new WaitForSeconds(2);
		isWaveComplate = false ;
		waveCount.enabled = false ;		
	}
	
} //
