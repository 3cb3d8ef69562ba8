using UnityEngine;

/// <summary>
/// A rising column that lifts the glider while it is inside the radius and below the ceiling.
/// </summary>
public class Thermal : MonoBehaviour {

	private float radius;

	private float thermalStrength = 4f;

	private float rotationSpeed = 5.3f;

	private GameObject glider;

	private float maxheight = 55.0f; // Where the gliders thermal stops.

	private Vector3 flatMe;
	// Use this for initialization
	void Start () {
		// Normal Sizes ~1-3
		// Increase thermal strenght to make up for smaller gliders.
		float thermalSize = UnityEngine.Random.Range(1.0F,3.0F);

		// One random factor from 1 to 3 scales size, strength and ceiling together. For example, 2
		// gives strength 8 and a ceiling 110 above ground.
		gameObject.transform.localScale *= thermalSize;

		thermalStrength *= thermalSize;

		// Make the middle of thermal start higher up to justify size.
		maxheight *= thermalSize;

		// Taken after scaling, so the radius is half the final x scale.
		radius = gameObject.transform.localScale.x * 0.5f ;
		glider = GameObject.Find ("Glider");

		// Find ground below and re-place game object on ground:
		RaycastHit hit;
		Vector3 testPoint = transform.position;
		
		// Offset very slightly so that ray fired isn't actually the code its on.
		testPoint.y -= 0.10f;
		
		// Hit Project rays on terrain
		if (Physics.Raycast (testPoint, Vector3.down, out hit)) {
			transform.position = hit.point;
		}

		flatMe = new Vector3(transform.position.x,0,transform.position.z);


		// From here maxheight is absolute, measured from the grounded position.
		maxheight = transform.position.y + maxheight;
	}
	
	// Update is called once per frame
	void Update () {

		if (glider.transform.position.y > maxheight) {
			return;
		}

		// Get Vector : Glide its strength depends on radius from circle's center;
		Vector3 dist;
		// Only horizontal distance counts for being inside.
		Vector3 currentMe = new Vector3(glider.transform.position.x,0,glider.transform.position.z);
		dist = currentMe - flatMe;

		if (dist.magnitude < radius) {

			// Calculate strength which depends on height.
			float strengthDiffHeight = 1.0f - ((glider.transform.position.y - transform.position.y) / (maxheight - transform.position.y));

			// Lift fades linearly to zero at the ceiling.
			float liftImpulse = (thermalStrength*strengthDiffHeight);

			// This runs 1.1 at the centre to 0.1 at the rim, so the rim still gives some lift. At
			// ground level in the centre, strength 4 yields 4.4 per second.
			float strengthDiffRadial  = 1.1f - (dist.magnitude/radius); 

			liftImpulse *= strengthDiffRadial ;
			Debug.Log ("Glider in thermal "+liftImpulse + " glider y  "+ glider.transform.position.y + " tophieght " + maxheight + " height diff "+ strengthDiffHeight);
			
			glider.transform.position += new Vector3(0,(liftImpulse*Time.deltaTime),0);

		}

		gameObject.transform.Rotate(Vector3.up, rotationSpeed * Time.smoothDeltaTime);
	}
}
