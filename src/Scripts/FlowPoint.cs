using UnityEngine;

public class FlowPoint : MonoBehaviour {

	/// <summary>
	/// FlowManager multiplies this by the point's forward axis to get the flow vector.
	/// </summary>
	public float flowStrength = 1.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	void Update() 
	{
		
	}
}
