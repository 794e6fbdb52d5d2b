/*
 * Moves an enemy toward the object named "Player". Each frame it turns to face the target and
 * closes in at 2 units per second until it is within 10 units. From there a frame-counted delay
 * runs down and resets. Player bullets take off 10 hp per hit, and at zero the enemy is destroyed
 * and may drop one of three items. WayPointMove, Search and Attack are alternative movement and
 * detection steps that use the same target and delay fields.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    public float moveSpeed = 3f;
    public float rotationSpeed = 3;
    public GameObject wayPoint0;
    public GameObject wayPoint1;
    public int enemyHp = 40;

    /// <summary>
    /// False while heading to wayPoint0 and true while heading to wayPoint1; it flips on arrival,
    /// so the enemy patrols back and forth.
    /// </summary>
    bool isWayPoint = false;
    bool isSearch = true;

    public GameObject target;

    /// <summary>
    /// Counts frames, not seconds: with maxDelay 70, it wraps every 70 frames while in range.
    /// </summary>
    public float currentDelay;
    public float maxDelay = 70f;

    float enemySpawnTime = 3f;
    float deltaSpawnTime;

    public GameObject[] _dropItem;

    void Start()
    {
        currentDelay = maxDelay;

        target = GameObject.Find("Player");

    }

    void Update()
    {    
        TargetAttack();
    }

    void WayPointMove()
    {
        if (!isWayPoint)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(wayPoint0.transform.position - transform.position), Time.smoothDeltaTime * rotationSpeed);
            transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);
            
            // Arrival is within 0.5 units. A larger moveSpeed relative to rotationSpeed can make
            // the enemy circle the point instead of reaching it.
            if (Vector3.Distance(transform.position, wayPoint0.transform.position) <= 0.5f)
            {
                isWayPoint = true;
            }
        }
        else
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(wayPoint1.transform.position - transform.position), Time.smoothDeltaTime * rotationSpeed);
            transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);

            if (Vector3.Distance(transform.position, wayPoint1.transform.position) <= 0.5f)
            {
                isWayPoint = false;
            }
        }
    }

    void Search()
    {
        float dis = Vector3.Distance(target.transform.position, transform.position);

        // Detection is at 18 units or closer; Attack sets isSearch back to true beyond 18, so 18
        // is the boundary in both directions.
        if (dis <= 18)
        {
            isSearch = false;
        }
    }

    void Attack()
    {
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 5);

        float dis = Vector3.Distance(target.transform.position, transform.position);

        if (dis > 18)
        {
            isSearch = true;
        }
        else
        {
            // Inside 10 units it holds its position and only counts down; from 10 to 18 it
            // advances at 2 units per second.
            if (dis < 10)
            {
                currentDelay--;
                if (currentDelay <= 0)
                {
                    currentDelay = maxDelay;
                }
            }
            else
            {
                transform.position += (target.transform.position - transform.position).normalized * 2 * Time.deltaTime;
            }
           
        }
    }

    public void TargetAttack()
    {
        // Turns at a fixed rate factor of 5, not rotationSpeed.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 5);

        float dis = Vector3.Distance(target.transform.position, transform.position);

       
            if (dis < 10)
            {
                currentDelay--;
                if (currentDelay <= 0)
                {
                    currentDelay = maxDelay;
                }
            }
            else
            {
                transform.position += (target.transform.position - transform.position).normalized * 2 * Time.deltaTime;
            }
        
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "playerBullet")
        {
            iTween.ColorTo(this.gameObject, iTween.Hash("r", 20, "time", 0.05f));
            iTween.ColorFrom(this.gameObject, iTween.Hash("r", 20, "time", 0.05f, "delay", 0.05f));


            // Each bullet takes a fixed 10 hp, so the default 40 hp falls after 4 hits.
            enemyHp -= 10;

            if (enemyHp <= 0)
            {
                // Destroy takes effect at the end of the frame, so the drop below can still read
                // this object's position.
                Destroy(this.gameObject);

                // The roll is 0..99. 81–99 gives item 0, 61–80 item 1, 41–60 item 2, and 0–40
                // nothing. _dropItem needs three entries.
                int dropRate = Random.Range(0, 100);

                if (dropRate > 80)
                {
                    GameObject item = Instantiate(_dropItem[0]) as GameObject;
                    item.transform.position = gameObject.transform.position;
                 }
                else if (dropRate > 60)
                {
                    GameObject item = Instantiate(_dropItem[1]) as GameObject;
                    item.transform.position = gameObject.transform.position;
                }
                else if (dropRate > 40)
                {
                    GameObject item = Instantiate(_dropItem[2]) as GameObject;
                    item.transform.position = gameObject.transform.position;
                }
            }
        }
    }
}
