/*
 * Runs a one-time spawn wave. The first Player entry into this trigger starts a 4-second timer
 * that spawns _enemy[0], [1] and [2] at the matching spawnPoint entries in turn, and the wave
 * stops after the third.
 */
using UnityEngine;
using System.Collections;

public class GeneratorWave : MonoBehaviour
{
    public Transform[] spawnPoint;
    public GameObject[] _enemy;
    int currentRespawnNum;

    public int triggerNum = 0;
    public GameObject player;

    int maxRespawnNum = 3;

    float respawnDelay;
    float maxDelay = 4f;

    bool isWaveStart = false;

    // Use this for initialization
    void Start()
    {
        player = GameObject.Find("SKY3");
    }

    // Update is called once per frame
    void Update()
    {
        if (!isWaveStart)
        { return; }

        // With a 4 s delay, spawns happen at about 4, 8 and 12 seconds after the trigger.
        respawnDelay += Time.deltaTime;

        if (respawnDelay >= maxDelay)
        {
            respawnDelay = 0;
            StartCoroutine(CreateEnemy());
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.transform.tag == "Player")
        {
            triggerNum++;
            if (triggerNum == 1)
            {
                isWaveStart = true;
            }
        }
    }
    IEnumerator CreateEnemy()
    {
        currentRespawnNum++;

        if (currentRespawnNum == 1)
        {
            Instantiate(_enemy[0], spawnPoint[0].position, Quaternion.identity);
        }
        else if (currentRespawnNum == 2)
        {
            Instantiate(_enemy[1], spawnPoint[1].position, Quaternion.identity);

        }
        else if (currentRespawnNum == 3)
        {
            Instantiate(_enemy[2], spawnPoint[2].position, Quaternion.identity);
        }

        // Capping the count at 3 and clearing isWaveStart ends the wave. Because triggerNum only
        // grows, the wave cannot restart.
        if (currentRespawnNum >= maxRespawnNum)
        {
            currentRespawnNum = maxRespawnNum;
            isWaveStart = false;
        }
        yield return null;
    }
}
