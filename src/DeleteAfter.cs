using UnityEngine;

public class DeleteAfter : MonoBehaviour {

	public float destroyAfter = 5.0f;
	private float timer = 0.0f;
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;

		// Compares with >=, so a destroyAfter of zero or less destroys on the first frame.
		if(timer >= destroyAfter)
		{
			GameObject.Destroy(this.gameObject);
		}
	}
}
