using UnityEngine;

/// <summary>
/// Survival mode's mission on "__Mission": starts the wave and counts its time down once a second;
/// at 0 the wave ends. reSpawnEnemyMgr adds time for each wave cleared.
/// </summary>
public class SurvivalMission : MonoBehaviour {

	public bool isWaveStart;
	public int timeLeft = 60;
	float realTime;

	void Start () {
		isWaveStart = true;
	}

	void Update () {
		if (!isWaveStart)
		{
			return;
		}
		realTime += Time.deltaTime;
		if (realTime >= 1f)
		{
			realTime = 0f;
			timeLeft--;
			if (timeLeft <= 0)
			{
				timeLeft = 0;
				isWaveStart = false;
			}
		}
	}
}
