using UnityEngine;

public class SpinScript : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Rotates about Y at 100 degrees per second, independent of frame rate.
        transform.Rotate(Vector3.up * Time.deltaTime * 100);
	}
}
