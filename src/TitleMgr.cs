using UnityEngine;

/// <summary>
/// Title scene: one trigger reveals the room, another teleports into the level after 3 seconds.
/// </summary>
public class TitleMgr : MonoBehaviour {
	
	public GameObject wallTrigger; 
	public GameObject trickWall; 
	public AudioClip lightsOnSFX;
	private bool SFXTriggered; 
	//TELEPORT!
	public AudioClip teleportSound;
	private bool teleportFX; 
	public GameObject blackoutCam;
	public GameObject teleportTrigger; 
	private float timer;
	
	// Use this for initialization
	void Start () {
		Screen.showCursor = false;
	
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if(wallTrigger.GetComponent<WallTrigger>().isTriggered)
		{
			trickWall.SetActive(false);
			if(!SFXTriggered){
				SFXTriggered = true;
				audio.PlayOneShot(lightsOnSFX);
			}
		}
		
		if(teleportTrigger.GetComponent<WallTrigger>().isTriggered)
		{
			timer += Time.deltaTime; 
			//both of these must be performed in the same if statement becuase it only lasts for 1 frame.
			if(!teleportFX){
				teleportFX = true;
				GameObject.FindGameObjectWithTag ("MainCamera").SetActive(false);
				blackoutCam.SetActive(true);
				audio.PlayOneShot(teleportSound);
				
				
			}
			if(timer >=3f){		
			// Loads scene index 1 once 3 seconds have passed since the teleport trigger.
			Application.LoadLevel(1);
			
			}
		}
		
		
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Screen.fullScreen = !Screen.fullScreen;
		}
	}
	
}
