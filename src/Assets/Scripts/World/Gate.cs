/*
 * Gate useable that swings about its local Y axis between closedAngle and openAngle, starting from
 * the open flag.
 */
using UnityEngine;

public class Gate : Useable {

	public bool open=false;
	
	public float closedAngle = 0;
	public float openAngle = 224;
	
	void Start () {
	
		base.Start();
		//set correct rotation based on starting state
		
		Vector3 eulerRotation;
		
		if(open)
		{
			eulerRotation = new Vector3(0,openAngle,0);
		}
		else
		{
			eulerRotation = new Vector3(0,closedAngle,0);	
		}
		
		gameObject.transform.localEulerAngles = eulerRotation;
	}
	
	void Update () {
		base.Update();
	}
	
	public void Used()
	{
		Debug.Log ("Gate overloaded used");
		
		base.Used();

		// The base call may return early when the gate is already used, but the swing still
		// happens on every call.
		if(open)
		{
			//reset to closed angle
			Vector3 eulerRotation = new Vector3(0,closedAngle,0);
			gameObject.transform.localEulerAngles = eulerRotation;
			
			open = false;
		}
		else
		{
			//open
			Vector3 eulerRotation = new Vector3(0,openAngle,0);
			gameObject.transform.localEulerAngles = eulerRotation;
			
			open = true;
		}
	}
}
