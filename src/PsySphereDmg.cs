/*
 * Hurts the target on a timer while it stands inside this trigger. Entering sets isDangerIn and
 * fades the caution panel in, each 2 s spent inside deals 28 damage, and leaving resets the timer
 * and fades the panel out.
 */
using UnityEngine;

public class PsySphereDmg : MonoBehaviour {
	
	public int damage = 28;
	private SkyState sky;
	
	public GameObject _cautionPanel;
	
	public bool isDangerIn = false;
	
	float damageDelay = 2f;
	float timeLeft;
	
	// Use this for initialization
	void Start () {
		sky = GameObject.Find("SKY3").GetComponent<SkyState>();
		
		TweenAlpha.Begin(_cautionPanel, 0f, 0f);
		_cautionPanel.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		if(!isDangerIn)
		{
			return;
		}
		TriggerInCharacter();
	}
		
	void OnTriggerEnter (Collider col) 
	{
		if (col.transform.tag == "Player")  
		{
			isDangerIn = true;
			TweenAlpha.Begin(_cautionPanel, 1f, 1f);
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.transform.tag == "Player")
		{
			isDangerIn = false;
			// Resetting here means a re-entry waits a full two seconds before the next hit.
			timeLeft = 0f;
			TweenAlpha.Begin(_cautionPanel, 1f, 0f);
		}
	}
	
	
	void TriggerInCharacter()
	{
		timeLeft += Time.deltaTime;
		
		if(timeLeft >= damageDelay)
		{
			timeLeft = 0f;
			sky.DamageCalulate(damage);	// 피해입히기
		}
	}
}
