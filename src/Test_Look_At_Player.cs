using UnityEngine;

/// <summary>
/// Turns this object to face the player every frame.
/// </summary>
public class Test_Look_At_Player : MonoBehaviour {

	private GameObject findPlayer;
	// Use this for initialization
	void Start () {
		findPlayer = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.transform.LookAt(findPlayer.transform);
	}
}
