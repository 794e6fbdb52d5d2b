using UnityEngine;

/// <summary>
/// Slows the boss for 5 seconds after a bullet hits this leg; more hits keep it slowed.
/// </summary>
public class KingEnemyLeg : MonoBehaviour {
	
	KingEnemy kingEnemy;			// 킹에너미의 무브스피드를 조정하기 위한 참조
	Animation kingEnemyAni;

	bool isSlowMove;   // 킹에너미의 발이 맞았을 때 속도를 느리게 해주는 부울값
	float maxDelay = 5f;	// 맞았을 때 최고 유지시간
	float currentDelay;		// 만났을 때 맞은 시간을 카운트해주는 변수값
	float slowSpeed = 0.8f;		// 느려졌을 때의 스피드
	float kingEnemySpeed;	// 킹 에너미의 원래 스피드
	/// <summary>
	/// Holds the speed read at Start, and this is what gets restored when the slow ends.
	/// </summary>
	float currentSpeed; 	// 현재 킹에너미의 스피드
	void Start () 
	{
		kingEnemy = GameObject.Find("Orc").GetComponent<KingEnemy>();
		kingEnemyAni = GameObject.Find("Orc").GetComponent<Animation>();
		kingEnemySpeed = kingEnemy.moveSpeed;    // 킹에너미의 원래 스피드를 외부에서 확인해서 킹에너미 스텟에 대입
		currentSpeed = kingEnemySpeed;    // 현재 스피드는 원래 스피드값과 일치 
	}
	
	void Update () 
	{
		if(isSlowMove == false)
		{
			return;
		}
		// The timer is not reset by a new hit, so a hit late in the window only gets the time
		// left.
		currentDelay += Time.deltaTime;
		
		if(currentDelay >= maxDelay)
		{
			isSlowMove = false;
			currentDelay = 0;
			// Resets to the speed from Start, overwriting any change made to moveSpeed since then.
			kingEnemy.moveSpeed = currentSpeed;
			kingEnemyAni["walk"].speed = 1.0f;
		}
	}
	
	
	void OnCollisionEnter(Collision col)
	{
		if(col.transform.tag == "playerBullet")
		{
			iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));
			
			isSlowMove = true;
			
			// Sets a fixed speed of 0.8 rather than a fraction, so the slow is the same at any
			// base speed.
			kingEnemy.moveSpeed = slowSpeed;
			kingEnemyAni["walk"].speed = 0.6f;
		}
	}
}
