using UnityEngine;

/// <summary>
/// Holds the play mode: true for the story stages, false for survival.
/// </summary>
public class EquipMgr : MonoBehaviour {

	public static bool isStoryMode;
}
