/*
 * Drives a title or death-screen object. On a title it glides toward navPoint. Otherwise it plays
 * a woosh once, enables its Animator after 3 s, and returns to scene 0 on Space, Return or a
 * click. Escape toggles fullscreen in both modes.
 */
using UnityEngine;

public class DeathScreen : MonoBehaviour {
	public GameObject navPoint;
	public bool isTitle = true;
	float timer;
	public AudioClip wooshSound;
	bool wooshSoundPlayed;
	// Use this for initialization
	void Start () 
	{
	Screen.showCursor = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Screen.fullScreen = !Screen.fullScreen;
		}
		timer += Time.deltaTime;
		if(isTitle == true)
		{
		gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, navPoint.transform.position, Time.deltaTime*2);
		}
		if(isTitle == false)
		{
		if(timer >= 3)
		{
		gameObject.GetComponent<Animator>().enabled = true;
		}
		if(Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.Return))
		{
		Application.LoadLevel(0);
		}
		// Latched so the woosh plays only on the first non-title frame, not on every frame.
		if(wooshSoundPlayed == false){
		wooshSoundPlayed = true; 
		audio.PlayOneShot(wooshSound);
		}
		}
	}
	void OnMouseDown()
	{
		if(isTitle == false)
		{
		Application.LoadLevel (0);
		}
	}
}
