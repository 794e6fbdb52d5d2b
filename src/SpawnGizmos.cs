/*
 * Draws a red sphere of radius 0.5 at this object's position in the editor.
 */
using UnityEngine;

public class SpawnGizmos : MonoBehaviour {
	
	private Transform tr;
	private float radias = 0.5f;
	void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, radias);
	}	
}
