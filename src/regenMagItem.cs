using UnityEngine;

/// <summary>
/// Drops a copy of _dropMag every maxDelay seconds (30 by default) at a random spot, until
/// maxDropMag have been dropped.
/// </summary>
public class regenMagItem : MonoBehaviour
{
    public GameObject _dropMag;
    private float respawnDelay;
    public int maxDropMag = 3;
    int currentDropMag;
    private float maxDelay = 30;
    
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        respawnDelay += Time.deltaTime;
        if (respawnDelay >= maxDelay && currentDropMag < maxDropMag)
        {
            respawnDelay = 0f;
            RespawnMag();
        }
	}

    void RespawnMag()
    {
        GameObject magInst = Instantiate(_dropMag) as GameObject;
        currentDropMag++;
        float x = Random.Range(-25f, 25f);
        float z = Random.Range(-25f, 25f);
        // Height is fixed at 1 and x and z each fall in -25..25, so drops land in a 50 by 50
        // square around the world origin.
        magInst.transform.position = new Vector3(x, 1f, z); 
    }
}
