/*
 * Keeps a waypoint alive across scene loads, destroying it when scene index 1 loads; after Placed
 * is called, its scale grows from zero toward three units over about a fifth of a second.
 */
using UnityEngine;

public class WaypointScript : MonoBehaviour {

	float scale;

	bool placed = false;

	Vector3 scaleVec;

	// Use this for initialization
	void Start () {

		DontDestroyOnLoad (gameObject);

		scaleVec = new Vector3 (3f, 3f, 3f);
	}
	
	// Update is called once per frame
	void Update () {
	
		if (placed) {

			if(scale < 1){
				scale += 5f * Time.deltaTime;
			}else{
				scale = 0;
				placed = false;
			}

			transform.localScale = scaleVec * scale;

		}
	}

	void OnLevelWasLoaded(int level){
		if (level == 1) {
			Destroy(gameObject);
			return;
		}
	}

	public void Placed(){
		transform.localScale *= 0f;
		placed = true;
	}


}
