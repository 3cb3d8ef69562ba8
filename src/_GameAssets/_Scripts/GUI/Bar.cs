/*
 * Places a bar left or right and high or low, with its height set to 0.2 times a fill clamped to
 * 0..1, so 0.5 gives 0.1. Colour names other than "red" and "yellow" give white.
 */
using UnityEngine;

public class Bar : MonoBehaviour {

	public bool right;
	public bool top;
	public float fill;
	
	void Start () {
		transform.localPosition = new Vector3(right ? 0.45f : -0.45f, top ? 0.1f : -0.2f, 1);
	}
	
	public void SetBar(float amount)
	{
		fill = Mathf.Clamp01(amount);
		transform.localScale = new Vector3(0.03f, 0.2f * fill, 0.03f);
	}
	
	public void SetColor(string colour)
	{
		renderer.material.color = colour == "red" ? Color.red : colour == "yellow" ? Color.yellow : Color.white;
	}
}
