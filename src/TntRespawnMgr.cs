using UnityEngine;

/// <summary>
/// On "__MakeTnt": how many TNT crates stand now; ExplosionBox sets it back to 0 when one bursts.
/// </summary>
public class TntRespawnMgr : MonoBehaviour {

	public int currentRespawnNum;
}
