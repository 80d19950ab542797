/*
 * Runs the player through a per-frame state machine: an opening camera sequence (AWAKE01,
 * AWAKE02), normal play, a two-shot cutscene after the goal is infected followed by a glide back
 * to the saved spot, a caught sequence that loads level 3, and a win sequence that shows rank and
 * time. During PLAY, Update calls the trojan, image-effect, HUD and timer methods in that order,
 * so the HUD shows this frame's meter and time. The trigger callbacks set canInfect and can start
 * CUTSCENE01, and every cutscene camera move shares one cutSceneTimer. At the end of every frame
 * lockPlayerControls decides whether mouse look and movement are enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour {

	/// <summary>
	/// Start sets AWAKE01 and Update's switch moves it forward; the goal trigger jumps to
	/// CUTSCENE01 and the win trigger to WIN01.
	/// </summary>
	public PlayerState playerState;
	
	//Music
	//list for our audio clip
	public List<AudioClip> playerSound = new List<AudioClip>();
	
	//HUD
	private GameObject cameraReference;
	private GameObject hudOverlayReference;
	private GameObject trojanMeter;
	
	//game timer
	private GameObject timeHud;
	private GameObject timeMultiplierHud;
	/// <summary>
	/// Scaled game seconds added by TimeControl; the HUD string and the rank are built from
	/// formatedTime instead.
	/// </summary>
	public float masterGameTime;
    /// <summary>
    /// Index 0 holds the fraction of the current second, 1 whole seconds from 0 to 59, and 2 whole
    /// minutes.
    /// </summary>
    private float[] formatedTime = new float[3];
    private float secondsCounter = 0;
    public string formatedTimeString = string.Empty;
	/// <summary>
	/// Game seconds counted per real second; each infection lowers it by 0.2 through reduceMulti.
	/// </summary>
	public float masterTimeMultiplier = 3f; //init value seems to work best
	public bool isTiming = true;
	
	//List for "our states"
	public List<Material> HUDOverlays = new List<Material>();
	
	//Trojan Mode
	public bool trojanMode = false;
	/// <summary>
	/// True while the player is in range to infect; it selects the third HUD overlay, and while it
	/// is false reduceMulti is unlocked again.
	/// </summary>
	private bool canInfect = false;
	/// <summary>
	/// Meter charge from 0 to about 100; the HUD meter is scaled to trojanTime / 100.
	/// </summary>
	public float trojanTime = 100f;
	/// <summary>
	/// Drain per second in trojan mode, so a full meter lasts about 6.7 seconds.
	/// </summary>
	public float trojanDecrementRate = 15f;
	/// <summary>
	/// Refill per second outside trojan mode, so refilling from empty takes about 20 seconds.
	/// </summary>
	public float trojanIncrementRate = 5f;
	
	//CUTSCENE STUFF
	private bool lookingAtGoal = false;
	/// <summary>
	/// Where the player stood when the goal was infected; RETURN glides back to it.
	/// </summary>
	private Vector3 tempPlayerLocation;
	public bool lockPlayerControls = false;
	/// <summary>
	/// Shared by every CeniCamera call and reset only when a call reaches its duration.
	/// </summary>
	private float cutSceneTimer;
	private bool lockLocation = false;
	public bool infectedKernal;
	public GameObject incarceratingGuard;
	
	//DEATH
	public GameObject deathParticles;
	private float deathTimer;
	private bool fireDeathFX;
	private bool kernalInfectedSFX;
	
	// START CUTSCENE
	private bool fireStartingFX = false;
	private bool fireStartingFX2 = false;
	private float startingTimer;
	public GameObject goTxt;
	
	//WIN CUTSCENE
	private bool fireWinFX01;
	private float winFXTimer;
	private float winFXTimer2;
	public GameObject[] winningText;
	/// <summary>
	/// Index of the next winningText entry to reveal in WIN02.
	/// </summary>
	private int iterator = 0;
	private bool winFXfinished;
	public GameObject winningParticles;
	
	//Trojan Mode
	private bool TMdepleted = false;
	private float depletionTimer;
	/// <summary>
	/// Lets reduceMulti apply once per infection; Update clears it whenever canInfect is false.
	/// </summary>
	private bool reduceMutiplierLock = false;
	/// <summary>
	/// Once true, grabPosition keeps the first saved location.
	/// </summary>
	private bool positionGrabbed = false;
	
	private string rank = string.Empty;
	
	public bool toggleFW = true; 
	
	// E is read in Update and held for the next physics step, where the trigger callbacks run.
	private bool infectKeyPressed;
	private bool infectKeyDown;

	// Use this for initialization
	void Start () {
		playerState = PlayerState.AWAKE01;
		cameraReference = GameObject.FindGameObjectWithTag("MainCamera");
		hudOverlayReference = GameObject.FindGameObjectWithTag("hud_overlay");
		trojanMeter = GameObject.FindGameObjectWithTag("trojanMeter");
		timeHud = GameObject.FindGameObjectWithTag("timeHud");
		timeMultiplierHud = GameObject.FindGameObjectWithTag("TimemultiHud");
		Screen.showCursor = false;
		
		// Controls stay locked through the opening sequence until AWAKE02 finishes.
		lockPlayerControls = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.E)) {
			infectKeyPressed = true;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Screen.fullScreen = !Screen.fullScreen;
		}
		
		switch(playerState){
		
	case PlayerState.WIN01:
			
			lockPlayerControls = true;
			
			if(!fireWinFX01){
				fireWinFX01 = true;
				// The flag requests the win sound only on the first WIN01 frame; AudioQue still
				// drops it if another clip is playing.
				AudioQue(8);
				
			}
		
		winFXTimer += Time.deltaTime;
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera>().enabled = false;
		GameObject.Find("BlackoutCamera").GetComponent<Camera>().enabled = true;
		// An infinite duration means this call never returns true, so the view keeps easing toward
		// the win shot until the 4-second check below moves on.
		CeniCamera(GameObject.Find ("CAM_GOTOWin"), GameObject.Find ("CAM_LOOK_ATWin"), float.PositiveInfinity);
		hudOverlayReference.renderer.enabled = false;
		trojanMeter.GetComponentInChildren<Renderer>().enabled = false;
		GameObject.FindGameObjectWithTag ("masterHUD").renderer.enabled = false;
		GameObject.Find ("TrojanMeterBacking_HUD").renderer.enabled = false;
		timeHud.renderer.enabled = false;
		timeMultiplierHud.renderer.enabled = false;
		
		//This is the Time the player actually took to win the stage
		if(winFXTimer >= 4)
		{
			// Rank uses the minute count in formatedTime, which stops advancing once the state
			// leaves PLAY.
			rank = CalculateRank();
			GameObject.Find ("RankWin").GetComponent<TextMesh>().text = "RANK: " + rank;
			GameObject.Find ("InfectionTimeWin").GetComponent<TextMesh>().text = formatedTimeString;
			
			
			winningParticles.SetActive(true);
			playerState = PlayerState.WIN02;
			winFXTimer = 0f;
		}
	
		break;
		
	case PlayerState.WIN02:
		
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera>().enabled = true;
		GameObject.Find("BlackoutCamera").GetComponent<Camera>().enabled = false;
		
		winFXTimer2 += Time.deltaTime;
		if(winFXTimer2 >= .5f){
			winFXTimer2 = 0;
			// Reveals one entry every half second; with 4 entries the last appears after about 2
			// seconds.
			if(iterator <= (winningText.Length -1)){
				
				winningText[iterator].renderer.enabled = true;
				AudioQue(7);
				iterator++;
			}
		}
		// Finished once the last text is revealed.
		if(iterator >= winningText.Length)
			{winFXfinished = true;}
		
		if(winFXfinished)
		{
			//Start blinking txt
			GameObject.Find("PressSpaceToPlayAgain").GetComponent<MeshRenderer>().enabled = true;
			GameObject.Find("PressSpaceToPlayAgain").GetComponent<Animator>().enabled = true;
			
		if(Input.GetKeyDown(KeyCode.Space))
			{
				Application.LoadLevel(0);
			}
		}
		break;
		
		
	case PlayerState.AWAKE01:
			
			startingTimer += Time.deltaTime;
			
				// On the first AWAKE01 frame the opening sound plays once and toggleFW is cleared.
				if(!fireStartingFX) {
					AudioQue(6);
					fireStartingFX = true; 
					toggleFW = false;
				}
				
			if(startingTimer >= 2f) {
			
					if(!fireStartingFX2)
					{
						fireStartingFX2 = true;
						AudioQue(5);
					}
					
					// Passing the player's own object as the destination leaves its position in
					// place and only turns it toward the look-at point for 3 seconds of
					// cutSceneTimer.
					if(CeniCamera(this.gameObject, GameObject.Find("CAM_LOOK_AT03"), 3f)){
						AudioQue(5);
						
					playerState = PlayerState.AWAKE02; 
				
				}
			}
	
			break;
			
			
	case PlayerState.AWAKE02:
			
			// After another 3 seconds the rotation is reset, controls are freed, the go text
			// appears and play begins.
			if(CeniCamera(this.gameObject, GameObject.Find ("CAM_LOOK_AT04"), 3f)){

				this.gameObject.transform.rotation = Quaternion.identity;
				lockPlayerControls = false;
			
			
			goTxt.SetActive(true);
			AudioQue(4);
			playerState = PlayerState.PLAY; 
			}
		
			
			break;
			
			
	case PlayerState.PLAY:
			
			HandleTrojanMode();
			ImageEffects();
			HUDControl();
			TimeControl();
			
			// Read here so the trigger callbacks, which run in the physics step, use the value
			// from the latest PLAY frame.
			lookingAtGoal = GameObject.FindGameObjectWithTag("goalLookAt").GetComponent<Goal_IsLookingAt>().isVisible;
			
			// Checked after this frame's play updates; WIN01 takes over from the next frame.
			if(GameObject.FindGameObjectWithTag("win").GetComponent<WallTrigger>().isTriggered && playerState != PlayerState.WIN01){
				playerState = PlayerState.WIN01;
				
			}
	
			break;
			
	case PlayerState.CUTSCENE01:
			
			if(!kernalInfectedSFX)
			{
				kernalInfectedSFX = true;
				AudioQue(3);
			}
			
			// Set on every CUTSCENE01 frame, as is the AC flag below.
			GameObject.FindGameObjectWithTag("kernalFlare").GetComponent<ParticleSystem>().startColor = Color.red;
			
			if(CeniCamera(GameObject.Find ("CAM_GOTO01"), GameObject.Find ("CAM_LOOK_AT01"), 5f)){
				playerState = PlayerState.CUTSCENE02; 
				
			}
			GameObject.FindGameObjectWithTag ("AC").GetComponent<AC>().changeWorld = true;
	
			break;
			
	case PlayerState.CUTSCENE02:
		
			// Called on every CUTSCENE02 frame with false, turning off the firewall's collider and
			// all its particle emission.
			ToggleFireWall(false);
			if(CeniCamera(GameObject.Find ("CAM_GOTO02"), GameObject.Find ("CAM_LOOK_AT02"), 5f)){
				playerState = PlayerState.RETURN;
				
			}
		break;
	
	case PlayerState.RETURN:
			
			// At 30 frames per second this covers about a tenth of the remaining distance per
			// frame (0.033 * 3), and the position snaps once within 3 units.
			this.gameObject.transform.position = Vector3.Lerp(this.gameObject.transform.position, tempPlayerLocation, Time.deltaTime * 3);
			this.gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, Quaternion.identity, Time.deltaTime * 3);
			if(Vector3.Distance(this.gameObject.transform.position, tempPlayerLocation) < 3)
			{
				lockPlayerControls = false;
				transform.rotation = Quaternion.identity;
				transform.position = tempPlayerLocation;
	
				playerState = PlayerState.PLAY;
			}

	
	
	break;
	
	
	
	
	case PlayerState.CAUGHT:
		
		FadeOutMusic();
		
		deathTimer += Time.deltaTime;
		// The death particles and sound fire once, 0.1 seconds into CAUGHT.
		if(deathTimer >= .1f && !fireDeathFX){
			
			fireDeathFX = true;
			AudioQue(2);
			
			Instantiate(deathParticles, this.gameObject.transform.position, Quaternion.identity);
		}
		
		lockPlayerControls = true;
	
		transform.rotation = Quaternion.Slerp(transform.rotation, 
		Quaternion.LookRotation(incarceratingGuard.transform.position - this.gameObject.transform.position), Time.deltaTime * 3);
		
		// The camera is slerped from the player's rotation rather than its own, so it follows the
		// player's turn toward the guard.
		GameObject.FindGameObjectWithTag ("MainCamera").transform.rotation = Quaternion.Slerp(transform.rotation, 
		Quaternion.LookRotation(incarceratingGuard.transform.position - this.gameObject.transform.position),Time.deltaTime * 3);
		
		if(deathTimer >= 9f)
		{
			
			// After 9 seconds in CAUGHT, level 3 is loaded.
			Application.LoadLevel(3);
		}
			
		break;
//END		
		}//END SWITCH
		
		//reset we can trigger the multiplier reduction flag
		if(!canInfect)
		{
			// Unlocks reduceMulti for the next infection once the player is out of infect range.
			reduceMutiplierLock = false;
		}
		
		
		//locks player controls
			if(lockPlayerControls) {
				// Runs every frame in every state, so any state that sets lockPlayerControls takes
				// effect on the same frame.
				gameObject.GetComponent<MouseLook>().enabled = false;
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseLook>().enabled = false;
				gameObject.GetComponent<CharacterMotor>().enabled = false;
			}
			else if(!lockPlayerControls) {
				gameObject.GetComponent<MouseLook>().enabled = true;
				gameObject.GetComponent<CharacterMotor>().enabled = true;
				GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<MouseLook>().enabled = true;
			}
		
		
	}
	//Handles sound FX
	void AudioQue (int soundIndex) {
		// A requested clip is dropped, not queued, when the source is already playing.
		if(!audio.isPlaying)
		{
			audio.PlayOneShot(playerSound[soundIndex]);
			
		}
	}
	
	//Handles "Trojan" Logic
	private void HandleTrojanMode() {
		
		 
		// Space toggles trojan mode; turning it on is refused during the depletion lockout.
		if(Input.GetButtonDown("Space") && !trojanMode && !TMdepleted) {
			
			trojanMode = true;
			
			AudioQue(0);
			
		}
		
		else if(Input.GetButtonDown("Space") && trojanMode) {
			
			trojanMode = false;
				AudioQue(1);
			
		}
		
		if(trojanMode) {
			
			trojanTime = trojanTime - (Time.deltaTime * trojanDecrementRate);
			
			// On reaching empty the meter clamps to 0, leaves trojan mode and starts the 3-second
			// lockout.
			if(trojanTime <= 0.0f) {
				trojanTime = 0.0f;	
				trojanMode = false;
				TMdepleted = true;
				AudioQue(1);
			}
		}
		
		// Refills while at or below 100, so the last step can pass it slightly, e.g. 99.95 + 0.1
		// gives 100.05.
		if(!trojanMode && !TMdepleted && trojanTime <= 100f) {
			trojanTime = trojanTime + (Time.deltaTime * trojanIncrementRate);
		}
		
		if(TMdepleted)
		{
			depletionTimer+= Time.deltaTime;
			// After 3 seconds the lockout ends and refilling resumes from 0.
			if(depletionTimer >=3)
			{
				depletionTimer = 0;
				TMdepleted = false;
			}
		}
		
	}
	
	//Handle the image FX
	private void ImageEffects() {
		
		
		
		if(trojanMode) {
			
			cameraReference.GetComponent<GrayscaleEffect>().enabled = true;
			cameraReference.GetComponent<Bloom>().enabled = true;
			
			// HUDOverlays needs at least three materials: 0 normal, 1 trojan mode, 2 in infect
			// range.
			hudOverlayReference.renderer.material = HUDOverlays[1];
			
		}
		else if(!trojanMode) {
			cameraReference.GetComponent<GrayscaleEffect>().enabled = false;
			cameraReference.GetComponent<Bloom>().enabled = false;
			
			hudOverlayReference.renderer.material = HUDOverlays[0];
		}
		
		if(!trojanMode && canInfect) {
			// The infect-range overlay replaces the normal one only outside trojan mode.
			hudOverlayReference.renderer.material = HUDOverlays[2];
			
		}
		
	}
	
	//Handles the GUI
	private void HUDControl() {
		
		// Scales only the x axis, e.g. trojanTime 40 gives 0.4.
		trojanMeter.transform.localScale = new Vector3((trojanTime/100), 1, 1);
		
		timeHud.GetComponent<TextMesh>().text = formatedTimeString;
		timeMultiplierHud.GetComponent<TextMesh>().text = "Time Multiplier: " + masterTimeMultiplier.ToString("F1") + "x";
		
	}
	
	//Time Logic
	private void TimeControl() {
	
		if(isTiming) {
			// With multiplier 3 and a 0.02-second frame the clock advances 0.06 game seconds.
			masterGameTime += Time.deltaTime * masterTimeMultiplier;
			
			// The fraction past each whole second is carried over.
			secondsCounter+= Time.deltaTime * masterTimeMultiplier;
			
			//counts up seconds
			if(secondsCounter >= 1)
			{
				// At most one whole second is moved per frame.
				formatedTime[1]++;
				secondsCounter -= 1;
			}
			
			//seconds
			formatedTime[0] = secondsCounter;
			//minutes
			if(formatedTime[1] >= 60) 
			{
				formatedTime[1] = 0;
				formatedTime[2]++;
			}
			
            // For 2 minutes, 15 seconds and 0.43 of a second this gives Time: 2'15, a double
            // quote, then 430, the fraction shown as thousandths.
            formatedTimeString = "Time: " + formatedTime[2].ToString () + "'" + formatedTime[1].ToString() + "\"" + (formatedTime[0] * 1000f).ToString("F0");
        }
	}
	
	//Reduce the "Patience"
	private void reduceMulti() {
		
		//wait for the flag to clear, reduce if the masterTimeMultiplier is valid/workable
		if(!reduceMutiplierLock && masterTimeMultiplier >= .5f){
			// The 0.5 floor stops reductions once the multiplier drops below it: from 3, thirteen
			// reductions reach about 0.4 and then stop.
			reduceMutiplierLock = true;
			masterTimeMultiplier-=.2f;
		}
	}
	
	
	void FixedUpdate () {
		// Clearing the flag after copying keeps one E press from counting again in later physics
		// steps.
		infectKeyDown = infectKeyPressed;
		infectKeyPressed = false;
	}
	
	//them trigger logic
	void OnTriggerEnter(Collider other) {
		    // Entering an infection trigger, or a not-yet-infected goal while looking at it, puts
		    // the player in infect range.
		    if(other.gameObject.tag == "infectionTrigger") {
			 	canInfect = true;
			}
			
			if(other.gameObject.tag == "goal" && lookingAtGoal) {
				if(!infectedKernal) {
					canInfect = true;
				}
			}
			
	}
	void OnTriggerStay(Collider other) {
		
		if(other.gameObject.tag == "infectionTrigger") {
			
			if(infectKeyDown) 
			{
				if(!trojanMode)
				{
					// Infection only works outside trojan mode; it marks the trigger, lowers the
					// multiplier and leaves canInfect false until the next enter.
					other.gameObject.GetComponent<InfectionTrigger>().isTriggered = true;
					reduceMulti();
					canInfect = false;
				}
			}
		}
		if(other.gameObject.tag == "goal" && lookingAtGoal) {
			if(!infectedKernal) {
			
				if(infectKeyDown)
				{
					if(!trojanMode)
					{
						// Saves the return position before the goal cutscene, then locks controls
						// and starts CUTSCENE01.
						grabPosition();
						infectedKernal = true;
						lockPlayerControls = true;
						
						playerState = PlayerState.CUTSCENE01;
						
						
					}
				}
				//you can only infect the goal if you're LOOKING at it
				canInfect = true;	
			}
		}
		else if(other.gameObject.tag == "goal" && !lookingAtGoal) {
			//player is not looking at the Kernal, prevent infect
			canInfect = false;
		}	
	}
	
	
	void OnTriggerExit(Collider other) {
		    if(other.gameObject.tag == "infectionTrigger" || other.gameObject.tag == "goal") {
			 canInfect = false;
		
			}
			
			if(other.gameObject.tag == "goal" || !lookingAtGoal) {
				canInfect = false;
			}
			
			
	}
	
	
	//CUT SCENE CAMERA
	bool CeniCamera(GameObject SendCameraTo, GameObject CameraLookAt, float howlong){
		
		// Advances the shared timer, eases the player toward the destination and turns the player
		// and camera toward the look-at point; it returns true once, on the frame the timer
		// reaches howlong, and resets the timer for the next call.
		cutSceneTimer += Time.deltaTime; 
		this.gameObject.transform.position = Vector3.Lerp(this.gameObject.transform.position, SendCameraTo.transform.position, Time.deltaTime *3);
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(CameraLookAt.transform.position - this.gameObject.transform.position),Time.deltaTime * 3);
		GameObject.FindGameObjectWithTag ("MainCamera").transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(CameraLookAt.transform.position - this.gameObject.transform.position),Time.deltaTime * 3);

		if(cutSceneTimer >= howlong){
			cutSceneTimer =0;
			return true;
		}
		else
			return false;
	}
	
	//graphs the players location
	void grabPosition() {
		
		if(!positionGrabbed) {
		tempPlayerLocation = this.gameObject.transform.position;
		}
		
		positionGrabbed = true;
	}
	
	//Toggles the firewall
	void ToggleFireWall(bool toggle){
	
		// Looks the firewall up by tag on each call and switches its box collider and every child
		// ParticleSystem and ParticleEmitter together.
		GameObject firewall = GameObject.FindGameObjectWithTag("firewall");
		ParticleEmitter[] fWEmitters = firewall.GetComponentsInChildren<ParticleEmitter>();
		ParticleSystem[] fWParticleSystems = firewall.GetComponentsInChildren<ParticleSystem>();
		
		if(!toggle){
			firewall.GetComponent<BoxCollider>().enabled = false;
			foreach(ParticleSystem x in fWParticleSystems){
				x.enableEmission = false;
			}
			foreach(ParticleEmitter y in fWEmitters)
				{y.emit = false;}
		}
		
		if(toggle){
			firewall.GetComponent<BoxCollider>().enabled = true;
			foreach(ParticleSystem x in fWParticleSystems){
				x.enableEmission = true;
			}
			foreach(ParticleEmitter y in fWEmitters)
				{y.emit = true;}
		
		}
		
		
	}
	
	string CalculateRank(){
		
		// Rank depends only on whole minutes: 3 or fewer gives A, 4 gives B, 5 or 6 gives C#, up
		// to 10 gives D, over 10 gives F.
		if(formatedTime[2] <= 3f)
		{
			return "A";
		}
		else if(formatedTime[2] <= 4f)
		{
			return "B";
		}
		else if(formatedTime[2] <= 6f)
		{
			return "C#";
		}
		else if(formatedTime[2] <= 10)
		{
			return "D";
		}
		else if(formatedTime[2] > 10f)
		{
			return "F";
		}
		else
			return "You've broken my game :(";
		
	}
	
	void FadeOutMusic()
	{
		GameObject music = GameObject.Find ("Music");
		// Lowers the music volume by 2 per second, so a full-volume track is silent after about
		// half a second.
		music.audio.volume -= Time.deltaTime * 2;
		
	}
	
}
