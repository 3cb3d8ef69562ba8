/*
 * Compass item whose use sets myGUI's compass flag from the resulting in-use state, and whose
 * deactivation clears it.
 */
using UnityEngine;

public class Compass : Item {
	
	
	public void Use() {
		base.Use();
		
		if (inUse)
		{
			myGUI.compassActive = true;			
		}
		else
		{
			myGUI.compassActive = false;					
		}		
		Debug.Log("Overloaded Use function");
	}
	
	
	public override void Deactivate() {
		base.Deactivate();
		myGUI.compassActive = false;
	}
}
