/*
 * Copies, each frame, whether any camera currently renders this object.
 */
using UnityEngine;

public class Goal_IsLookingAt : MonoBehaviour 
{

	public bool isVisible;


	void Update ()
	{
		if(renderer.isVisible == true)
		{
			isVisible = true;
		}
		else
		{
			isVisible = false;
		}
	
	}
}
