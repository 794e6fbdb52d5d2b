/*
 * Runs a straight-walking enemy for the boss room. At start it rolls one of three equally likely
 * grades, which set its tint, hp and contact damage. While alive it moves forward every frame.
 * Player bullets drain its hp down to a three-second death animation. A deadLine contact removes
 * it at once, and touching the Player damages SKY3's SkyState and removes it.
 */
using UnityEngine;

public class FanBossRoomEnemy : MonoBehaviour {

    public float moveSpeed = 2f;
    public float rotationSpeed = 3;
    int enemyHp;

    int enemyDamage;

    public float currentDelay;
    public float maxDelay = 70f;

    float enemySpawnTime = 3f;
    float deltaSpawnTime;

    public GameObject[] _dropItem;

    private enum MOBGRADE {A, B, C }
    MOBGRADE mobGrade;

    public UISprite _uiHPSprite;

    public bool isLive = true;

   CapsuleCollider enemyCollider;

    Color red = new Color(10f, 0f, 0f, 1f);
    
    void Start()
    {
        _uiHPSprite = GameObject.Find("Sprite(HP_bar)").GetComponent<UISprite>();

        // The roll is 0..2, so each grade has a one-in-three chance.
        int rand = Random.Range(0, 3);
        if (rand == 0) { mobGrade = MOBGRADE.A; }
        if (rand == 1) { mobGrade = MOBGRADE.B; }
        if (rand == 2) { mobGrade = MOBGRADE.C; }

        // A is tinted red with 390 hp and 80 damage, B is tinted green with 330 hp and 60 damage,
        // and C keeps its colour with 200 hp and 40 damage.
        switch (mobGrade)
        {
            case MOBGRADE.A: 
                  iTween.ColorTo(this.gameObject, iTween.Hash("r", 5, "time", 0.05f));                
                  enemyHp = 390;
                  enemyDamage = 80;
                  break;

            case MOBGRADE.B:
                  iTween.ColorTo(this.gameObject, iTween.Hash("g", 5, "time", 0.05f));                 
                  enemyHp = 330;
                  enemyDamage = 60;
                  break;

            case MOBGRADE.C: 
                  enemyHp = 200;
                  enemyDamage = 40;
                  break;
        }
        enemyCollider = GetComponent<CapsuleCollider>();
       animation["idle"].layer = 1;
       animation["walk"].layer = 2;
       animation["walk"].speed = 1;
       animation["dead"].layer = 4;
       animation["dead"].speed = 0.5f;
    }

    void Update()
    {
       if(isLive)
        {
            FrontMove();
        }
       
    }

    void FrontMove()
    {
        animation.Play("walk");
        // Moves along its own forward axis, so the direction is whatever facing it spawned with.
        transform.Translate(Vector3.forward * moveSpeed  * Time.deltaTime);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "playerBullet" && isLive )
        {
            iTween.ColorTo(this.gameObject, iTween.Hash("r", 20, "time", 0.02f));
            iTween.ColorFrom(this.gameObject, iTween.Hash("r", 20, "time", 0.02f, "delay", 0.02f));
      
            // For example, with a bulletDamage of 50, a grade C mob at 200 hp falls on the fourth
            // hit.
            enemyHp -= PlayerBulletScript.bulletDamage;

            if (enemyHp <= 0)
            {
                isLive = false;
                DeadEnemy();
            }
        }

        // Not gated on isLive, so this also removes a dying mob before its 3 s timer ends.
        if (collision.transform.tag == "deadLine")
        {
            isLive = false;
            Destroy(this.gameObject);
        }

        // Contact damage is the grade's value, and the mob is removed at once without the death
        // animation.
        if(collision.transform.tag == "Player")
        {
            SkyState skyState = GameObject.Find("SKY3").GetComponent<SkyState>();
            skyState.DamageCalulate(enemyDamage);
            Destroy(this.gameObject);        
        }
    }
    void DeadEnemy()
    {
        // Turning off the collider stops further hits, deadLine and Player contacts while the
        // death animation plays.
        enemyCollider.enabled = false;
        animation.Stop("walk");
        animation.Stop("attack");
        animation.Stop("idle");
        animation.CrossFade("dead");

        Destroy(this.gameObject, 3f);
    }
}
