/*
 * Sets isTriggered once any collider tagged Player enters it.
 */
using UnityEngine;

public class WallTrigger : MonoBehaviour {
	public bool isTriggered;
	
	
	void OnTriggerEnter(Collider other) {
		    if(other.gameObject.tag == "Player") 
			{
			isTriggered = true;
			}
	}
}
