/*
 * Each frame it moves this object over the object named SKY3, taking that object's x and z but
 * keeping its own height.
 */
using UnityEngine;

public class miniMap: MonoBehaviour {

    public Transform target;
	void Start () {
        target = GameObject.Find("SKY3").transform;
	}

    void Update()
    {
        transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);
    }
}
