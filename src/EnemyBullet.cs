/*
 * Damages SKY3's SkyState when this projectile hits the Player, and destroys the projectile on
 * Player or wall contact.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour {

    bool isTestMode = false;

    public int enemyDamage = 10;
    SkyState sky;
    Transform target;

	// Use this for initialization
	void Start () {

        if (isTestMode)
        {
            enemyDamage = 0;
        }

       sky = GameObject.Find("SKY3").GetComponent<SkyState>();

       // This runs after the test-mode check, so outside story mode the damage is 16 even in test
       // mode.
       if (!EquipMgr.isStoryMode)
       {
           enemyDamage = 16;
       }
	}

    void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag == "wall")
        {
            Destroy(this.gameObject);
        }
        if (col.transform.tag == "Player")
        {
            sky.DamageCalulate(enemyDamage);
            Destroy(this.gameObject);
        }
    }
}
