using UnityEngine;

public class Compass : Item {
	
	
	public void Use() {
		base.Use();
		
		if (inUse)
		{
			myGUI.compassActive = false;			
		}
		else
		{
			myGUI.compassActive = true;					
		}		
		Debug.Log("Overloaded Use function");
	}
	
	
	public void Deactivate() {
		base.Deactivate();
		myGUI.compassActive = false;
	}
}
