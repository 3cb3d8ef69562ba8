/*
 * Spawns three groups of fish from one prefab, scattered around three spawn points and tagged with
 * types 0, 1 and 2, and then steers them relative to the float found in the scene. Float calls
 * FloatLanded the first time the float touches water, and fish near that point start hunting or
 * showing interest. Fisherman drives the rest through ReelingToggle, RaiseToggle and FishCaught,
 * and FishHooked and FishEscaped switch the shared fishHooked/fishOnHook state. Each frame, Update
 * either ties the hooked fish and the float together or, while reeling with nothing hooked, keeps
 * drawing nearby fish toward the float.
 */
using UnityEngine;

public class FishManager : MonoBehaviour {

	public GameObject fishPrefab;

	public GameObject smallSpawnPoint;
	public int noofSmallFish = 6;
	public float smallRange = 100f;

	public GameObject mediumSpawnPoint;
	public int noofMediumFish = 4;
	public float mediumRange = 100f;

	public GameObject largeSpawnPoint;
	public int noofLargeFish = 2;
	public float largeRange = 100f;

	/// <summary>
	/// Not read anywhere in this class; the group sizes alone set how many fish are spawned.
	/// </summary>
	public int maxNoofFish = 10; 

	/// <summary>
	/// Total yaw arc in degrees that Fisherman lets the player turn through, split evenly either
	/// side of its starting heading.
	/// </summary>
	public float fishingAngle = 150f;

	/// <summary>
	/// One entry per spawned fish of each group, sized from the noof counts in Start; every loop
	/// below indexes them with those same counts.
	/// </summary>
	private Fish[] smallInstances;
	private Fish[] mediumInstances;
	private Fish[] largeInstances;
	private Transform floatPosition;
	/// <summary>
	/// Read by Fisherman to decide whether a finished reel-in counts as a catch and to fill the
	/// hook-strength bar.
	/// </summary>
	public bool fishHooked = false;
	public GameObject fishOnHook;
	private bool fishReeling = false;
	private bool fishRaising = false;

	// Use this for initialization
	void Start () {
		
		smallInstances = new Fish[noofSmallFish];
		mediumInstances = new Fish[noofMediumFish];
		largeInstances = new Fish[noofLargeFish];

		
		for(int i=0; i<noofSmallFish; i++){
			Vector3 spawnPos = smallSpawnPoint.transform.position;
			// Random.Range(0,1) mapped onto -range/2..+range/2, so fish land in a square centred
			// on the spawn point; e.g. range 100 and a roll of 0.25 give -50 + 25 = -25.
			float xOffset = -(smallRange*0.5f) + smallRange*UnityEngine.Random.Range(0f,1f);
			float zOffset = -(smallRange*0.5f) + smallRange*UnityEngine.Random.Range(0f,1f);
			spawnPos.x += xOffset; spawnPos.z += zOffset;
			GameObject fish = Instantiate(fishPrefab, spawnPos, Quaternion.identity) as GameObject;
			smallInstances[i] = fish.GetComponent<Fish>();
			smallInstances[i].fishType = 0;
		}
		for(int i=0; i<noofMediumFish; i++){
			Vector3 spawnPos = mediumSpawnPoint.transform.position;
			float xOffset = -(mediumRange*0.5f) + mediumRange*UnityEngine.Random.Range(0f,1f);
			float zOffset = -(mediumRange*0.5f) + mediumRange*UnityEngine.Random.Range(0f,1f);
			spawnPos.x += xOffset; spawnPos.z += zOffset;
			GameObject fish = Instantiate(fishPrefab, spawnPos, Quaternion.identity) as GameObject;
			mediumInstances[i] = fish.GetComponent<Fish>();
			mediumInstances[i].fishType = 1;
		}
		for(int i=0; i<noofLargeFish; i++){
			Vector3 spawnPos = largeSpawnPoint.transform.position;
			float xOffset = -(largeRange*0.5f) + largeRange*UnityEngine.Random.Range(0f,1f);
			float zOffset = -(largeRange*0.5f) + largeRange*UnityEngine.Random.Range(0f,1f);
			spawnPos.x += xOffset; spawnPos.z += zOffset;
			GameObject fish = Instantiate(fishPrefab, spawnPos, Quaternion.identity) as GameObject;
			largeInstances[i] = fish.GetComponent<Fish>();
			largeInstances[i].fishType = 2;
		}

		// Looked up after spawning; Update and FloatLanded both measure distances from this
		// transform, so it must exist before the first frame.
		floatPosition = GameObject.Find("Float").transform; 

	}
	
	// Update is called once per frame
	void Update () {
		if(fishHooked){
			if(fishReeling){
				// Hooked and reeling: the fish is dragged along with the float.
				fishOnHook.transform.position = floatPosition.position;
				}
			else {

				// Hooked but not reeling: the float follows the fish's x and z while keeping its
				// own height, so the fish pulls the float around on the surface.
				Vector3 pos = fishOnHook.transform.position;
				pos.y = floatPosition.position.y;
				floatPosition.position = pos;
			}
		}
		else{
			if(fishReeling){
				for(int i=0; i<noofSmallFish; i++){
					Vector3 difference = smallInstances[i].gameObject.transform.position - floatPosition.position;
					float mag = difference.magnitude;
					// While reeling an empty hook, every fish within 40 units of the float gets
					// AddInterest every frame.
					if(mag < 40f) {
						smallInstances[i].AddInterest(floatPosition);
					}
				}
				for(int i=0; i<noofMediumFish; i++){
					Vector3 difference = mediumInstances[i].gameObject.transform.position - floatPosition.position;
					float mag = difference.magnitude;
					if(mag < 40f) {
						mediumInstances[i].AddInterest(floatPosition);
					}
				}
				for(int i=0; i<noofLargeFish; i++){
					Vector3 difference = largeInstances[i].gameObject.transform.position - floatPosition.position;
					float mag = difference.magnitude;
					if(mag < 40f) {
						largeInstances[i].AddInterest(floatPosition);
					}
				}
			}
		}
	}

	public void FloatLanded(){
		for(int i=0; i<noofSmallFish; i++){
			Vector3 difference = smallInstances[i].gameObject.transform.position - floatPosition.position;
			float mag = difference.magnitude;
			// Fish within 10 units hunt the float if nothing is hooked yet; with a fish already
			// hooked they only show interest. From 10 up to 40 units, both branches call
			// StartInterest, and beyond 40 nothing is called.
			if(mag < 10f ) {
				if(fishHooked) {
					smallInstances[i].StartInterest(floatPosition);
				}
				else { 
					smallInstances[i].StartHunt(floatPosition);
				}
			}
			else if(mag < 40f) {
				if(fishHooked) {
					smallInstances[i].StartInterest(floatPosition);
				}
				else { 
					smallInstances[i].StartInterest(floatPosition);
				}
			}
		}
		for(int i=0; i<noofMediumFish; i++){
			Vector3 difference = mediumInstances[i].gameObject.transform.position - floatPosition.position;
			float mag = difference.magnitude;
			if(mag < 10f ) {
				if(fishHooked) {
					mediumInstances[i].StartInterest(floatPosition);
				}
				else { 
					mediumInstances[i].StartHunt(floatPosition);
				}
			}
			else if(mag < 40f) {
				if(fishHooked) {
					mediumInstances[i].StartInterest(floatPosition);
				}
				else { 
					mediumInstances[i].StartInterest(floatPosition);
				}
			}
		}
		for(int i=0; i<noofLargeFish; i++){
			Vector3 difference = largeInstances[i].gameObject.transform.position - floatPosition.position;
			float mag = difference.magnitude;
			if(mag < 10f ) {
				if(fishHooked) {
					largeInstances[i].StartInterest(floatPosition);
				}
				else { 
					largeInstances[i].StartHunt(floatPosition);
				}
			}
			else if(mag < 40f) {
				if(fishHooked) {
					largeInstances[i].StartInterest(floatPosition);
				}
				else { 
					largeInstances[i].StartInterest(floatPosition);
				}
			}
		}
	}

	public void FishHooked(GameObject hookedFish){
		Debug.Log("HOOKED");
		fishHooked = true;
		fishOnHook = hookedFish;
	}

	public void FishEscaped(){
		Debug.Log("ESCAPED");
		fishHooked = false;
		fishOnHook = null;
	}

	/// <summary>
	/// Stores the reel state that Update reads and passes it on to the hooked fish, if there is
	/// one.
	/// </summary>
	public void ReelingToggle(bool reeling = false){
		fishReeling  = reeling;
		if(fishOnHook != null)
			fishOnHook.GetComponent<Fish>().Reeling(reeling);
	}
	
	public void RaiseToggle(bool raising){
		fishRaising  = raising;
		// Only the switch to raising is passed on; RaiseToggle(false) just clears the flag.
		if(fishRaising && fishOnHook != null)
			fishOnHook.GetComponent<Fish>().Hung();
	}

	public void FishCaught(){
		Debug.Log("FISH CAUGHT");
		// fishOnHook is left set after the catch; Fisherman reads the fish's weight before calling
		// this.
		fishHooked = false;
		fishOnHook.GetComponent<Fish>().Caught();
	}
}
