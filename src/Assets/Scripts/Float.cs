/*
 * Applies buoyancy to the float in FixedUpdate, using a shared static water transform that
 * FishingRod also reads. The first physics step in which the buoyancy point is within floatHeight
 * above the water reports a landing to FishManager; Fisherman clears floating when the float is
 * reeled home.
 */
using UnityEngine;

public class Float : MonoBehaviour {

	public Transform bouyancyPoint;
	public static Transform waterLevel;
	public float floatHeight = 1f;
	public float bounceDamp = 0.05f;
	private FishManager fishManager;
	public bool floating;

	// Use this for initialization
	void Start () {
		waterLevel = GameObject.Find("Water").transform; 
		fishManager = GameObject.Find("FishManager").GetComponent<FishManager>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// The value is 0 at floatHeight above the water and larger the deeper the point sits; e.g.
		// 0.5 above with floatHeight 1 gives 0.5.
		float floatness = 1f - (bouyancyPoint.position.y - waterLevel.position.y) / floatHeight;
		if(floatness > 0){
			if(!floating){
				floating = true;
				fishManager.FloatLanded();
			}
			// This pushes against gravity in proportion to the submersion, minus a damping term on
			// vertical speed, so the float settles instead of bouncing.
			Vector3 force = - Physics.gravity * (floatness - rigidbody.velocity.y * bounceDamp);
			rigidbody.AddForceAtPosition(force, bouyancyPoint.position);
			Vector3 temp = rigidbody.velocity;
			// Halves the horizontal speed on each physics step spent in water.
			temp.x *= 0.5f;
			temp.z *= 0.5f;
			rigidbody.velocity = temp;

		}
	}
}
