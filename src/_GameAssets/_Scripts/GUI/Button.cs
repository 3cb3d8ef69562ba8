/*
 * A 3D HUD button shown or hidden through its renderer and collider. ManualUpdate acts only when
 * this frame's mouse press raycasts onto this button's own collider. It then acts by object name
 * (inventory, item, map or quit) and broadcasts "button pressed", which Player uses to ignore that
 * tap.
 */
using UnityEngine;

public class Button : MonoBehaviour {

	public Texture buttonTexture;
	public Texture toggledTexture;
	private int lastPressFrame = -1;
	
	public void Activate()
	{
		renderer.enabled = true;
		collider.enabled = true;
		renderer.material.mainTexture = buttonTexture;
	}
	
	public void Deactivate()
	{
		renderer.enabled = false;
		collider.enabled = false;
	}
	
	public void ToggleTexture(bool toggled)
	{
		renderer.material.mainTexture = toggled ? toggledTexture : buttonTexture;
	}
	
	//called by the game camera each fixed step: a tap on this button acts for the hud
	public void ManualUpdate()
	{
		// Since ManualUpdate may run several times in one frame, lastPressFrame stops a single
		// press from acting twice.
		if (!Input.GetMouseButtonDown(0) || lastPressFrame == Time.frameCount)
		{
			return;
		}
		RaycastHit hit;
		if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) || hit.collider.gameObject != gameObject)
		{
			return;
		}
		lastPressFrame = Time.frameCount;
		GameObject gameController = GameObject.Find("GameController(Clone)");
		switch (name)
		{
			case "InventoryButton":
				gameController.GetComponent<myGUI>().ToggleInventoryWindow();
				break;
			case "ItemButton":
				gameController.GetComponent<ItemManager>().UseCurrentItem();
				break;
			case "MapButton":
				myGUI.ToggleMap();
				break;
			case "Quit":
				myGUI.quitButtonClicked = true;
				break;
		}
		// The broadcast goes out even when the name matches none of the cases.
		Messenger<bool>.Broadcast("button pressed", true);
	}
	
	public void OnLevelWasLoaded(int level)
	{
		// After each level load, the item button hides itself while no item is equipped.
		if (name == "ItemButton" && ItemManager.equipedItem == null)
		{
			Deactivate();
		}
	}
}
