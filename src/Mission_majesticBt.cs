/*
 * Spawns one majestic butter at a random preset spot once the mission's enemy count reaches its
 * maximum. Each frame, Update reads both counts from the Mission component on __Mission.
 * CreateButter uses createOne so that only its first call instantiates anything.
 */
using UnityEngine;

public class Mission_majesticBt : MonoBehaviour {

    public GameObject _majesticButter;
    int createOne;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame

	void Update () {
        int currentEnemy = GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy;
        int maxEnemy = GameObject.Find("__Mission").GetComponent<Mission>().maxEnemy;

        if (currentEnemy == maxEnemy)
        {
            CreateButter();
        }
	}
    void CreateButter()
    {
        // createOne grows on every call while the counts match; only the first call, when it
        // equals 1, passes the test below.
        createOne++;
        if (createOne < 2)
        {
            GameObject butterIns = Instantiate(_majesticButter) as GameObject;
            // The integer Random.Range excludes its upper bound, so i is 0 to 5 and picks one of
            // the six respawnButterPos objects.
            int i = Random.Range(0, 6);
            if (i == 0)
            {
                butterIns.transform.position = GameObject.Find("respawnButterPos1").transform.position;
            }
            else if (i == 1)
            {
                butterIns.transform.position = GameObject.Find("respawnButterPos2").transform.position;
            }
            else if (i == 2)
            {
                butterIns.transform.position = GameObject.Find("respawnButterPos3").transform.position;
            }
            else if (i == 3)
            {
                butterIns.transform.position = GameObject.Find("respawnButterPos4").transform.position;
            }
            else if (i == 4)
            {
                butterIns.transform.position = GameObject.Find("respawnButterPos5").transform.position;
            }
            else if (i == 5)
            {
                butterIns.transform.position = GameObject.Find("respawnButterPos6").transform.position;
            }
        }
    }
}
