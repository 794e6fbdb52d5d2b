using UnityEngine;

/// <summary>
/// The "Player" object's health, which normalEnemy strikes.
/// </summary>
public class playerScript : MonoBehaviour {

	public int currentHealth = 100;
}
