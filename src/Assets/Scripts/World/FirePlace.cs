/*
 * Fireplace useable that spawns its fire particles at its own position on start.
 */
using UnityEngine;

public class FirePlace : Useable {

	public GameObject fireParticles;

	void Start () {
	
		base.Start();
		Instantiate(fireParticles,transform.position,transform.rotation);
	}
	
	void Update () {
	
		base.Update();
	}


	/// <summary>
	/// Hides the base Used rather than overriding it, so callers cast to FirePlace to reach it.
	/// </summary>
	public void Used(string itemClass)
	{
		Debug.Log ("Fireplace overloaded used");
		
		base.Used (itemClass); 
		
		if(itemClass!=useWith.GetComponent<Item>().itemTypeClass)
		{
			return;
		}
	}
}
