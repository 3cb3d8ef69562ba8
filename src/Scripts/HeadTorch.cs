/*
 * Keeps this object's position and rotation locked to a head bone found by name, retrying the
 * lookup each frame until that bone exists, since it may appear after this object starts.
 */
using UnityEngine;

public class HeadTorch : MonoBehaviour {
	private Transform headtransform;
	
	// Use this for initialization
	void Start () {
		GameObject head = GameObject.Find("Bip001 HeadNub");
		if(head != null) headtransform = head.transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(headtransform == null)
		{
			GameObject head = GameObject.Find("Bip001 HeadNub");
			if(head != null) headtransform = head.transform;	
		}
		else
		{
			gameObject.transform.position = headtransform.position;
			gameObject.transform.rotation = headtransform.rotation;
		}
	}
}
