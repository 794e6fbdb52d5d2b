/*
 * Drives one melee enemy that turns toward the object named SKY3 and walks straight at it, attacks
 * on a frame countdown when close, and dies from collisions. Update calls TargetAttack each frame
 * while alive and the time scale is exactly 1. An attack starts the ClubAttack coroutine, which
 * applies damage 0.7 seconds later only if the attack animation is still playing. OnCollisionEnter
 * lowers enemyHp on explosion or player-bullet hits; at zero or below it clears isLive, runs
 * DeadEnemy, raises the Mission kill count and may spawn a drop.
 */
using UnityEngine;
using System.Collections;

public class ZombieEnemy : MonoBehaviour {

    public float moveSpeed = 1.6f;
    public float rotationSpeed = 3f;
	bool isTestMode;

	public int enemyHp;
	public int enemyDamage;

	/// <summary>
	/// Counted down by one per frame while in range, so the attack interval is in frames, not
	/// seconds: 80 frames is about 1.3 s at 60 fps.
	/// </summary>
	public float maxDelay = 80f;
	public float currentDelay ;

	public GameObject target ;

    public bool isLive = true;

		public GameObject[] _dropItem;
		NavMeshAgent enemyNav;

		CapsuleCollider enemyCollider;

	public AudioSource mobAudioSource;
		public AudioClip _attackSound;
		public AudioClip _hurtSound;
		public AudioClip _dieSound;

		public AudioClip[] _shouting;
		/// <summary>
		/// Increases each frame the target is within 5 units and is not reset here, so only the
		/// first such frame can trigger a shout.
		/// </summary>
		int shoutingCount;

    void Start()
    {
		if(isTestMode)
			enemyDamage = 1;

        target = GameObject.Find("SKY3");

		mobAudioSource = GetComponent<AudioSource>();
		enemyNav = GetComponent<NavMeshAgent>();
		enemyCollider = GetComponent<CapsuleCollider> ();
		// Higher layers win in legacy Animation blending, so dead (layer 5) overrides attack, walk
		// and idle. Dead also plays at half speed.
		animation["idle"].layer = 1; 
		animation["walk"].layer = 2; 
		animation["walk"].speed = 1; 
		animation["attack"].layer = 3; 
		animation["dead"].layer = 5; 
		animation["dead"].speed = 0.5f; 
    }

    void Update()
    {
		// All behaviour halts whenever Time.timeScale is anything but exactly 1, for example 0
		// while paused. Once dead, the agent and collider are disabled every frame.
		if (isLive && (Time.timeScale == 1)) {
						TargetAttack ();
				} else if (!isLive) {
						enemyNav.enabled = false;
						enemyCollider.enabled = false;
				}
    }

    public void TargetAttack()
    {
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 5);

        float dist = Vector3.Distance(target.transform.position, transform.position);
		if(dist<5){
		
			
			shoutingCount++;
			if(shoutingCount==1){
				// Integer Random.Range excludes its upper bound, so this yields 1 or 2, a 50%
				// chance. The next call yields 1 to 9 and picks _shouting[0] to [8]. A pick past
				// the array's length plays nothing.
				int _isShoutingSound = Random.Range(1,3);
				if(_isShoutingSound==1){
					int _shoutingRandom = Random.Range(1,10);
					if(MenuMgr.isEffectSound){
						for(int i=0;i<_shouting.Length;i++){
							if(_shoutingRandom == i+1){
								audio.PlayOneShot(_shouting[i]);
							}
						}
					}
				}
			}


			
			
		}
        // Within 1.9 units the enemy stands and counts down. Otherwise it walks directly toward
        // the target by moving its transform rather than through the NavMeshAgent.
        if (dist < 1.9)
        {
            currentDelay--;
			if(currentDelay <=0){
				animation.CrossFade("attack");
			
				currentDelay = maxDelay;
				StartCoroutine(ClubAttack());
				
			}

        }
        else
        {
            animation.CrossFade("walk");
            transform.position += (target.transform.position - transform.position).normalized * moveSpeed * Time.deltaTime;
        }
    }

	IEnumerator ClubAttack(){

		// The delay lines damage up with the swing. If walk or dead has replaced the attack
		// animation in the meantime, no damage is applied.
		yield return new WaitForSeconds(0.7f);

		SkyState skyState = GameObject.Find("SKY3").GetComponent<SkyState>();
		if (animation.IsPlaying("attack"))
		{
			skyState.DamageCalulate(enemyDamage);
			if(MenuMgr.isEffectSound)
				audio.PlayOneShot(_attackSound);


		}
	}

    private void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag=="explosion" && isLive)
        {
            iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
            iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));
			if(MenuMgr.isEffectSound)
				audio.PlayOneShot(_hurtSound);
            // An explosion removes 1000 HP, killing any enemy with 1000 or less.
            enemyHp -= 1000; 
            if (enemyHp <= 0)
            {
                isLive = false;
                DeadEnemy();
                GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy++;
                GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");

								// _dropRate is 0 to 99. Values 81–99 (19%) drop item 0, 61–80
								// (20%) item 1 and 41–60 (20%) item 2. Values 0–9 (10%) drop item
								// 3, placed higher at y 0.9, and 10–40 (31%) drop nothing.
								int _dropRate = Random.Range(0,100);
								if(_dropRate>80){
									GameObject deadClone = Instantiate(_dropItem[0]) as GameObject;
									deadClone.transform.position = new Vector3(transform.position.x,0.5f,transform.position.z);
								}else if(_dropRate>60){
									GameObject deadClone = Instantiate(_dropItem[1]) as GameObject;
									deadClone.transform.position = new Vector3(transform.position.x,0.5f,transform.position.z);
								}else if(_dropRate>40){
									GameObject deadClone = Instantiate(_dropItem[2]) as GameObject;
									deadClone.transform.position = new Vector3(transform.position.x,0.5f,transform.position.z);
								}else if(_dropRate<10){
									GameObject deadClone = Instantiate(_dropItem[3]) as GameObject;
									deadClone.transform.position = new Vector3(transform.position.x,0.9f,transform.position.z);
								}
            }
           
        }

        if (col.transform.tag == "playerBullet" && isLive)
        {
            iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
            iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));
			if(MenuMgr.isEffectSound)
				audio.PlayOneShot(_hurtSound);

            enemyHp -= PlayerBulletScript.bulletDamage;
            if (enemyHp <= 0)
            {
                isLive = false;
                DeadEnemy();
                GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy++;
                GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");

								int _dropRate = Random.Range(0,100);
								if(_dropRate>80){
									GameObject deadClone = Instantiate(_dropItem[0]) as GameObject;
									deadClone.transform.position = new Vector3(transform.position.x,0.5f,transform.position.z);
								}else if(_dropRate>60){
									GameObject deadClone = Instantiate(_dropItem[1]) as GameObject;
									deadClone.transform.position = new Vector3(transform.position.x,0.5f,transform.position.z);
								}else if(_dropRate>40){
									GameObject deadClone = Instantiate(_dropItem[2]) as GameObject;
									deadClone.transform.position = new Vector3(transform.position.x,0.5f,transform.position.z);
								}else if(_dropRate<10){
									GameObject deadClone = Instantiate(_dropItem[3]) as GameObject;
									deadClone.transform.position = new Vector3(transform.position.x,0.9f,transform.position.z);
								}
            }      
        }

    }

    private void DeadEnemy()
    {
				if(MenuMgr.isEffectSound)
					audio.PlayOneShot(_dieSound);
				animation.Stop("walk");
				animation.Stop("attack");
				animation.Stop("idle");
				animation.CrossFade("dead");
				// Removal waits 3 seconds so the half-speed death animation can play.
				Destroy(gameObject,3);
       
    }



}
