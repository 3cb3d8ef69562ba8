using UnityEngine;

public class GliderBody : MonoBehaviour {
	
	
	
	HangGlider glider;
	// Use this for initialization
	void Start () {
		// An object named "Glider" with HangGlider must exist when Start runs.
		glider = GameObject.Find("Glider").GetComponent<HangGlider>();
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Forwards physics events from this body to the glider.
	/// </summary>
	void OnCollisionEnter( Collision collision) {
		glider.OnCollisionEnter(collision);
	}
	void OnTriggerEnter(Collider other) {
		glider.OnTriggerEnter(other);
	}
	
}
