using UnityEngine;

/// <summary>
/// The boss portal on "Portal_boss": the Player entering it starts the boss animation, shown by the
/// _bossVideo object (the VideoPlayer), which calls SkipAnimation when it has played.
/// </summary>
public class PortalMgr : MonoBehaviour {

	public static bool isBossAniPlay = false;
	public GameObject _bossVideo;

	void OnTriggerEnter(Collider col) {
		if (col.transform.tag == "Player") {
			isBossAniPlay = true;
			_bossVideo.SetActive(true);
		}
	}

	public void SkipAnimation() {
		isBossAniPlay = false;
	}
}
