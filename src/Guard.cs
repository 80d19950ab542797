/*
 * Runs a guard as a state machine: patrol, idle, pursue, alerted or caught-player. Update first
 * runs the current state's handler, then PlayerDetection, which can switch the guard to PURSUE on
 * the same frame. Patrol and Idle cycle through patrolPoints with random pauses. Pursue chases the
 * player unless the player is in trojanMode, caught or in a cutscene. Alerted comes from a
 * servant's report received in OnTriggerEnter and searches around the reported location for 10 s.
 * Touching the player marks them caught and this guard as the captor. enemySounds must hold at
 * least six clips, because indices 3, 4 and 5 are played.
 */
using UnityEngine;
using System.Collections.Generic;


public class Guard : MonoBehaviour 
{	

	public GuardState guardState;
	public NavMeshAgent navMeshAgent;
	public List<GameObject> patrolPoints = new List<GameObject>();

	public int patrolIndex;

	private float idleWaitTimeLimit;
	private float idleTimer;

	private float alertedTimer;

	private bool isTriggered;

	public bool playerInRange;

	public bool debugStayStill;

	private GameObject playerReference;

	private Vector3 playerLocation = Vector3.zero;

	public bool isAlerted;

	private float confusedTimer;

	public List<AudioClip> enemySounds = new List<AudioClip>();

	private bool pursueSound01 = false;
	private bool pursueSound02 = false;

	void Start()
	{
		guardState = GuardState.PATROL;
		navMeshAgent = this.gameObject.GetComponent<NavMeshAgent>();
		playerReference = GameObject.FindGameObjectWithTag("Player");

		// Reseeds Unity's global random generator from the current time, so patrol pause lengths
		// differ between runs.
		Random.seed = (int)System.DateTime.UtcNow.ToBinary();
	}

	void Update()
	{
		switch(guardState)
		{
		case GuardState.PATROL:
			Patrol ();
			break;

		case GuardState.PURSUE:
			Pursue ();
			break;

		case GuardState.IDLE:
			Idle ();
			break;

		case GuardState.ALERTED:
			Alerted();
			break;

		case GuardState.CAUGHTPLAYER:
			CaughtPlayer();
			break;
		}

		PlayerDetection();
	}

	void Patrol()
	{
		// With debugStayStill set, Patrol does nothing at all: the guard keeps its position and
		// isAlerted is not cleared.
		if(debugStayStill == false)
		{
		isAlerted = false;

		navMeshAgent.destination = patrolPoints[patrolIndex].transform.position;
		
		// Within 3 units of the waypoint the guard pauses for a random 1 to 3.5 s before Idle
		// advances it to the next waypoint.
		if(Vector3.Distance(this.gameObject.transform.position, patrolPoints[patrolIndex].transform.position) < 3.0f)
		{
			guardState = GuardState.IDLE;

			idleWaitTimeLimit = Random.Range(1.0f, 3.5f);
		}
	}
	}

	void Pursue()
	{
		if(playerReference.GetComponent<Player>().trojanMode == false)
		{
		// Latched so the pursuit sound plays once per chase. It is cleared whenever the guard
		// drops back to patrol.
		if(pursueSound01 == false)
		{
			pursueSound01 = true;
			AudioQue(3);
		}

		navMeshAgent.destination = playerReference.transform.position;
		navMeshAgent.speed = 7.0f;
		this.gameObject.GetComponentInChildren<Light>().color = Color.red;
	}
	else
	{
		pursueSound01 = false;
		this.gameObject.GetComponentInChildren<Light>().color = Color.green;
		patrolIndex = 0;
		navMeshAgent.speed = 3.5f;
		guardState = GuardState.PATROL;
	}
		// Checked after the trojanMode branch, so a caught player or a cutscene also ends the
		// chase, with the same reset to waypoint 0 and speed 3.5.
		if(playerReference.GetComponent<Player>().playerState == PlayerState.CAUGHT || playerReference.GetComponent<Player>().playerState == PlayerState.CUTSCENE01)
		{
		pursueSound01 = false;
		this.gameObject.GetComponentInChildren<Light>().color = Color.green;
			patrolIndex = 0;
			navMeshAgent.speed = 3.5f;
			guardState = GuardState.PATROL;
		}
	}

	void Idle()
	{
		idleTimer += Time.deltaTime;

		if(idleTimer >= idleWaitTimeLimit)
		{
			guardState = GuardState.PATROL;

			idleTimer = 0;

			// Wraps the index. With 3 points, index 2 goes back to 0.
			if(patrolIndex < patrolPoints.Count -1)
				{

					patrolIndex += 1;
				}

				else
				{

					patrolIndex = 0;
				}

		}	

	}

	void PlayerDetection()
	{
		Vector3 vectorTowardsPlayer = playerReference.transform.position - this.gameObject.transform.position;

		isTriggered = this.gameObject.GetComponentInChildren<GuardTrigger>().isTriggered;

		RaycastHit rayHit;

		// Spotting needs three things: the player is inside the child GuardTrigger, the player is
		// not already caught, and a ray cast from 1 unit above the guard's origin hits the
		// Player-tagged collider first. Any other collider in between blocks the sighting.
		if(isTriggered == true && playerReference.GetComponent<Player>().playerState != PlayerState.CAUGHT && Physics.Raycast(this.gameObject.transform.position + new Vector3(0, 1.0f, 0), vectorTowardsPlayer, out rayHit, Mathf.Infinity))
		{
				Debug.DrawRay(this.gameObject.transform.position + new Vector3(0, 1.0f, 0), vectorTowardsPlayer, Color.green);

				if(rayHit.collider.gameObject.tag == "Player")
				{
					guardState = GuardState.PURSUE;
				}
		}

	}

	void AudioQue(int soundIndex)
	{
		audio.PlayOneShot(enemySounds[soundIndex]);
	}

	void Alerted()
	{
		// Outside 2.5 units the guard walks to the reported location. Inside it, the search timer
		// runs. At exactly 2.5 both branches apply.
		if(Vector3.Distance(this.gameObject.transform.position, playerLocation) >= 2.5f && playerReference.GetComponent<Player>().playerState != PlayerState.CAUGHT)
		{
			navMeshAgent.destination = playerLocation;
		}
		if(Vector3.Distance(this.gameObject.transform.position, playerLocation) <= 2.5f && playerReference.GetComponent<Player>().playerState != PlayerState.CAUGHT)
		{
		alertedTimer += Time.deltaTime;

			// These checks are not exclusive, so the last one that passes sets the destination. At
			// 5 s, both the 2 s and 4 s checks pass, and the z + 1 point is used.
			if(alertedTimer >=2.0f)
				navMeshAgent.destination = new Vector3(playerLocation.x + 1.0f, playerLocation.y, playerLocation.z);
				
			if(alertedTimer >=4.0f)
				navMeshAgent.destination = new Vector3(playerLocation.x, playerLocation.y, playerLocation.z + 1.0f);

			if(alertedTimer >=6.0f)
				navMeshAgent.destination = new Vector3(playerLocation.x + 1.0f, playerLocation.y, playerLocation.z - 1.0f);

			if(alertedTimer >=8.0f)
				navMeshAgent.destination = new Vector3(playerLocation.x - 1.0f, playerLocation.y, playerLocation.z + 1.0f);

			if(alertedTimer >=10.0f)
			{
				AudioQue(5);
				isAlerted = false;
				this.gameObject.GetComponentInChildren<Light>().color = Color.green;
				guardState = GuardState.PATROL;
			}
		}
	
		// The light stays yellow for the first 5 s of the search. Nothing here changes it again
		// until the search ends at 10 s.
		if(alertedTimer <= 5.0f)
		{
				this.gameObject.GetComponentInChildren<Light>().color = Color.yellow;

		}
	}

	void CaughtPlayer()
	{
		// Disabling the agent stops path following, so the guard stays in place and only turns
		// toward the player, at a Slerp rate of 3 × deltaTime.
		this.gameObject.GetComponent<NavMeshAgent>().enabled = false;
		transform.rotation = Quaternion.Slerp(transform.rotation,  Quaternion.LookRotation(playerReference.transform.position - this.gameObject.transform.position), Time.deltaTime*  3);

	}

void OnTriggerEnter(Collider other)
{
		if(other.gameObject.tag == "servant")
		{
		if(other.gameObject.GetComponent<Servant>().isAlert == true)
			{
			// The alert sound plays only when the guard was not already alerted. A new report
			// still restarts the search at the new location.
			if(isAlerted == false)
			{
				AudioQue(4);
			}

			isAlerted = true;
			playerLocation = other.gameObject.GetComponent<Servant>().playerLocation;

            alertedTimer = 0;

			guardState = GuardState.ALERTED;
			// Clears the servant's flag, so its report is taken by this guard once and is not
			// received again.
			other.gameObject.GetComponent<Servant>().isAlert = false;
            }
		}

		if(other.gameObject.tag == "Player")
		{
			if(playerReference.GetComponent<Player>().trojanMode == false)
			{
				// Only one guard can make the capture: once the player is CAUGHT, later contacts
				// skip this block and do not replace incarceratingGuard.
				if(playerReference.GetComponent<Player>().playerState != PlayerState.CAUGHT)
				{
				    playerReference.GetComponent<Player>().incarceratingGuard = this.gameObject;
					playerReference.GetComponent<Player>().playerState = PlayerState.CAUGHT;
					guardState = GuardState.CAUGHTPLAYER;
				}
			}
		}

	}


}
