using UnityEngine;

/// <summary>
/// Holds per-point camera settings. This class reads neither field itself.
/// </summary>
public class StaticCameraPoint : MonoBehaviour
{
    //Field of view to use for the point
    public float fieldOfView = 60f;
    public float zoomSpeed = 5f;
	
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
