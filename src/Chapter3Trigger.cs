/*
 * Turns on the assigned door object the first time a Player-tagged collider enters this trigger;
 * later entries do nothing.
 */
using UnityEngine;

public class Chapter3Trigger : MonoBehaviour {
		
	public GameObject _closeDoor ;
	int triggerCount = 0 ;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider col) {
		if(col.transform.tag == "Player") {
			triggerCount ++;
			if(triggerCount == 1) {
				_closeDoor.SetActive(true) ;			
			}
		}
	}	
}
