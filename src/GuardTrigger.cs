/*
 * Tracks whether a Player-tagged collider is inside this trigger. Guard reads isTriggered before
 * its line-of-sight raycast.
 */
using UnityEngine;

public class GuardTrigger : MonoBehaviour {

	public bool isTriggered;

	void OnTriggerEnter(Collider other)
	{
		if( other.gameObject.tag == "Player")
		{
			isTriggered = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if( other.gameObject.tag == "Player")
		{
			isTriggered = false;
		}
	}
}
