/*
 * Flies a player-steered hang glider through a minigame whose phases are driven by static myGUI
 * flags. Update shows the start screen until calibrationDone, then calibrates the accelerometer
 * and runs flight physics every frame until a collision sets crashed or Landed sets landed. It
 * then waits for calibrationDone again and calls HitGround to leave the scene. Keyboard axes and
 * the calibrated accelerometer roll and pitch the transform, roll becomes yaw and pitch becomes
 * forward speed. CastShadow runs every other frame; it measures altitude, places the glider at
 * startHeight once, and shapes the wind.
 */
using System;
using UnityEngine;

public class HangGlider : MonoBehaviour {

	public float shadowOffset = 150.0f;

	/// <summary>
	/// Animation phases; whoever changes movementState must also set stateStarted, so that Update
	/// crossfades the new clip exactly once.
	/// </summary>
	public enum MovementState{
		Idle,
		FeetDown,
		FeetUp
	};

	public MovementState movementState;

	private Animation gliderAnimation;
	private bool stateStarted;

	/// <summary>
	/// Set by calibrateAccelerometer when the start screen is left, which happens before the first
	/// flight frame reads the accelerometer.
	/// </summary>
	private Matrix4x4 calibrationMatrix;

	private bool calibrate=true;

	private LineRenderer windLine;

	public GameObject speedBarPrefab;
	private Bar speedBarInstance;
	private Bar altBarInstance;

	private GameObject gliderProjector;

	public float maxWindStrength = 3.0f;

	private float maxSpeed = 30.0f;
	private float acceleration = 8.0f;
	private float currentSpeed = 12.0f;
	public float maxRotSpeed = 6f,rotAcceleration = 0.5f;

	private float tiltOffset;

	private int framecounter=0;

	public float maxTilt =20.0f;
	private float tiltAcceleration = 60.0f;

	private Projector projectorScript;

	private float rateOfDecent = 1.0f;

	/// <summary>
	/// Raw horizontal wind, rolled once in Start; the wind actually applied each frame is
	/// gliderWindVec.
	/// </summary>
	public Vector3 windVector;
	/// <summary>
	/// Wind after upwind blocking and terrain deflection in CastShadow, smoothed in Update against
	/// lastWindVec.
	/// </summary>
	private Vector3 gliderWindVec;
	private Vector3 lastWindVec;

	public float currentTilt ;

	public float startHeight = 20f;

	public GameObject gliderWing;

	private Vector3 startPoint;

	private float distanceTravelled = 0.0f;

	private bool crashed = false;

	private float tiltRotationMax=1.0f;

	/// <summary>
	/// False until the first downward ray hits ground and CastShadow places the glider startHeight
	/// above it.
	/// </summary>
	private bool heightSet = false;

	private Vector3 fallSpeed= Vector3.zero;

	private int score = 0;

	public GameObject directionArrow;

	private GameObject landingPad;

	private Vector3 lastPos;
	/// <summary>
	/// Distance moved during the last Update, not per second, so the 0.15 landing threshold depends
	/// on frame rate.
	/// </summary>
	private float groundSpeed=0;

	private Transform gliderTransform;

	private float smoothDeltaTime = 0.0f;

	private AudioSource windSound;
	private float windVolume;

	/// <summary>
	/// Flipped on each CastShadow call so that the raycasting runs only on every second call.
	/// </summary>
	private bool shadowOn= true;

	private Camera mainCam;

	/// <summary>
	/// A pending click or touch, fired by ClickOrTouch 0.15 s after it was last seen.
	/// </summary>
	private bool clickOrtouch = false;
	private float clickTimer;
	private Vector3 touchPos = Vector3.zero;
	
	/// <summary>
	/// Toggled by the Break button; it bleeds speed and is required for a successful landing.
	/// </summary>
	private bool breaking = false;

	private Button breakButtonInstance;

	private bool landed = false;
	private float landingTimer =0.0f;

	// Handle screen rotation
	private bool flipAccelerometer = false;

	// Timer 
	private float flightTime = 0.0f;
	public GUIText timeText;

	public GUIText debugText;

	float landingAccuracy = 1000.0f;
	// Use this for initialization
	void  Start () {
		// These myGUI flags are static, so values left by an earlier run are cleared here.
		myGUI.calibrationDone = false;
		myGUI.crashedScreen = false;

		gliderTransform = gameObject.transform;

		windSound = gameObject.GetComponent<AudioSource> ();
		windSound.volume = windVolume;

		fallSpeed = Vector3.zero;

		// With maxWindStrength 3, x and z each land in [-3, 3] and y is 0, so wind never lifts or
		// sinks the glider.
		windVector = new Vector3(UnityEngine.Random.Range(-maxWindStrength, maxWindStrength),0,UnityEngine.Random.Range(-maxWindStrength, maxWindStrength));

		lastWindVec = windVector;

		windLine = gameObject.GetComponent<LineRenderer>();
	
		Messenger<int>.AddListener ("glider target hit", TargetHit);

		landingPad = GameObject.FindGameObjectWithTag ("LandingPad");

		gliderProjector = GameObject.Find ("GliderProjector");
		projectorScript = gliderProjector.GetComponent<Projector> ();

		// Generate UI speed and altitude bars
		GameObject sbInstance = GameObject.Instantiate (speedBarPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// Parenting both bars to the camera keeps the HUD in view; the speed bar sits on the left,
		// the altitude bar top right.
		sbInstance.transform.parent =  Camera.main.transform;
		speedBarInstance = sbInstance.GetComponent<Bar>();
		speedBarInstance.right = false;	
	
		GameObject abInstance = GameObject.Instantiate (speedBarPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		abInstance.transform.parent =  Camera.main.transform;
		altBarInstance = abInstance.GetComponent<Bar>();
		altBarInstance.top = true;	
		altBarInstance.right = true;	

		// Break button UI elem
		breakButtonInstance =  GameObject.Find ("Break").GetComponent<Button>();

		gliderAnimation = gameObject.GetComponent<Animation>();
		gliderAnimation.CrossFade("Idle");
		movementState = MovementState.Idle;

		// Set the gui state
		myGUI.miniGameStartScreen = true;
	}



	void Landed()
	{

		Debug.Log ("Lading Pad Hit. Speed = " + groundSpeed);

		// Straight-line distance to the pad's centre, which counts as a time penalty below.
		landingAccuracy = Vector3.Distance(gliderTransform.position,landingPad.transform.position);

		// Save Details of Run.
		PlayerPrefs.SetInt ("gliderScore", score);
		PlayerPrefs.SetInt ("gliderDistance", (int)distanceTravelled);
		PlayerPrefs.SetFloat ("gliderTime", flightTime);
		PlayerPrefs.SetFloat ("gliderAccuracy", landingAccuracy);

		// Per slot.
		PlayerPrefs.SetFloat ("gliderTime" + OverController.currentSaveSlot, flightTime + (landingAccuracy*2)) ;	
		// Ranked time is flight seconds plus twice the distance: 30 s at 5 units gives 40, which
		// unlocks gliding (under 45) but misses the badge (under 35).
		PlayerPrefs.SetFloat("lastTime", flightTime + (landingAccuracy*2));

		Debug.Log ("gliderTime = " + flightTime +" gliderAccuracy "+ landingAccuracy);

		// Minigame setting for unlocking gliding
		if (flightTime + (landingAccuracy*2) < 45.0f) {
			OverController.glidingUnlocked = 1;
		}

		// Mini - SpeedRun Badge
		if(flightTime + (landingAccuracy*2) < 35.0f && OverController.miniGameMode){
			
			Messenger<int>.Broadcast("badge awarded",8);
		}
		
		// Update now skips flight and waits for calibrationDone to call HitGround.
		landed = true;

		// Show Land Screen
		GameObject.Find ("GameController(Clone)").GetComponent<myGUI>().enabled=true;
		myGUI.miniGameEndScreen = true;		
		myGUI.calibrationDone = false;
	}


	// Update is called once per frame
	void Update () {

		// Get Euler angles
		float currentTilt = gliderTransform.eulerAngles.x; 
		// The angles are read before this frame's rotations, so yaw, speed and shadow use last
		// frame's orientation.
		float currentRot = gliderTransform.eulerAngles.y;
		float currentSideTilt = gliderTransform.eulerAngles.z;

		// Inits
		smoothDeltaTime = Time.smoothDeltaTime;

		// If for showing MiniGame screens
		if(myGUI.miniGameStartScreen )
		{
				// Set Gui to false when start/calibration happens
			if(myGUI.calibrationDone)
			{
				// calibrationDone is cleared so that the same flag can later signal that the end
				// screen was dismissed.
				myGUI.miniGameStartScreen = false;
				myGUI.calibrationDone = false;
				// Calibrate here whilst waiting.
				tiltOffset = Input.acceleration.x;
				calibrateAccelerometer ();
				
				
				// Hide Start Screen
				GameObject.Find ("GameController(Clone)").GetComponent<myGUI>().enabled=false;
			}	
		}
		else if(landed)
		{
			// Wait for user presses
			if(myGUI.calibrationDone)
			{
				// Reached when the player dismisses the landing screen.
				HitGround();
			}
		}
		else if(crashed)
		{
			// Wait for user presses
			if(myGUI.calibrationDone)
			{
				// Reset flag
				myGUI.miniGameEndScreen = false;
				HitGround();
			}
		}
		else{
		// Interpret State for Animation
		switch (movementState) {
		case MovementState.Idle:
			if(stateStarted)
			{	Debug.Log ("Started Idle ");
				gliderAnimation.CrossFade("Idle");
				stateStarted = false;
			}
			break;

		case MovementState.FeetDown:
			if(stateStarted)
			{
				Debug.Log ("Started down ");
				gliderAnimation["Legs"].speed = 1;
				gliderAnimation.CrossFade("Legs");
				stateStarted = false;
			}
			break;
		case MovementState.FeetUp:
			if(stateStarted)
			{
				Debug.Log ("Started up ");
				// FeetUp plays the Legs clip backwards from its end, undoing FeetDown.
				gliderAnimation["Legs"].speed = -1;
				gliderAnimation["Legs"].time = gliderAnimation["Legs"].length;
				gliderAnimation.CrossFade("Legs");
				stateStarted = false;
			}
			break;
		default:
			break;
		}

		// Get the time in flight
		flightTime += smoothDeltaTime;



		// POINT AT LANDING PAD
		if (landingPad != null) {
			// The arrow's forward axis ends up pointing straight away from the pad; LateUpdate
			// sets its position.
			Vector3 dif = gliderTransform.position - landingPad.transform.position;
			Vector3 fakeTarget = gliderTransform.position + dif;
			directionArrow.transform.LookAt (fakeTarget, Camera.main.transform.up);
		} else {
			// The pad may be spawned by another script's Start, so the lookup is retried until it
			// succeeds.
			landingPad = GameObject.FindGameObjectWithTag ("LandingPad");
		}

		// Read Accelerometer
		Vector3 glideAccel = getAccelerometer(Input.acceleration);

		// Turn Left - Right ---------------------
		if (Input.GetAxis ("Horizontal") > 0) 
		{
			// Keyboard roll turns at tiltAcceleration (60) degrees per second.
			gliderTransform.Rotate(0,0,-(tiltAcceleration*smoothDeltaTime));
		}
		else if (Input.GetAxis ("Horizontal") < 0) 
		{
			gliderTransform.Rotate(0,0,(tiltAcceleration*smoothDeltaTime));
		}
		// Turn Left - Right based on tilt angle
		float turnTilt= glideAccel.y;
		if(turnTilt >0)
		{
			// Accelerometer roll scales with 2×|y|: y = 0.25 gives 60 × 0.5 = 30 degrees per
			// second.
			gliderTransform.Rotate(0,0,tiltAcceleration*(Mathf.Abs(turnTilt*2))*smoothDeltaTime);
		}
		else if(turnTilt <0)
		{
			gliderTransform.Rotate(0,0,(-tiltAcceleration*(Mathf.Abs(turnTilt*2))*smoothDeltaTime));
		}




		// Rotate around Y
		// Get Euler angles
		float rotFactor = 0.0f;

		// Turn Left
		if (currentSideTilt > 0 && currentSideTilt < 90) {

			// Roll of 45° gives rotFactor 0.5; between 90° and 180° the factor falls back toward
			// zero.
			rotFactor = currentSideTilt/90;
			gliderTransform.RotateAround(Vector3.up,-(tiltRotationMax*rotFactor*smoothDeltaTime));

		} else if (currentSideTilt > 90 && currentSideTilt < 180) {

			rotFactor =  (180 - currentSideTilt)/90;
			gliderTransform.RotateAround(Vector3.up,-(tiltRotationMax*rotFactor*smoothDeltaTime));

		} else if (currentSideTilt > 180 && currentSideTilt < 270) {
			// In this quadrant the factor rises toward 270°: 200° gives 1 − 70/90 ≈ 0.22.
			rotFactor = 1.0f - ((270 - currentSideTilt)/90);
			gliderTransform.RotateAround(Vector3.up,(tiltRotationMax*rotFactor*smoothDeltaTime));

		} else if (currentSideTilt > 270 && currentSideTilt < 360) {
			// 300° gives 60/90 ≈ 0.67, turning the opposite way to the 0–180° branches.
			rotFactor = (360 - currentSideTilt)/90;	
			gliderTransform.RotateAround(Vector3.up,(tiltRotationMax*rotFactor*smoothDeltaTime));

		} 

		///Tilt up Down -----------
		// Tilt up Down
		if (Input.GetAxis ("Vertical") < 0) 
		{
			gliderTransform.Rotate(-(tiltAcceleration*smoothDeltaTime),0,0);
		}
		else if (Input.GetAxis ("Vertical") > 0) 
		{
			gliderTransform.Rotate(tiltAcceleration*smoothDeltaTime,0,0);
		}
		framecounter++;

		// Tilt up down based on tilt
		float pitchTilt= glideAccel.x;
		if(pitchTilt <0)
		{
			// Accelerometer pitch uses the same 2×|x| scaling as roll.
			gliderTransform.Rotate(-(tiltAcceleration*(Mathf.Abs(pitchTilt*2))*smoothDeltaTime),0,0);
		}
		else if(pitchTilt >0)
		{
			gliderTransform.Rotate((tiltAcceleration*(Mathf.Abs(pitchTilt*2))*smoothDeltaTime),0,0);
		}


		// Middlish tilt; start accelerating
		if (currentTilt > 0 && currentTilt<90) {
			// Nose down 45° gives factor 0.5, adding 4 per second; the cap is checked before
			// adding, so speed can step just past maxSpeed.
			float factor= currentTilt/90;
			if(currentSpeed<maxSpeed)
			currentSpeed += acceleration*factor*smoothDeltaTime;
		} 
		// Start decelerating, may even shoot backward.
		else if (currentTilt > 270 &&  currentTilt< 360) {
			// Nose up at 330° gives factor 1/3, losing 10 × 1/3 ≈ 3.3 per second.
			float factor= (360 - currentTilt)/90;
			if(currentSpeed >0)
			currentSpeed -= (acceleration*1.25f)*factor*smoothDeltaTime;
		}
		
		// falling.
		if (currentSpeed < 2.0f) {
			// Below speed 2 the sink rate grows by 2 per second each second; once speed recovers,
			// the sink bleeds off at 8 per second and feeds forward speed, so a dive turns into
			// speed.
			fallSpeed.y += 2*smoothDeltaTime;
		} 
		else 
		{
			if(fallSpeed.y >0)
			{
				fallSpeed.y -= 8.0f*smoothDeltaTime;
				currentSpeed += fallSpeed.y*smoothDeltaTime;
			}
			else
			{
				fallSpeed.y = 0.0f;
			}
		}

		if (breaking && currentSpeed>0) {
			// Braking takes 2 per second off forward speed but never pushes it below zero from a
			// positive value.
			currentSpeed += -2.0f*smoothDeltaTime;
		}

		// Move Forward of all the speed logic above +  Fall speed
		Vector3 descentStep = new Vector3(0,rateOfDecent * smoothDeltaTime, 0);
		lastPos = gameObject.transform.position;
		// Every frame the glider also sinks a fixed rateOfDecent (1 unit per second) whatever its
		// speed.
		gliderTransform.position -= (fallSpeed*smoothDeltaTime) + descentStep;
		gliderTransform.position += gliderTransform.forward*currentSpeed*smoothDeltaTime;

		// Calculate distance
		float dist = Vector3.Distance(gliderTransform.position,startPoint);

			// Keeps the furthest straight-line distance from startPoint, not the length of the
			// path flown.
			if(dist > distanceTravelled)
			{
				distanceTravelled = dist;
			}

		// Add wind after Shadow to try improve responsiveness.
		CastShadow ();

		// Interpolate the wind
		gliderWindVec = Vector3.Lerp(lastWindVec,gliderWindVec,0.05f);

		// Wind Factor
		gameObject.transform.position += gliderWindVec * smoothDeltaTime;

		// Use line renderer to show wind vector visually
		windLine.SetPosition (0, gliderTransform.position);
		windLine.SetPosition (1, gliderTransform.position + gliderWindVec);


		// lastPos was taken before the fall, forward and wind moves, so groundSpeed includes all
		// three.
		groundSpeed = Vector3.Distance (lastPos, gliderTransform.position);

		// Set Projector Position
		Vector3 projectShadowPos = gliderTransform.position;
		projectShadowPos.y += shadowOffset;

		gliderProjector.transform.position = projectShadowPos;

		// Shadow rotation
		gliderProjector.transform.eulerAngles = new Vector3 (90, currentRot, 0);
		// The shadow narrows as the turn factor grows.
		projectorScript.aspectRatio = 1.0f - rotFactor; // For bit of fun.

		// If speedbar setup, use it.
		if (speedBarInstance != null) {
			// The red threshold matches the speed below which the glider starts to fall.
			float speedFactor =  currentSpeed/maxSpeed;
			speedBarInstance.SetBar(speedFactor);
			if(currentSpeed < 2.0f)
			{
				speedBarInstance.SetColor("red");
			}
			else if(currentSpeed < 5.0f)
			{
				speedBarInstance.SetColor("yellow");
			}
			else
			{
				speedBarInstance.SetColor("white");
			}
		}
			// Clicks are polled only during flight, so the Break and Quit buttons work only then.
			ClickOrTouch();
		}
	}

	void LateUpdate()
	{
		// Have direction Arrow follow camera.
		if (mainCam == null) {
			mainCam = Camera.main;
		} else {

			// Place the arrow in front of and above the camera.
			Vector3 newPos = mainCam.transform.position;
			// Holds the arrow 2 units ahead of and 1 above the camera; the first call only caches
			// the camera.
			newPos += mainCam.transform.forward*2;
			newPos +=   mainCam.transform.up*1.0f;

			directionArrow.transform.position = newPos;
		}
	}

	public void OnCollisionEnter(Collision collision)
	{

		Debug.Log ("Hit : " + collision.collider.name);

		// Any contact with terrain or map geometry counts as a crash.
		if(collision.collider.name == "MapObject" || collision.collider.name == "Terrain")
		{
			crashed = true;

			// Show Crashed Screen
			GameObject.Find ("GameController(Clone)").GetComponent<myGUI>().enabled=true;
			myGUI.miniGameEndScreen = true;		
			myGUI.crashedScreen = true;
			myGUI.calibrationDone = false;

		} else if(collision.collider.name == "GliderTarget")
		{
			TargetHit(1);
			// The target is removed so it cannot score twice.
			Destroy (collision.collider.gameObject);
		}else if(collision.collider.name == "LandingPad" || collision.collider.name == "LandingPad(Clone)")
		{
			Debug.Log (" HIT Ground Speed = "+ groundSpeed);
			// Landing needs braking and under 0.15 units moved last frame, about 9 units per
			// second at 60 fps; anything else on the pad is a crash.
			if(groundSpeed < 0.15f && breaking)
			{
				Landed ();
			}
			else
			{
				Debug.Log ("Target hit groundspeed = " + groundSpeed);
				crashed = true;

				// Show Crashed Screen
				GameObject.Find ("GameController(Clone)").GetComponent<myGUI>().enabled=true;
				myGUI.miniGameEndScreen = true;	
				myGUI.crashedScreen = true;
				myGUI.calibrationDone = false;
			}
		}

	}


	/// <summary>
	/// Same target and pad handling for trigger colliders, without the terrain crash test.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
			Debug.Log (other.name);
		
		
		if(other.name == "GliderTarget"){
			TargetHit(1);
			Destroy (other.gameObject);
		}else if(other.name == "LandingPad" || other.name == "LandingPad(Clone)")
		{
			Debug.Log (" HIT Ground Speed = "+ groundSpeed);
			if(groundSpeed < 0.15f && breaking)
			{
				Landed ();
			}
			else
			{
				Debug.Log ("Target hit groundspeed = " + groundSpeed);
				crashed = true;

				// Show Crashed Screen
				GameObject.Find ("GameController(Clone)").GetComponent<myGUI>().enabled=true;
				myGUI.miniGameEndScreen = true;	
				myGUI.crashedScreen = true;
				myGUI.calibrationDone = false;
			}
		}

	}

	void HitGround()
	{

		Debug.Log ("===============Glider Crash====================");
	
		// Tidy UI Elements
		Destroy (speedBarInstance.gameObject);
		Destroy (altBarInstance.gameObject);

		// SHow Land Stats Screen
		GameObject.Find ("GameController(Clone)").GetComponent<myGUI>().enabled=true;
		Messenger<string>.Broadcast ("levelchanged", "Glider_Spawn");

		// The next scene is picked by priority: demo mode, then minigame mode (which is also
		// switched off), then a landed run, then a retry.
		if (OverController.DEMO_MODE) {
			Application.LoadLevel ("DemoMenu");
		} else if (OverController.miniGameMode) {
			OverController.miniGameMode = false;
				Application.LoadLevel ("MainMenu");
		}  else if (landed) {
				// Start Level 2!
				Application.LoadLevel ("Level2_2");
		} else {
			// after tutorial set.
			Application.LoadLevel ("level_glider1");
		}
	}

	void CastShadow()
	{
		if (shadowOn) {
			shadowOn = false;
		} else {
			shadowOn = true;
			return;
		}

		RaycastHit hit;

		// Drop Shadow Down to determine Height from ground
		Vector3 testPoint = transform.position;

		// Offset very slightly so that ray fired isn't actually the code its on.
		testPoint.y -= 3.1f;

		// Hit Project rays on terrain
		if (Physics.Raycast (testPoint, Vector3.down, out hit)) {

			Vector3 distance = transform.position - hit.point;

			Vector3 groundNormal1 = hit.normal;

			// Altimeter Bar
			if (altBarInstance != null) {

				// 50 units above ground fills half the bar; red below 4, yellow below 8.
				float hFactor = ((distance.magnitude) / 100);

				altBarInstance.SetBar(hFactor);
				if(distance.magnitude < 4.0f)
				{
					altBarInstance.SetColor("red");
				}
				else if(distance.magnitude < 8.0f)
				{
					altBarInstance.SetColor("yellow");
				}
				else
				{
					altBarInstance.SetColor("white");
				}
			}
			// Cast Shadow
			if(distance.magnitude > 100)
			{
			}
			else
			{
				// Nearer ground gives a darker tint, e.g. white × 0.5 at 50 units; above 100 the
				// tint is left as it was.
				float factor = (distance.magnitude/100);
				projectorScript.material.SetColor("_Tint", Color.white * factor);
			}
			// Set Height above ground
			if (!heightSet) {
				Debug.Log ("Setting height");
				// First ground hit: the glider is lifted startHeight along the ground normal,
				// turned to match the Start object, and distance counting restarts from here.
				transform.position = hit.point + hit.normal * startHeight;
				startPoint= transform.position;
				distanceTravelled=0.0f;
				transform.rotation =  GameObject.Find ("Start").transform.rotation;
				heightSet = true;

				// Move camera to the ground point.
				Camera.main.transform.position = hit.point;


			}

			// The previous wind is kept for Update's smoothing, and the wind is rebuilt from the
			// raw value on each run.
			lastWindVec = gliderWindVec;
			gliderWindVec = windVector;
			// Wind Direction relative to Object, recreate normal to shoot
			Vector3 testShootVec= windVector;
			testShootVec.Normalize(); // normals are normalized
			// Reversed so the ray looks upwind for sheltering terrain.
			testShootVec = -testShootVec;
			
			Debug.DrawRay(testPoint, testShootVec * 200, Color.green);
			
			// Update Wind vector with RayBlocker
			if (Physics.Raycast (testPoint, testShootVec, out hit, 200.0f)) {

				Vector3 obstacleDistance = transform.position - hit.point;
				float blockDistance = obstacleDistance.magnitude;
				
				// An obstacle 50 units upwind leaves 50/200 = 25% of the wind.
				float distFactor = blockDistance / 200.0f;
				
				gliderWindVec = windVector *distFactor; 
			} 
			
			// If we get too close to a mountain, deflect the wind.
			testShootVec = -testShootVec;

			
			Debug.DrawRay(testPoint, testShootVec * 25, Color.red);
			
			if (Physics.Raycast (testPoint, testShootVec, out hit, 25.0f)) {


				
				Vector3 obstacleDistance = transform.position - hit.point;
				float blockDistance = obstacleDistance.magnitude;
				
				float deflectSetting = ( (1.0f - (blockDistance / 25.0f)));
				
				float averageDistance = (distance.magnitude + blockDistance) * 0.5f;
				
				
				if(distance.magnitude < 25)
				{
					// Average Normals for reflect
					Vector3 averageNormal = (groundNormal1 + hit.normal) * 0.5f;
					
					// Hacky vertical elimination
					deflectSetting = (1.0f - (averageDistance / 25.0f));
					
					// Deflect Wind
					Vector3 reflectVector = Vector3.Reflect (gliderWindVec, averageNormal);
					
					reflectVector *= deflectSetting;
					
					// Ground 10 and obstacle 15 away average 12.5, so the setting is 0.5: half the
					// wind passes and half is reflected off the averaged normal.
					gliderWindVec  = (gliderWindVec * (1- deflectSetting)) + reflectVector ;
				}
	
			}	
			// Louder with speed: 0.5 when still, 1.5 at maxSpeed before Unity limits it.
			windVolume = 0.5f + (currentSpeed/maxSpeed);
			windSound.volume = windVolume;

		}
		else
		{
			if(!heightSet)
			{
				Debug.Log ("Below the height map raising glider");
				// With no ground below before placement, the glider is moved to y = 200 so a later
				// ray can find terrain.
				transform.position = new Vector3(transform.position.x,200,transform.position.z);
				heightSet = false;
			}
		}
		
	}
	
	void TargetHit(int hit)
	{
		score += hit;
	}

	void calibrateAccelerometer()
	{
		
			Vector3 accel = Input.acceleration;
			// Treats the current device attitude as neutral: the inverse rotation maps it back
			// onto (0, 0, −1), so tilting away from it shows up as x and y.
			Quaternion accelerometerAdjustmentRotation = Quaternion.FromToRotation(new Vector3(0.0f,0.0f,-1.0f), accel);
			Matrix4x4 adjustment = Matrix4x4.TRS(Vector3.zero, accelerometerAdjustmentRotation, new Vector3(1.0f,1.0f,1.0f));
			
			calibrationMatrix = adjustment.inverse;
			
	}

	//Convert the acceleration vector based on our calibration rotation matrix for vigation.
	Vector3 getAccelerometer(Vector3 accelerator)
	{
		CheckScreenRotation ();
		// In LandscapeRight, x and y are negated so steering keeps the same direction on screen.
		Vector3 accel = calibrationMatrix.MultiplyVector(accelerator);
		if(flipAccelerometer)
		{
			accel.x = -accel.x;
			accel.y = -accel.y;
		}
		return accel;
	}

	void CheckScreenRotation()
	{
		if(Input.deviceOrientation != DeviceOrientation.FaceUp &&	 Input.deviceOrientation != DeviceOrientation.FaceDown)
		{
			
			// Face-up and face-down readings are skipped, so the screen follows only landscape
			// changes.
			if( Input.deviceOrientation == DeviceOrientation.LandscapeLeft &&
			   Screen.orientation != ScreenOrientation.LandscapeLeft)
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;				
			}
			
			
			if(Input.deviceOrientation == DeviceOrientation.LandscapeRight &&
			   Screen.orientation != ScreenOrientation.LandscapeRight)
			{
				Screen.orientation = ScreenOrientation.LandscapeRight;	
			}
			
			
			if(flipAccelerometer && Screen.orientation == ScreenOrientation.LandscapeLeft)
			{
				flipAccelerometer = false;
			}
			else if(!flipAccelerometer && Screen.orientation == ScreenOrientation.LandscapeRight)
			{
				flipAccelerometer = true;
			}
		}
	}


	// Capture Break button clicks.
	void ClickOrTouch()
	{
		
		// Touch Support.
		int touchImpulseCount = Input.touchCount;		
		
		// While touches continue, the timer keeps resetting, so a touch fires 0.15 s after it
		// ends, at the last touch position.
		if ( touchImpulseCount > 0 ) {
			for ( int i = 0; i <touchImpulseCount; ++i ) {
				Touch touch =UnityEngine.Input.GetTouch(i);
				
				touchPos = touch.position;
				clickOrtouch= true;
				clickTimer =0.0f;
			} // for touches
		} else if(Input.GetMouseButtonDown(0) ){
			
			// Now check for mouse clicks			
			touchPos = Input.mousePosition;	
			clickOrtouch= true;		
			clickTimer = 0.0f;
		}
		
		if(clickOrtouch)
		{
			
			clickTimer += Time.deltaTime;
			
			// popup buttons on menu work with clicks, easier than touch release emulation.
			if(clickTimer > 0.15f)
			{
				clickTimer = 0.0f;
				clickOrtouch = false;
				// Check for clicks
				Ray r= Camera.main.ScreenPointToRay(touchPos);
				RaycastHit hit;
				
				// Every layer except layer 8 can be hit.
				var mask = 1 << 8;
				mask = ~mask;
				
				if(Physics.Raycast(r,out hit,Mathf.Infinity,mask))
				{
					
					if(hit.collider.tag == "Button")
					{
						if(hit.collider.name == "Quit")
						{
							// Quit goes to the main menu in normal mode and back to the previous
							// level in glider mode.
							if(GameController.gameMode == GameController.GAME_MODE_NORMAL){
								GameObject.Find("OverController").GetComponent<OverController>().MainMenu();
								Messenger<bool>.Broadcast("button pressed", true);
							}
							else if(GameController.gameMode == GameController.GAME_MODE_GLIDER){
								GameObject.Find("OverController").GetComponent<OverController>().LastLevel();
								Messenger<bool>.Broadcast("button pressed", true);
							}
						}

						if(hit.collider.name == "Break")
						{
							// Each press toggles braking, swaps the button texture and lowers or
							// raises the legs.
							breaking = !breaking;
							breakButtonInstance.ToggleTexture(breaking);		
							
							if(breaking)
							{
								movementState = HangGlider.MovementState.FeetDown;
								stateStarted =true;
							}
							else{

								movementState = HangGlider.MovementState.FeetUp;
								stateStarted =true;
							}

						}			
					}	
					
				}
			}
			
		}
		
	}

}
