/*
 * Floats a rigidbody by pushing up at each buoyancy point that sits below water level plus
 * floatHeight.
 */
using UnityEngine;

public class Boat : MonoBehaviour {
		
	public Transform[] bouyancyPoints;
	public Transform waterLevel;
	public float floatHeight = 1.0f;
	public float bounceDamp = 0.05f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () 
	{
		foreach ( Transform bCheck in bouyancyPoints ) 
		{
			// E.g. floatHeight 1 and a point 0.5 below the water give 1.5; at water level 1
			// cancels gravity; 1 or more above gives no force.
			float forceFactor = 1.0f - ( ( bCheck.position.y - waterLevel.position.y ) / floatHeight );
			if ( forceFactor > 0.0f ) 
			{
				Vector3 uplift = -Physics.gravity * ( forceFactor - rigidbody.velocity.y * bounceDamp );
				rigidbody.AddForceAtPosition( uplift, bCheck.position );
			}
		}
			
	}
}
