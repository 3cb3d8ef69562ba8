using UnityEngine;

public class HeadTorch : MonoBehaviour {
	private Transform headtransform;
	
	// Use this for initialization
	void Start () {
		headtransform = GameObject.Find("Bip001 HeadNub").transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(headtransform == null)
		{
			headtransform = GameObject.Find("Bip001 HeadNub").transform;	
		}
		else
		{
			gameObject.transform.position = headtransform.position;
			gameObject.transform.rotation = headtransform.rotation;
		}
	}
}
