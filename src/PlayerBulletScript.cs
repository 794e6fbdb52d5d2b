using UnityEngine;

/// <summary>
/// Holds the damage each player bullet deals.
/// </summary>
public class PlayerBulletScript : MonoBehaviour {

	public static int bulletDamage = 10;
}
