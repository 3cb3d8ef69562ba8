using UnityEngine;

/// <summary>
/// Start and Update are empty, so this only holds the glider field.
/// </summary>
public class GliderTarget : MonoBehaviour {
	
	GameObject glider;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
