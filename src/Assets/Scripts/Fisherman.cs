/*
 * Runs the player's side of the fishing game: a splash screen that waits for the first touch or
 * click, turning within a limited arc, holding space or the on-screen boost button to charge a
 * cast, and pressing again to reel the float back. Reeling first takes up line slack through
 * FishingRod, then pulls the float across the water, then lifts it to the rod tip. When the float
 * arrives, any hooked fish is scored. Passing the target weight shows the splash button and ends
 * the level three seconds later. Touch and mouse input is turned into button flags by ClickOrTouch
 * at the end of each Update, so those presses take effect on the next frame.
 */
using UnityEngine;

public class Fisherman : MonoBehaviour {

	/// <summary>
	/// Degrees per second while a turn input is held.
	/// </summary>
	private float turnSpeed = 20f;

	public GameObject powerBarPrefab;
	private Bar powerBarInstance;
	private Bar hookStrengthInstance;
	private Vector3 touchPos = Vector3.zero;
	private bool leftButton;
	private bool rightButton;
	private bool reelButton;
	/// <summary>
	/// One-frame edges of the boost button, derived in ClickOrTouch; they stand in for
	/// GetKeyDown/GetKeyUp on touch devices.
	/// </summary>
	private bool reelClicked;
	private bool reelClickOff;
	private bool clickOrtouch;

	private GameObject fishingFloat;
	private GameObject rodAttach;
	/// <summary>
	/// cast means the float is out; casting means power is being charged; realingIn covers the
	/// whole pull back; realRaise is its last phase, when the float is lifted to the rod tip.
	/// </summary>
	private bool cast = false;
	private bool casting = false;
	private bool realingIn = false;
	private bool realRaise = false;
	private Vector3 lerpStart;
	/// <summary>
	/// Blend factor for the reel lerp; it grows over time and is reset whenever a reel phase
	/// starts.
	/// </summary>
	private float lerpCounter = 0f;
	private float realSpeed = 10f;

	/// <summary>
	/// Never assigned here, so it stays 0 and charging starts from zero power.
	/// </summary>
	private float minPower;
	private float power;
	private float maxPower = 2000f;

	public FishManager fishManager;
	private FishingRod fishingRod;

	private int fishCaught = 0;
	private float biggestFish = 0f;
	private float totalWeight;
	private Button splashButtonInstance;
	private bool end = false;
	private float endTimer = 0f;
	private bool castPossible = true;
	private bool splash = true;

	private float startAngle;
	private float maxAngle;
	private float minAngle;
	/// <summary>
	/// Accumulated yaw used for clamping. The test is made against this running total rather than
	/// the euler angle read back from the transform.
	/// </summary>
	private float rotationCap;

	public float targetWeight = 10f;

	// Use this for initialization
	void Start () {
		fishingFloat = GameObject.Find("Float");
		rodAttach = GameObject.Find("attach");
		fishingFloat.transform.position = rodAttach.transform.position;

		GameObject powerBarObj = Instantiate(powerBarPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		powerBarObj.transform.parent = Camera.main.transform;
		powerBarInstance = powerBarObj.GetComponent<Bar>();

		GameObject hookStrengthObj = Instantiate(powerBarPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		hookStrengthObj.transform.parent = Camera.main.transform;
		hookStrengthInstance = hookStrengthObj.GetComponent<Bar>();
		// The second bar is set with right = false.
		hookStrengthInstance.right = false;

		fishingRod = GameObject.Find("Fishing_Rod").GetComponent<FishingRod>();

		splashButtonInstance = GameObject.Find("FishSplash").GetComponent<Button>();
		startAngle = transform.eulerAngles.y;
		rotationCap = startAngle;
		// The arc is centred on the start heading; e.g. a start of 90 and fishingAngle 150 give
		// limits of 15 and 165.
		maxAngle = startAngle + fishManager.fishingAngle * 0.5f;
		minAngle = startAngle - fishManager.fishingAngle * 0.5f;
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 newRotation = transform.eulerAngles;

		// While the splash is up, the first touch or left click dismisses it, and that whole frame
		// is consumed.
		if(splash){
			if(Input.touchCount > 0 || Input.GetMouseButtonDown(0)){
				splash = false;
				splashButtonInstance.Deactivate();
			}
			return;
		}

		// Once the target weight is reached, input is ignored and the level finishes after 3
		// seconds.
		if(end){
			endTimer += Time.deltaTime;
			if(endTimer > 3f){
				LevelFinished();
			}
			return;
		}

		// Turning is locked while the float is being lifted to the rod.
		if(!realRaise){
			if (Input.GetAxis("Horizontal") > 0 || rightButton) {
				newRotation.y += turnSpeed * Time.smoothDeltaTime;
				rotationCap += turnSpeed * Time.smoothDeltaTime;
			}
			else if(Input.GetAxis("Horizontal") < 0 || leftButton) {
				newRotation.y -= turnSpeed * Time.smoothDeltaTime;
				rotationCap -= turnSpeed * Time.smoothDeltaTime;
			}

			if(rotationCap > maxAngle) {
				newRotation.y = maxAngle;
				rotationCap = maxAngle;
			}

			if(rotationCap < minAngle) {
				newRotation.y = minAngle;
				rotationCap = minAngle;
			}
		}

		// A press while idle starts charging; a press while the float is out starts reeling from
		// the float's current position.
		if (Input.GetKeyDown("space") || reelClicked) {
			if(!casting && !cast){
				casting = true;
				power = minPower;
			}
			if(cast) {
				realingIn = true;
				lerpStart = fishingFloat.transform.position;
				lerpCounter = 0f;
				fishManager.ReelingToggle(true);
			}
		}

		if(Input.GetKey("space") || reelButton){
			if(casting && power < maxPower) {
				// Power grows 1000 per second, so charging takes about two seconds of holding to
				// reach maxPower 2000.
				power += 1000f*Time.deltaTime;
				Debug.Log("Power = "+power);
			}
			else {
				
			}
		}

		// Release ends reeling, or casts. castPossible is cleared when a reel-in completes, so the
		// release that follows that reel only re-arms casting instead of throwing the float
		// straight back out.
		if(Input.GetKeyUp("space") || reelClickOff){
			if(realingIn){
				realingIn = false;
				fishManager.ReelingToggle(false);
			}
			else if(castPossible){
				Cast();
			}
			else {
				castPossible = true;
			}
		}

		ClickOrTouch();
		
		transform.eulerAngles = newRotation;


		// Until cast, the float is pinned to the rod tip.
		if(!cast){
			fishingFloat.transform.position = rodAttach.transform.position;
		}
		else {
		}

		if(realingIn) {
			// The float does not move until FishingRod reports the slack fully taken up; the early
			// return also skips the bar updates for those frames.
			if(!fishingRod.TakeUpSlack()){
				return;
			}
			// lerpStart is reset to the current position each frame, so each frame moves the float
			// lerpCounter of the remaining gap, a fraction that grows by 0.0015 per second.
			lerpStart = fishingFloat.transform.position;
			Vector3 target = rodAttach.transform.position;
			// The target keeps the float's own height, so this phase only closes the horizontal
			// distance.
			target.y = fishingFloat.transform.position.y;
			lerpCounter += 0.0015f*Time.smoothDeltaTime;
			Vector3 diffRaw = (target - fishingFloat.transform.position);
			// Within 0.8 units, gravity is switched off and the raise phase starts toward the
			// actual rod tip.
			if(diffRaw.magnitude < 0.8f && !realRaise) {
				realRaise = true;
				fishingFloat.rigidbody.useGravity = false;
				lerpStart = fishingFloat.transform.position;
				lerpCounter = 0f;
				fishManager.RaiseToggle(true);
			}
			if(realRaise) {
				fishingFloat.transform.position = Vector3.Lerp(lerpStart, rodAttach.transform.position, lerpCounter);
				diffRaw = rodAttach.transform.position - fishingFloat.transform.position;
				Vector3 floorTarget = rodAttach.transform.position;
				floorTarget.y = fishingFloat.transform.position.y;
				
				// Within 0.2 units of the tip the reel is complete: all reel flags are cleared,
				// the float is marked as not floating so its next landing is reported again, and
				// the line is hidden.
				if(diffRaw.magnitude < 0.2f) {
					realingIn = false;
					cast = false;
					realRaise = false;
					fishingFloat.GetComponent<Float>().floating = false;
					fishManager.ReelingToggle(false);
					fishManager.RaiseToggle(false);
					castPossible = false;
					fishingRod.ToggleLine();
					if(fishManager.fishHooked) {
						// The weight is read before FishCaught is called.
						float weight = fishManager.fishOnHook.GetComponent<Fish>().weight;
						totalWeight += weight;
						fishManager.FishCaught();
						fishCaught ++;
						
						// The level ends when the running total passes the target; e.g. with a
						// target of 10, catches of 4 and 7 give 11 and end it.
						if(totalWeight > targetWeight) {
							end = true;
							splashButtonInstance.Activate();
							splashButtonInstance.ToggleTexture(true);
						}
						
						if(weight> biggestFish) {
							
							biggestFish = weight;
						}
					}
				}
			}
			else {
				fishingFloat.transform.position = Vector3.Lerp(lerpStart, target, lerpCounter);
			}
		}

		if(powerBarInstance != null){
			// Charge fraction from 0 to 1; e.g. power 1000 gives 0.5.
			float percentage = (power - minPower)/(maxPower-minPower);
			powerBarInstance.SetBar(percentage);
		}

		if(hookStrengthInstance != null){
			if(fishManager.fishHooked){
				// A hookStrength of 5 fills the bar completely.
				float percentage = fishManager.fishOnHook.GetComponent<Fish>().hookStrength / 5f;
				hookStrengthInstance.SetBar(percentage);
			}
			else {
				hookStrengthInstance.SetBar(0f);
			}
		}	
	}

	private void Cast() {
		cast = true;
		casting = false;
		// The rigidbody is put to sleep and its velocity cleared, so the throw comes only from
		// this impulse along the rod tip's forward axis, scaled by the charged power.
		fishingFloat.rigidbody.Sleep();
		fishingFloat.rigidbody.velocity = Vector3.zero;
		fishingFloat.rigidbody.useGravity = true;
		fishingFloat.rigidbody.AddForce(rodAttach.transform.forward*power);
		power = minPower;
		// Called here and at the end of a reel-in, so the line is shown while the float is out and
		// hidden once it returns.
		fishingRod.ToggleLine();
	}

	private void ClickOrTouch() {
		int fingers = Input.touchCount;
		//every finger is tested, so turning and reeling can be held together; a finger that leaves a button lets it go
		bool wasReeling = reelButton;
		leftButton = false;
		rightButton = false;
		reelButton = false;
		// The `|| i == 0` makes the loop run once even with no touches, so a held left mouse
		// button is still tested.
		for(var i = 0; i < fingers || i == 0; i++){
			if (fingers > 0){
				Touch touch = Input.GetTouch(i);
				touchPos = touch.position;
				clickOrtouch = true;
			}
			else if(Input.GetMouseButton(0)){
				touchPos = Input.mousePosition;
				clickOrtouch = true;
			}

			if(clickOrtouch){
				clickOrtouch = false;
				Ray ray = Camera.main.ScreenPointToRay(touchPos);
				RaycastHit hit;
				// Inverted mask: the ray hits every layer except layer 8.
				int layerMask = 1 << 8;
				
				layerMask = ~layerMask;
				
				if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
				{
					
					// A hit on a collider tagged Button is recognised by object name. Left and
					// right are exclusive for a single finger, while boost is tested separately.
					if(hit.collider.tag == "Button"){
						if(hit.collider.name == "BoardLeft") {
							leftButton = true;
						}
						else if( hit.collider.name == "BoardRight") {
							rightButton = true;
						}
						
						if(hit.collider.name == "BoardBoost") {
							reelButton = true;
						}
					}
				}
			}
		}
		// Rising and falling edges are computed against the previous frame's boost state.
		reelClicked = reelButton && !wasReeling;
		reelClickOff = wasReeling && !reelButton;
	}

	void OnGUI(){
		// HUD text: catch count, total weight, the biggest fish once one is caught, then the hook
		// or cast status and a reeling note.
		string display = "Fish Caught: "+fishCaught+" \n";
		display += "Total Weight: "+totalWeight+" lbs \n";

		if(biggestFish > 0){
			display += "Biggest Fish: "+biggestFish+" lbs \n";
		}
		if(fishManager.fishHooked) {
			display += "Fish Hooked!";
		}
		else if(cast) {
			display += "Cast";
		}
		
		if(realingIn || realRaise) {
			display += " Reeling In";
		} 
		GUI.Label(new Rect(10, 10, 300, 120),display);
	}

	private void LevelFinished()
	{
		// The catch count is always overwritten, while biggestFish is stored only if it beats the
		// saved value; GetFloat returns 0 when no value has been saved.
		PlayerPrefs.SetInt("fishCaught", fishCaught); 
		float pastBiggestFish = PlayerPrefs.GetFloat("biggestFish");
		if(biggestFish > pastBiggestFish) {
			PlayerPrefs.SetFloat("biggestFish", biggestFish); 
		}
		Debug.Log("===============Lvel finishedh====================");
		GameObject.Find("GameController(Clone)").GetComponent<myGUI>().enabled = true;
		// This broadcast is sent on every path; the non-demo path also sends a second one before
		// loading its scene.
		Messenger<string>.Broadcast("levelchanged","glider_spawn");
		if(OverController.DEMO_MODE){
			Application.LoadLevel("DemoMenu");
		}
		else {
		Messenger<string>.Broadcast("levelchanged","Fishing_Spawn");
		Application.LoadLevel("Level3_4");
		}
		
		
		
	}
}
