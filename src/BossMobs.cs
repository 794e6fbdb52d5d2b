/*
 * Drives a boss-wave melee mob. While alive, it turns toward the SKY3 object each frame and walks
 * at it. Within 1.9 units it swings on a frame-counted cooldown, and ClubAttack damages SKY3's
 * SkyState 0.7 s later. Explosion and player-bullet collisions lower its hp, and at zero it may
 * drop one of four items. Every death, whether from damage or from Mission's bossKill flag, goes
 * through DeadEnemy, which does its work only once. Start needs "__Mission", "SKY3" and
 * "__BossWaveMobs" in the scene.
 */
using UnityEngine;
using System.Collections;

public class BossMobs : MonoBehaviour {

    Mission mission;
    RespawnMobMgr respawnMobs;

    /// <summary>
    /// Goes from 0 to 1 on each explosion contact and is reset inside the same block, so every
    /// explosion hit lands a flat 1000 damage.
    /// </summary>
    int explosionCount = 0;
   public int  enemyHp;
   public int  enemyDamage;

    /// <summary>
    /// Counts DeadEnemy calls. Update keeps calling DeadEnemy every frame once isLive is false, so
    /// only the first call does the death work.
    /// </summary>
    public int deadNum = 0;

  
    public float moveSpeed = 1.6f;
    public float rotationSpeed = 3;
    public GameObject target;
    /// <summary>
    /// Counts frames, not seconds: with maxDelay 80, a mob in range swings once every 80 frames. It
    /// starts from its field value, so a value of 0 means a swing on the first in-range frame.
    /// </summary>
    public float currentDelay;
    public float maxDelay = 80f;

    public GameObject[] _dropItem;

    public bool isLive = true;

    public NavMeshAgent enemyNav;
    public CapsuleCollider enemyCollider;

    public AudioSource mobAudioSource;
    public AudioClip _attackSound;
    public AudioClip _hurtSound;
    public AudioClip _dieSound;

    void Start()
    {
        mission = GameObject.Find("__Mission").GetComponent<Mission>();
        target = GameObject.Find("SKY3");
        mobAudioSource = GetComponent<AudioSource>();
        respawnMobs = GameObject.Find("__BossWaveMobs").GetComponent<RespawnMobMgr>();
        enemyNav = GetComponent<NavMeshAgent>();
        enemyCollider = GetComponent<CapsuleCollider>();

       // On legacy animation layers the higher layer wins, so dead (5) overrides attack (3), walk
       // (2) and idle (1).
       animation["idle"].layer = 1;
       animation["walk"].layer = 2;
       animation["walk"].speed = 2;
       animation["attack"].layer = 3;
       animation["dead"].layer = 5;
       animation["dead"].speed = 0.5f;
    }

    void Update()
    {
        // A bossKill of 1 kills every live mob through the same DeadEnemy path, so the respawn
        // count still drops once per mob.
        if(mission.bossKill ==1)
        {
            isLive = false;
        }

        // The exact comparison means any other time scale, such as a pause at 0, freezes a live
        // mob in place.
        if (isLive && Time.timeScale == 1)
        {
            TargetAttack();
        }
        else if(!isLive) 
        {
            DeadEnemy();
            enemyNav.enabled = false;
            enemyCollider.enabled = false; 
        }
    }
    public void TargetAttack()
    {
        // Here moveSpeed scales only the turn rate; the walk in the else branch uses a fixed 2
        // units per second.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * moveSpeed);

        float dis = Vector3.Distance(target.transform.position, transform.position);
        if (dis < 1.9)
        {
            currentDelay--;
            if (currentDelay <= 0)
            {
                animation.CrossFade("attack");
                currentDelay = maxDelay;
               
                StartCoroutine(ClubAttack());
            }           
        }
        else
        {
            animation.CrossFade("walk");
            transform.position += (target.transform.position - transform.position).normalized * 2 * Time.deltaTime;           
        }
    }
    
    IEnumerator ClubAttack()
    {
        // Waits for the swing to land. If DeadEnemy has stopped the attack animation in the
        // meantime, the IsPlaying check skips the damage.
        yield return new WaitForSeconds(0.7f);
        SkyState skyState = GameObject.Find("SKY3").GetComponent<SkyState>();

        if (animation.IsPlaying("attack"))
        {
            skyState.DamageCalulate(enemyDamage);

            if (MenuMgr.isEffectSound)
            {
                audio.PlayOneShot(_attackSound);
            }
        }      
    }
    void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag == "explosion" && isLive)
        {
            explosionCount++;
            if (explosionCount == 1)
            {
        
                iTween.ColorTo(this.gameObject, iTween.Hash("r", 20, "time", 0.02f));
                iTween.ColorFrom(this.gameObject, iTween.Hash("r", 20, "time", 0.02f, "delay", 0.02f));

                if (MenuMgr.isEffectSound)
                {
                    audio.PlayOneShot(_hurtSound);
                }

                enemyHp -= 1000;

                if (enemyHp <= 0)
                {
                    isLive = false;
                    DeadEnemy();

                    // The roll is 0..99. 81–99 gives item 0 (19%), 61–80 item 1 (20%), 41–60 item
                    // 2 (20%), and 0–9 item 3 at height 0.9 (10%). 10–40 drops nothing, and
                    // _dropItem needs four entries.
                    int dropRate = Random.Range(0, 100);

                    if (dropRate > 80)
                    {
                        GameObject item = Instantiate(_dropItem[0]) as GameObject;
                        item.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
                    }
                    else if (dropRate > 60)
                    {
                        GameObject item = Instantiate(_dropItem[1]) as GameObject;
                        item.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
                    }
                    else if (dropRate > 40)
                    {
                        GameObject item = Instantiate(_dropItem[2]) as GameObject;
                        item.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
                    }
                    else if (dropRate < 10)
                    {
                        GameObject item = Instantiate(_dropItem[3]) as GameObject;
                        item.transform.position = new Vector3(transform.position.x, 0.9f, transform.position.z);
                    }
                }
                explosionCount = 0;
            }
        }

        if (col.transform.tag == "playerBullet" && isLive)
        {
            iTween.ColorTo(this.gameObject, iTween.Hash("r", 20, "time", 0.02f));
            iTween.ColorFrom(this.gameObject, iTween.Hash("r", 20, "time", 0.02f, "delay", 0.02f));

            if (MenuMgr.isEffectSound)
            {
                audio.PlayOneShot(_hurtSound);
            }

            // Damage per bullet is the shared static PlayerBulletScript.bulletDamage, so any
            // change to it affects every hit.
            enemyHp -= PlayerBulletScript.bulletDamage;

            if (enemyHp <= 0)
            {
                isLive = false;
                DeadEnemy();

                int dropRate = Random.Range(0, 100);

                if (dropRate > 80)
                {
                    GameObject item = Instantiate(_dropItem[0]) as GameObject;
                    item.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
                }
                else if (dropRate > 60)
                {
                    GameObject item = Instantiate(_dropItem[1]) as GameObject;
                    item.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
                }
                else if (dropRate > 40)
                {
                    GameObject item = Instantiate(_dropItem[2]) as GameObject;
                    item.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
                }
                else if (dropRate < 10)
                {
                    GameObject item = Instantiate(_dropItem[3]) as GameObject;
                    item.transform.position = new Vector3(transform.position.x, 0.9f, transform.position.z);
                }
            }
        }

    }
    public void DeadEnemy()
    {
        deadNum++;
        if (deadNum == 1)
        {
            // Keeps RespawnMobMgr's live count matched to the mobs still standing; running this
            // more than once per mob would undercount.
            respawnMobs.currentRespawnNum--;

            if (MenuMgr.isEffectSound)
            {
                audio.PlayOneShot(_dieSound);
            }

            animation.Stop("walk");
            animation.Stop("attack");
            animation.Stop("idle");
            animation.CrossFade("dead");

            Destroy(this.gameObject, 3f);
        }
    }
}
