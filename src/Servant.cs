/*
 * Wanders a NavMesh between randomly chosen terminal-tagged points with short idle pauses. When
 * its child GuardTrigger is triggered and a raycast reaches the player outside trojan mode, it
 * becomes alert, picks the nearest guard and runs to it faster until an alerted guard touches it.
 * Setting isInfected replaces it with a ragdoll pushed away from the player and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Servant : MonoBehaviour {

	/// <summary>
	/// Copied each frame from the child GuardTrigger.
	/// </summary>
	private bool isTriggered;
	private GameObject playerReference;
	public ServantState servantState;
	public GameObject[] guards;
	public GameObject[] navPoints;
	public GameObject ragServantModel;

	//nav stuff
	private NavMeshAgent navMeshAgent;
	public bool debugStayStill;
	private float idleWaitTimeLimit;
	private int navIndex;
	private float idleTimer;

	/// <summary>
	/// Kept between detections, so each search compares against the earlier pick rather than
	/// starting fresh.
	/// </summary>
	private GameObject closestGuard;
	public bool isAlert;
	public bool isInfected;
	
	public List<AudioClip> servantSounds = new List<AudioClip>(); 
	public Vector3 playerLocation = Vector3.zero;
	
	private bool audio01Playing;
	private bool audio02Playing;
	
	
	
	private Light infectionHighlight;

	
	// Use this for initialization
	void Start () {
		
		playerReference = GameObject.FindGameObjectWithTag("Player");
		guards = GameObject.FindGameObjectsWithTag("guard");
		navPoints = GameObject.FindGameObjectsWithTag("terminal");
		// Reseeds Unity's shared random generator from the clock plus this instance's id.
		Random.seed = (int)System.DateTime.UtcNow.ToBinary() + GetInstanceID();
		navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
		navIndex = Random.Range(0,navPoints.Length);
		servantState = ServantState.NAV;
	}
	
	// Update is called once per frame
	void Update () {
		
		switch (servantState) 
		{
			case ServantState.DETECT:		
			NavToGuard();
		
			break;
				
				
			case ServantState.IDLE:
			
			Idle();
			break;
			
	
			
			case ServantState.NAV:
			
			Nav ();
			break;
			
			case ServantState.INFECTED:
			
			Infected();
			break;

		}
		
		
		// Runs after the state switch every frame, so a player who stays visible keeps putting the
		// servant back into DETECT.
		PlayerDetection();
		
		if(isAlert)
		{
			// Alert servants move 15 percent faster, 4.025 instead of 3.5.
			navMeshAgent.speed = 3.5f * 1.15f; 
		}
		else if(!isAlert)
		{
			navMeshAgent.speed = 3.5f;
		}
		
		// Checked after the switch, so Infected runs on the next frame.
		if(isInfected){
			servantState = ServantState.INFECTED;
		}
		
	}
	
	//Servant behavior 
	//nav

	
	private void Nav () {
		if(!debugStayStill) {
		navMeshAgent.destination = navPoints[navIndex].transform.position;
		// Arriving within 6 units starts an idle pause of 1 to 3.5 seconds; the next point is
		// random and may repeat.
		if(Vector3.Distance(this.gameObject.transform.position, navPoints[navIndex].transform.position) < 6) {
			servantState = ServantState.IDLE;
			idleWaitTimeLimit = Random.Range(1f,3.5f);
		}
		}
	}
	
	private void Idle () {
		
		idleTimer = idleTimer + Time.deltaTime;
		
		if(idleTimer >= idleWaitTimeLimit) {
			
			servantState = ServantState.NAV;
			navIndex = Random.Range(0,navPoints.Length);
			idleTimer = 0;
		}
	}
	
	
	
	//find the closest guard entity
	private void FindGuard() {
		playerLocation = playerReference.transform.position;
		if(!audio01Playing) {
			audio01Playing = true;
			audio02Playing = false;
			AudioQue(0);
			
		} 
		foreach (GameObject aGuard in guards) {
		
			if(closestGuard == null) {
				closestGuard = aGuard;
				
			}
			else if(Vector3.Distance(gameObject.transform.position, aGuard.transform.position) < Vector3.Distance(gameObject.transform.position, closestGuard.transform.position)) {
				closestGuard = aGuard;
				
			}
				
		}//END
		
	}
	
	//move towards that guard
	private void NavToGuard() {
		
			navMeshAgent.destination = closestGuard.transform.position;
		
			// Keeps heading for the guard until the guard contact clears isAlert, then returns to
			// wandering.
			if(!isAlert){ 
				audio01Playing = false; 
		 		servantState = ServantState.NAV;
			}
	}

	void Infected() {
		
		GameObject ragServ = Instantiate(ragServantModel, this.gameObject.transform.position, this.gameObject.transform.localRotation) as GameObject;
		
		// The force points from the servant away from the player and grows with their distance.
		ragServ.rigidbody.AddForce((playerReference.transform.position - this.gameObject.transform.position) * -500);
		
		Destroy(this.gameObject);

	}

	void OnTriggerEnter(Collider other) {
		
		
		// Only an alerted guard calms an alert servant; the next NavToGuard call then sends it
		// back to NAV.
		if(other.gameObject.tag == "guard" && other.gameObject.GetComponent<Guard>().isAlerted && isAlert) {
				isAlert = false;
				
				audio01Playing = false;
				audio02Playing = true;
				
				AudioQue(1);

			}
		
	}
	
	void AudioQue (int soundIndex) {
							audio.PlayOneShot(servantSounds[soundIndex]);
		
	}
	
	private void PlayerDetection() {
		Vector3 rayDirection;
		RaycastHit hit;
		rayDirection = playerReference.transform.position - this.gameObject.transform.position;
		isTriggered = this.gameObject.GetComponentInChildren<GuardTrigger>().isTriggered;

		
		//perform a raycast on the position of the guards, if the raycast hits the player and is "alert" to the player, 
		//trigger new behavior (find nearest guard and go to them)
		if(isTriggered && playerReference.GetComponent<Player>().playerState != PlayerState.CAUGHT) {
			// Casts from one unit above the servant toward the player; the first collider hit must
			// be the player, so anything between them blocks detection.
			if(Physics.Raycast(this.gameObject.transform.position + new Vector3(0,1,0), rayDirection, out hit, Mathf.Infinity)){
			Debug.DrawRay(this.gameObject.transform.position + new Vector3(0,1,0), rayDirection, Color.green);
			if(hit.collider.gameObject.tag == "Player" && !playerReference.GetComponent<Player>().trojanMode){
				
				isAlert = true;

				FindGuard();
				
				servantState = ServantState.DETECT; 
				
			}//end
		}}
		
		
		
	}
}
