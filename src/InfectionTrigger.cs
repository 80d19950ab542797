/*
 * As soon as isTriggered is set, this marks the parent Servant infected and destroys itself.
 */
using UnityEngine;

public class InfectionTrigger : MonoBehaviour {

	public bool isTriggered;

void Update()
	{
	if(isTriggered == true)
	{
			this.gameObject.GetComponentInParent<Servant>().isInfected = true;
		GameObject.Destroy(this.gameObject);
	}
	}

}
