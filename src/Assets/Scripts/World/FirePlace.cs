using UnityEngine;

public class FirePlace : Useable {

	public GameObject fireParticles;

	void Start () {
	
		base.Start();
		GameObject fire = Instantiate(fireParticles,transform.position,transform.rotation) as GameObject;
	}
	
	void Update () {
	
		base.Update();
	}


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
