using UnityEngine;

/// <summary>
/// Crate that takes bullet damage and bursts at 0 HP, resetting TntRespawnMgr's count.
/// </summary>
public class ExplosionBox : MonoBehaviour {

    public GameObject _explosionParticle;
    TntRespawnMgr tntSpawn;
    public int hp = 300;
    bool isDead;

    void Start()
    {
        tntSpawn = GameObject.Find("__MakeTnt").GetComponent<TntRespawnMgr>();
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag == "playerBullet")
        {
            iTween.ColorTo(this.gameObject, iTween.Hash("r", 20, "time", 0.02f));
            iTween.ColorFrom(this.gameObject, iTween.Hash("r", 20, "time", 0.02f, "delay", 0.02f));

            hp -= PlayerBulletScript.bulletDamage;
        }

        // Checked on any collision, so a crate already at 0 or below bursts on its next contact of
        // any kind, once.
        if (hp <= 0 && !isDead)
        {
            Dead();
        }
    }

    void Dead()
    {
        isDead = true;
        Instantiate(_explosionParticle, transform.position, Quaternion.identity);
        // Sets the count to 0 rather than decrementing it.
        tntSpawn.currentRespawnNum = 0;
        Destroy(this.gameObject);
    }
}
