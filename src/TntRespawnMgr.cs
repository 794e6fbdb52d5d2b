using UnityEngine;

/// <summary>
/// On "__MakeTnt": every 10 s, while fewer than maxRespawnNum crates stand, makes a TNT crate from
/// _tnt at its own position; ExplosionBox sets the count back to 0 when one bursts.
/// </summary>
public class TntRespawnMgr : MonoBehaviour {

	public GameObject _tnt;
	public int maxRespawnNum = 1;
	public int currentRespawnNum;

	float respawnDelay;
	float maxDelay = 10f;

	void Update ()
	{
		respawnDelay += Time.deltaTime;

		// The timer resets whether or not a crate is made, as MagRespawnMgr's does.
		if (respawnDelay > maxDelay)
		{
			respawnDelay = 0;

			if (currentRespawnNum < maxRespawnNum)
			{
				Instantiate(_tnt, transform.position, Quaternion.identity);
				currentRespawnNum++;
			}
		}
	}
}
