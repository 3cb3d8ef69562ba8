using UnityEngine;

public class GuiButton : MonoBehaviour {
	
	public bool top = true;
	public bool right = true;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Unity only calls this when the mouse clicks on this object's collider.
	/// </summary>
	void OnMouseDown() 
	{
		Debug.Log("Button Pressed");
	}

}
