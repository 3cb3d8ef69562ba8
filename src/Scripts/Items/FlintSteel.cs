/*
 * Flint and steel item that adds only logging to the base use and update.
 */
using UnityEngine;

public class FlintSteel : Item {
	
	
	public void Use() {
		base.Use();
		Debug.Log("Overloaded Use function");
	}
	
	
	public void UpdateItem()
	{
		base.UpdateItem();
	}

}
