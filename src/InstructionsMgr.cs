/*
 * Shows three pages of tagged instruction objects, revealing one every 0.1 s with a tick sound.
 * When a page is fully shown, done makes the continue prompt appear. Space moves COMMANDS to
 * ENEMIES to GOAL, and on the finished GOAL page it starts the blackout. Return starts the
 * blackout at any time. The blackout switches to a dedicated camera, plays the start sound once,
 * and loads scene 2 after 2.3 s.
 */
using UnityEngine;

public class InstructionsMgr : MonoBehaviour {

	public GameObject spaceToContinue;

	private GameObject[] inst01;
	private int instCount01;

	private GameObject[] inst02;
	private int instCount02;

	private GameObject[] inst03;
	private int instCount03;

	private float textTimer;

	public InstructionState instState;

	private int iterator;

	private bool done, finished;

	public AudioClip tickSound;

	public AudioClip gameStartSound;

	private bool runBlackout;

	private float blTimer;

	private bool blSFX;
	void Start () 
	{
		spaceToContinue.GetComponent<Animator>().enabled = false;

		instState = InstructionState.COMMANDS;

		inst01 = GameObject.FindGameObjectsWithTag("Instructions01");
		// Each count is the last valid index. Items are revealed while iterator is at or below it,
		// in the order FindGameObjectsWithTag returned them.
		instCount01 = inst01.Length - 1;
		inst02 = GameObject.FindGameObjectsWithTag("Instructions02");
		instCount02 = inst02.Length - 1;

		inst03 = GameObject.FindGameObjectsWithTag("Instructions03");
		instCount03 = inst03.Length - 1;
	}

	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Screen.fullScreen = !Screen.fullScreen;
		}

		switch(instState)
		{
		case InstructionState.COMMANDS:

			textTimer += Time.deltaTime;

			if(textTimer >= 0.1f)
			{
				if(iterator <= instCount01)
				{
					inst01[iterator].renderer.enabled = true;
					iterator += 1;
					audio.PlayOneShot(tickSound);
				}

				textTimer = 0f;

				// Set once the last line is shown.
				if(iterator > instCount01)
				{
					done = true;
				}
			}	

			
			// Space works only after the whole page is shown. Resetting iterator and done hides
			// the prompt and starts the next page's reveal from index 0.
			if(Input.GetKeyDown(KeyCode.Space) && instState == InstructionState.COMMANDS && done == true)
			{
				foreach(GameObject instruction in inst01)
				{
					instruction.renderer.enabled = false;
				}	

				iterator = 0;
				
				done = false;

				instState = InstructionState.ENEMIES;
			}

				break;

		case InstructionState.ENEMIES:

			textTimer += Time.deltaTime;
			
			if(textTimer >= 0.1f)
			{
				if(iterator <= instCount02)
				{
					inst02[iterator].renderer.enabled = true;
					iterator += 1;
					audio.PlayOneShot(tickSound);
				}
				
				textTimer = 0f;
				
				if(iterator > instCount02)
				{
					done = true;
				}
			}	
			
			
			if(Input.GetKeyDown(KeyCode.Space) && instState == InstructionState.ENEMIES && done == true)
			{
				foreach(GameObject instruction in inst02)
				{
					instruction.renderer.enabled = false;
				}	
				
				iterator = 0;
				
				done = false;
				
				instState = InstructionState.GOAL;
			}

				break;

		case InstructionState.GOAL:

			// Runs every frame on the last page, replacing the prompt text so it announces play
			// instead of the next page.
			GameObject.Find("PressSpaceToContinue").GetComponent<TextMesh>().text = "Press Space To Play";

			textTimer += Time.deltaTime;
			
			if(textTimer >= 0.1f)
			{
				if(iterator <= instCount03)
				{
					inst03[iterator].renderer.enabled = true;
					iterator += 1;
					audio.PlayOneShot(tickSound);
				}
				
				textTimer = 0f;
				
				if(iterator > instCount03)
				{
					done = true;
					finished = true;
				}
			}	
				break;
		}

		// Lets Return skip the instructions from any page.
		if(Input.GetKeyDown(KeyCode.Return))
		{
			runBlackout = true;
		}


		// The prompt's visibility follows done every frame. On the GOAL page, finished is also
		// set, so Space starts the game instead of turning a page.
		if(done == true)
		{
			spaceToContinue.GetComponent<Animator>().enabled = true;
			spaceToContinue.renderer.enabled = true;

			if(finished == true && Input.GetKeyDown(KeyCode.Space))
			{
				runBlackout = true;
			}
		}
		if(done == false)
		{
			spaceToContinue.GetComponent<Animator>().enabled = false;
			spaceToContinue.renderer.enabled = false;
		}

		// Once set, runBlackout is never cleared, so BlackoutTransition runs on every later frame
		// until the scene loads.
		if(runBlackout == true)
		{
			BlackoutTransition();
		}

	}

	void BlackoutTransition()
	{
		spaceToContinue.GetComponent<Animator>().enabled = false;
		spaceToContinue.renderer.enabled = false;

			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().enabled = false;
			GameObject.Find("blackoutCamera").GetComponent<Camera>().enabled = true;
		GameObject.Find("pressEnterToSkiptxt").renderer.enabled = false;

		// blTimer only grows during the blackout, so the level loads about 2.3 s after the
		// transition starts.
		blTimer += Time.deltaTime;

			foreach(GameObject instruction in inst03)
			{
				instruction.renderer.enabled = false;
			}	

		// Latched so the start sound plays once, even though this method runs every frame.
		if(blSFX == false)
		{
			blSFX = true; 
			audio.PlayOneShot(gameStartSound);
		}
			if(blTimer >= 2.3f)
			{
			Application.LoadLevel(2);
			}



	}
}
