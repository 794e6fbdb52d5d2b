/*
 * Gives each dropped cube a random texture with matching hit points and damage, places a shadow
 * copy just above the ground under its start position, and lets player bullets wear the hit points
 * down until gravity is switched on so the cube falls.
 */
using UnityEngine;

public class DropCube : MonoBehaviour {

    Rigidbody rig;
    public int cubeHP;
    public int cubeDamage;
    Material mat;
    public Texture[] _texture;
    public GameObject _shadow;
    Transform trans;

    void Start()
    {
        rig = GetComponent<Rigidbody>();
        mat = transform.renderer.material;
        trans = GetComponent<Transform>();
        GameObject _shadow1 = (GameObject)Instantiate(_shadow);
        _shadow1.transform.position = new Vector3(trans.transform.position.x, 0.001f, trans.transform.position.z);
        // The switch only sets stats for indices 0 to 2, so with more than three textures a higher
        // pick keeps the hit points and damage set in the inspector.
        int cubeType = Random.Range(0, _texture.Length);
        mat.mainTexture = _texture[cubeType];
        switch(cubeType)
        {
            case 0: cubeHP = 30;
                cubeDamage = 100;
                break;
            case 1: cubeHP = 60;
                cubeDamage = 150;
                break;
            case 2: cubeHP = 100;
                cubeDamage = 200;
                break;
        }
    }


    void OnCollisionEnter(Collision col)
    {
        if(col.transform.tag == "playerBullet")
        {
            cubeHP -= PlayerBulletScript.bulletDamage;
            // Hit points can go below zero, and every hit at zero or below sets the same gravity
            // flag again.
            if(cubeHP <= 0)
            {
                rig.useGravity = true;
            }
        }
    }
}
