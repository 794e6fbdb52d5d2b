using UnityEngine;

/// <summary>
/// Holds the chosen character, 1 to 13, whose skin MaterialSet puts on.
/// </summary>
public class CharacterSelectMgr : MonoBehaviour {

	public static int characterNumber = 1;
}
