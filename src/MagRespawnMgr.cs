/*
 * Spawns magazine pickups at random child points of SpawnPoints_Mag, one roughly every 10 s while
 * fewer than maxRespawnNum have been counted.
 */
using UnityEngine;
using System.Collections;

public class MagRespawnMgr : MonoBehaviour {

	public Transform[] spawnPoint;

	public GameObject _dropMag;
	public int maxRespawnNum = 3;
	public int currentRespawnNum;

	float respawnDelay;
	float maxDelay = 10f;

	public float startTime;

	void Start ()
	{
		spawnPoint = GameObject.Find("SpawnPoints_Mag").GetComponentsInChildren<Transform>();
	}
	void Update ()
	{
		startTime += Time.deltaTime;

		respawnDelay += Time.deltaTime;

		if (respawnDelay > maxDelay)
		{
			respawnDelay = 0;

			if (currentRespawnNum < maxRespawnNum)
			{
				MakeMag();
			}
		}
	}

	void MakeMag()
	{
		StartCoroutine(CreateMag());
	}

	IEnumerator CreateMag()
	{
		// Index 0 is skipped because GetComponentsInChildren includes the parent's own Transform;
		// with four children Length is 5 and Random.Range returns 1-4.
		int index = Random.Range(1, spawnPoint.Length);
		Instantiate(_dropMag, spawnPoint[index].position, Quaternion.identity);

		currentRespawnNum++;

		// Holds the count at the maximum.
		if (currentRespawnNum >= maxRespawnNum)
		{
			currentRespawnNum = maxRespawnNum;
		}

		yield return null;
	}
}
