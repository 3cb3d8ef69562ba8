using UnityEngine;

public class CutsceneTrigger : MonoBehaviour 
{
	public Cutscene cutsceneToTrigger;
	
	// Use this for initialization
	void Awake () 
	{
		// Registers this trigger so the cutscene can use and destroy it when it ends.
		if(cutsceneToTrigger)
		{
			cutsceneToTrigger.SetTrigger(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Any collider entering starts the cutscene, but only if it has not been played.
		if (cutsceneToTrigger && !cutsceneToTrigger.played) cutsceneToTrigger.StartCutscene();
	}
}
