using UnityEngine;

/// <summary>
/// Holds the menu's sound switches, read by every scene.
/// </summary>
public class MenuMgr : MonoBehaviour {

	public static bool isBgSound = true;
	public static bool isEffectSound = true;
}
