using UnityEngine;

/// <summary>
/// On "__BossWaveMobs": how many boss-wave mobs live now; each BossMobs takes itself off once on
/// death.
/// </summary>
public class RespawnMobMgr : MonoBehaviour {

	public int currentRespawnNum;
}
