using UnityEngine;

public class GlobalTriggerEvent : MonoBehaviour {
	
	public int globalFlagID ;
	
	// Sets the state at which the target will be active.
	public int triggerState = 1;

	public string triggerMessage = string.Empty;

	public int setStateOnTrigger = -1;
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	/// <summary>
	/// Only Player-tagged colliders act, and only while the flag equals triggerState. Any message,
	/// sound or flag change happens in that case alone.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{

		Debug.Log("Global trigger hit");

		if(other.tag == "Player")
		{
			Debug.Log("by Player");

			if(OverController.globalFlagsArray[globalFlagID]== triggerState)
			{
				Debug.Log("Flag set");
				if(triggerMessage != string.Empty)
				{
					Messenger<string>.Broadcast("event message", triggerMessage);
				}

			
				AudioSource source = gameObject.GetComponent<AudioSource>();
				if(source != null)
				{
					source.Play();
				}

				// A negative setStateOnTrigger leaves the flag as it is, so the trigger can fire
				// on every entry.
				if(setStateOnTrigger > -1)
				{
					OverController.globalFlagsArray[globalFlagID] = setStateOnTrigger;
				}
			}
			else
			{
				Debug.Log("Flag unset");
			}
			
		}
		
	}
	
	
	
}
