using UnityEngine;

public class FollowCamera : MonoBehaviour {

	private Transform cameraTransform;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The camera is cached on the first frame, and following starts on the next.
		if(cameraTransform == null){
			cameraTransform = Camera.main.transform;
		}else {
			transform.position = cameraTransform.position;
		}

	}
}
