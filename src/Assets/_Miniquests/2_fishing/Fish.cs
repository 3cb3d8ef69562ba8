/*
 * Runs one fish as a state machine: Update calls the behaviour for the current movementState,
 * which sets a movement step scaled by frame time, then applies the step and keeps the bubble
 * emitter at the fish's x and z on the water surface. Other scripts drive it through
 * StartInterest, AddInterest, StartHunt, Reeling, Hung and Caught, and the fish reports a bite or
 * an escape to the FishManager it finds in Start. The float Transform passed in by those calls is
 * read by the interest, hunt and run-away logic.
 */
using UnityEngine;

public class Fish : MonoBehaviour 
{
	public enum MovementState
	{
		Idle,
		Wander,
		Interested,
		Hunt,
		Hooked,
		Spooked,
		Hung,
		Displayed,
		Dead
	};
	
	public bool wanderOnIdle = true;
	public float wanderTime = 1.0f;
	float wanderTimer = 0;
	public float walkSpeed = 2.5f;
	public float runSpeed = 5;
	float rotSpeed = 8.0f;
	float stopDistance = 0.25f;
	float runRange = 20f;
	
	public int fishType;
	public float weight = 1;
	float minWeight = 1;
	float maxWeight = 7;
	public float hookStrength = 5;
	float pullStrength = 8;
	float displayTimer = 4.0f;
	
	Vector3 movement;
	public Vector3 currentDestination;
	Transform myTransform;
	
	public MovementState movementState;
	FishManager fishManager;
	
	float interest;
	Transform floatPosition;
	public bool caught = false;
	
	bool reeling = false;
	
	ParticleEmitter bubbles;
	Transform waterLevel;
	// Use this for initialization
	void Start ()
	{
		myTransform = transform;
		movementState = MovementState.Idle;		
		fishManager = GameObject.Find("FishManager").GetComponent<FishManager>();
		
		weight = Random.Range(minWeight,maxWeight);
		
		// The weight range depends on fishType: type 0 rolls between 1 and about 2.33, type 1
		// between 1 and 3.5, and any other type between 1 and 7.
		if (fishType == 0)
		{
			weight = Random.Range(minWeight,maxWeight/3);
		}
		else if (fishType == 1)
		{
			weight = Random.Range(minWeight,maxWeight/2);
		}
		else
		{
			weight = Random.Range(minWeight,maxWeight);
		}
		
		// Scale is the weight's share of the maximum times the prefab's x scale, applied to all
		// three axes; with a prefab scale of 1 and a weight of 3.5 it is 0.5, and pullStrength
		// drops from 8 to 4.
		float scale = weight / maxWeight;
		scale = myTransform.localScale.x * scale;
		
		//make pulling the fish harder if it is bigger
		pullStrength *= scale;
		
		myTransform.localScale = new Vector3(scale,scale,scale);
		Debug.Log ("Scale = " + scale);
		waterLevel = GameObject.Find("Water").transform;
		bubbles = GetComponentInChildren<ParticleEmitter>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Idle only counts up to wanderTime before picking a wander point when wanderOnIdle is
		// set; Dead has no case because Display disables this component when it enters that state.
		switch(movementState)
		{
		case(MovementState.Idle):
			movement = Vector3.zero;
			if(wanderOnIdle)
			{
				wanderTimer += Time.deltaTime;
				if(wanderTimer > wanderTime)
				{
					movementState = MovementState.Wander;
					Pickdestination();
				}
			}
			break;

		case(MovementState.Wander):
			WanderToDestination();
			break;
		case(MovementState.Hunt):
			HuntFloat();
			break;
		case(MovementState.Interested):
			InterestedInFloat();
			break;
		case(MovementState.Hooked):
			SwimFromHook();
			break;
		case(MovementState.Spooked):
			SwimFromHook();
			break;
		case(MovementState.Hung):
			Hanging();
			break;
		case(MovementState.Displayed):
			Display();
			break;
		}		
		myTransform.position += movement;
		Vector3 pos = myTransform.position;
		pos.y = waterLevel.position.y;
		bubbles.transform.position = pos;
	}
	
	void Display()
	{
		// For four seconds the fish is placed one unit in front of the main camera each frame;
		// after that it is hidden, its collider and this script are switched off, and its state
		// stays at Dead.
		if(displayTimer > 0)
		{
			displayTimer -= Time.deltaTime;
			
			//move fish in front of the camera 
			Vector3 headPos = Camera.main.transform.position;
			headPos += Camera.main.transform.forward;
			myTransform.position = headPos;
			myTransform.eulerAngles = new Vector3(360, 0,0); //face out of the screen
		}
		else
		{
			//set to dead and then will be destroyed after catch screen
			movementState = MovementState.Dead;
			renderer.enabled = false;
			collider.enabled = false;
			enabled = false;
		}
	}
	
	void HuntFloat()
	{
		//give up the hunt if the float is above the water
		if(floatPosition.position.y > waterLevel.position.y + 1){
			movementState = MovementState.Idle;
			return;
		}
		
		myTransform.rotation = Quaternion.Slerp(myTransform.rotation,Quaternion.LookRotation(floatPosition.position - transform.position), rotSpeed * Time.deltaTime);
		// Within 0.25 units the fish bites: if the manager already has a hooked fish, this one
		// flees as Spooked; otherwise it becomes Hooked, reports itself, picks a run-away point
		// and starts at the full hook strength of 5.
		if(Vector3.Distance(floatPosition.position,transform.position) > stopDistance){
			movement = myTransform.forward * runSpeed * Time.deltaTime;
		}else{
			if(fishManager.fishHooked){
				PickRunDestination();
				movementState = MovementState.Spooked;
			}else{
				//take bait
				movementState = MovementState.Hooked;
				movement = Vector3.zero;
				fishManager.FishHooked(this.gameObject);
				PickRunDestination();
				hookStrength = 5;
			}
		}		
	}
	
	void InterestedInFloat()
	{
		//ignore changes to float height if intereseted
		Vector3 pos = floatPosition.position;
		pos.y = waterLevel.position.y;
		
		//keep looking at float
		myTransform.rotation = Quaternion.Slerp(myTransform.rotation,Quaternion.LookRotation(pos - transform.position), rotSpeed * Time.deltaTime);
		
		//decrement interest timer
		interest -= Time.deltaTime;
		
		//give up if less than 0
		if(interest <= 0f){
			// Running out of interest sets Idle, but the distance check below still runs in the
			// same frame, so a fish within 10 units of the float while no fish is hooked goes
			// straight to Hunt.
			movementState = MovementState.Idle;
			movement = Vector3.zero;
		}
		 
		//get close if far away
		if(Vector3.Distance(pos,transform.position) > 10){
			movement = myTransform.forward * walkSpeed * Time.deltaTime;
		}else{
			if(!fishManager.fishHooked)
			{
				StartHunt(floatPosition);
			}
		}
	}
	
	void SwimFromHook()
	{
		// While reeling, the fish holds still and hookStrength drains at pullStrength per second;
		// starting from 5 with a pullStrength of 4, that takes about 1.25 seconds of steady
		// reeling before the fish escapes, turns Spooked and the manager is told.
		if(reeling)
		{
			movement = Vector3.zero;
			hookStrength -= pullStrength * Time.deltaTime;
			if(hookStrength < 0){
				PickRunDestination();
				movementState = MovementState.Spooked;
				fishManager.FishEscaped();
				reeling = false;
			}
		}
		else 
		{
			// Without reeling, strength recovers at 2 per second up to a cap of 5 while the fish
			// swims toward currentDestination; on arrival a Hooked fish picks a fresh run point
			// and a Spooked one goes back to wandering.
			if(hookStrength < 5){
				hookStrength += 2 * Time.deltaTime;
			}else{
				hookStrength = 5;
			}
			
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation,Quaternion.LookRotation(currentDestination - transform.position), rotSpeed * Time.deltaTime);
			if(Vector3.Distance(currentDestination,transform.position) > stopDistance){
				movement = myTransform.forward * walkSpeed * Time.deltaTime;
			}else{
				if(movementState == MovementState.Hooked){
					PickRunDestination();
				}else{
					Pickdestination();
					movementState = MovementState.Wander;
				}
			}
		}
	}
	
	//run from hook
	void PickRunDestination()
	{
		// The run point is a random spot in a 20 by 20 square centred on the float, at the float's
		// height; each pick also emits a burst of bubbles.
		currentDestination = floatPosition.position;
		currentDestination.x += -(runRange * 0.5f) + (runRange * Random.Range(0.0f,1.0f));
		currentDestination.z += -(runRange * 0.5f) + (runRange * Random.Range(0.0f,1.0f));
		bubbles.Emit();
	}
	
	void Pickdestination()
	{
		// Each type wanders inside a square of side smallRange, mediumRange or largeRange centred
		// on its own spawn point; a fishType other than 0, 1 or 2 keeps its old destination.
		if(fishType == 0)
		{
			currentDestination = fishManager.smallSpawnPoint.transform.position;
			currentDestination.x += -(fishManager.smallRange * 0.5f) + (fishManager.smallRange * Random.Range(0.0f,1.0f));
			currentDestination.z += -(fishManager.smallRange * 0.5f) + (fishManager.smallRange * Random.Range(0.0f,1.0f));
		}
		else if (fishType == 1)
		{
			currentDestination = fishManager.mediumSpawnPoint.transform.position;
			currentDestination.x += -(fishManager.mediumRange * 0.5f) + (fishManager.mediumRange * Random.Range(0.0f,1.0f));
			currentDestination.z += -(fishManager.mediumRange * 0.5f) + (fishManager.mediumRange * Random.Range(0.0f,1.0f));
		}
		else if (fishType == 2)
		{
			currentDestination = fishManager.largeSpawnPoint.transform.position;
			currentDestination.x += -(fishManager.largeRange * 0.5f) + (fishManager.largeRange * Random.Range(0.0f,1.0f));
			currentDestination.z += -(fishManager.largeRange * 0.5f) + (fishManager.largeRange * Random.Range(0.0f,1.0f));
		}
		
		movementState = MovementState.Wander;
		
		bubbles.Emit();
	}
	
	void WanderToDestination()
	{
		myTransform.rotation = Quaternion.Slerp(myTransform.rotation,Quaternion.LookRotation(currentDestination - transform.position), rotSpeed * Time.deltaTime);
		if(Vector3.Distance(currentDestination,transform.position) > stopDistance){
			movement = myTransform.forward * walkSpeed * Time.deltaTime;
		}else{
			
			movementState = MovementState.Idle;
			movement = Vector3.zero;
			wanderTimer = 0;
		}
	}
	
	void Hanging()
	{
		//speed is 0 and fish face upwards
		movement = Vector3.zero;
		myTransform.LookAt(transform.position + Vector3.up * 100);
	}
	
	
	public void FloatLanded(float distance)
	{
		Debug.Log ("Float Landed " + distance);
	}
	
	public void StartHunt(Transform pos)
	{
		Debug.Log ("Fish Hunting");
		floatPosition = pos;
		movementState = MovementState.Hunt;
	}
	
	public void StartInterest(Transform pos)
	{
		Debug.Log ("Fish Interested");
		floatPosition = pos;
		movementState = MovementState.Interested;
		interest = 5;
	}
	
	public void AddInterest(Transform pos)
	{
		floatPosition = pos;
		// Each call adds twice the frame time, so calling it once a frame while InterestedInFloat
		// subtracts one frame time gives a net gain; it does not change the state.
		interest += Time.deltaTime * 2;
		Debug.Log ("Fish add interest = " + interest + " State = " + movementState);
	}
	
	public void Caught()
	{
		caught = true;
		movementState = MovementState.Displayed;
	}
	
	public void Hung()
	{
		Debug.Log("Fish Hanging");
		movementState = MovementState.Hung;
	}
	
	public void Reeling(bool reel)
	{
		reeling = reel;
	}
}
