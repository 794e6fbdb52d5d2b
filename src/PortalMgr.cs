using UnityEngine;

/// <summary>
/// The boss portal on "Portal_boss": the Player's first entry starts the boss animation, shown by
/// the _bossVideo object (the VideoPlayer), which calls SkipAnimation when it has played.
/// </summary>
public class PortalMgr : MonoBehaviour {

	public static bool isBossAniPlay = false;
	public GameObject _bossVideo;
	int triggerCount = 0;

	void OnTriggerEnter(Collider col) {
		if (col.transform.tag == "Player") {
			triggerCount++;
			// Only the first entry starts the animation; later entries just keep counting.
			if (triggerCount == 1) {
				isBossAniPlay = true;
				_bossVideo.SetActive(true);
			}
		}
	}

	public void SkipAnimation() {
		isBossAniPlay = false;
	}
}
