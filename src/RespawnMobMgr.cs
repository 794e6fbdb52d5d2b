using UnityEngine;

/// <summary>
/// On "__BossWaveMobs": every 10 s, while fewer than maxRespawnNum mobs live, makes a BossMobs
/// from _mob at a random spawn point; each BossMobs takes itself off once on death.
/// </summary>
public class RespawnMobMgr : MonoBehaviour {

	public Transform[] spawnPoint;

	public GameObject _mob;
	public int maxRespawnNum = 3;
	public int currentRespawnNum;

	float respawnDelay;
	float maxDelay = 10f;

	void Update ()
	{
		respawnDelay += Time.deltaTime;

		// The timer resets whether or not a mob is made, as MagRespawnMgr's does.
		if (respawnDelay > maxDelay)
		{
			respawnDelay = 0;

			if (currentRespawnNum < maxRespawnNum)
			{
				int index = Random.Range(0, spawnPoint.Length);
				Instantiate(_mob, spawnPoint[index].position, Quaternion.identity);
				currentRespawnNum++;
			}
		}
	}
}
