/*
 * Loads another level when something enters the door's trigger and the listed requirements are
 * met. Start switches the door off unless its global flag holds the required state. OnTriggerEnter
 * checks the equipped item and then the inventory, broadcasting lockedString and stopping on a
 * failure; on success it shows the load screen and sets doorActivated, and the next Update
 * broadcasts destinationSpawn and loads the level.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour 
{
	public string levelToLoad; //Door loads new level
	public string destinationSpawn;// identifier for where to put the player in new level
	public Item itemRequirment;
	public Item inventoryRequirment;
	
	public string inveReqObjectInScene=string.Empty;
	public string lockedString=string.Empty;
	
	public int globalFlag = -1;
	public int globalFlagState = -1;
	
	private bool doorActivated;
	
	// Use this for initialization
	void Start () 
	{
		if (globalFlag > -1)
		{
			if(OverController.globalFlagsArray[globalFlag] != globalFlagState)
			{
				gameObject.active = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(doorActivated)
		{
			Messenger<string>.Broadcast("levelchanged",destinationSpawn);
			Application.LoadLevel(levelToLoad);//load the level
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		Debug.Log("Door Used " + this.name );
		if (itemRequirment != null)
		{
			if(ItemManager.equipedItem == null || 
				ItemManager.equipedItem.itemTypeClass != itemRequirment.itemTypeClass)
			{
				Messenger<string>.Broadcast("event message",lockedString);
					return;
			}
		}
		
		bool reqInScene = false;
		
		// The inventory requirement applies only when inveReqObjectInScene is empty or names an
		// object present in the scene; otherwise the door opens without it.
		if (inveReqObjectInScene != string.Empty)
		{
			if(GameObject.Find(inveReqObjectInScene))
			{
				reqInScene = true;
			}
		}
		else 
		{
			reqInScene = true;
		}
		
		if (inventoryRequirment != null && reqInScene)
		{
			bool hasItem = false;
			foreach (GameObject item in ItemManager.InventoryPanel)
			{
				Item newItem = item.GetComponent<Item>();
				if( newItem.itemTypeClass == inventoryRequirment.itemTypeClass)
				{
					hasItem = true;
				}
			}
			if(!hasItem)
			{
				Messenger<string>.Broadcast("event message",lockedString);
					return;
			}
		}

		if (!string.IsNullOrEmpty(levelToLoad))
		{
			myGUI.loadScreenActive = true;
			doorActivated = true;
		}
		else
		{
			Debug.Log("Level to load not set");
		}
	}
}
