/*
 * Owns the inventory, the equipped item and crafting, and tracks which numbered scene items were
 * collected. The inventory and equipped item are static, so they survive scene loads alongside the
 * item objects kept with DontDestroyOnLoad. Item-collected messages mark slots in collectedItems,
 * which CheckIDS uses after each load to destroy scene copies already taken. The inventory
 * round-trips as comma-separated prefab names through ReturnInventoryString and SetInventory, and
 * collection flags through ReturnItemString and LoadItemString. Calls on equipped items dispatch
 * on itemTypeClass so that each subclass's own non-virtual Use and UpdateItem run.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour {
	
	public myGUI guiManager;
	
	public Item craftItemOne;
	public Item craftItemTwo;
	
	
    /// <summary>
    /// Static, so the list outlives this component; it holds only GameObjects, and Items are
    /// fetched from them on demand.
    /// </summary>
    private static List<GameObject> inventory = new List<GameObject>();
    public static List<GameObject> InventoryPanel
    {
        get { return inventory; }
    }
	
	public static Item equipedItem = null;
	
	private int totalNoofItems;
	private int[] collectedItems;
	
	private Button itemButton;
	
	
	void Start () 
	{
		itemButton = GameObject.Find("ItemButton").GetComponent<Button>();
		Messenger<int>.AddListener("item collected", ItemCollected);
        // collectedItems is not allocated here; SetItems must supply an array of at least
        // totalNoofItems entries before CheckIDS or the string methods run.
        totalNoofItems = GameObject.Find("OverController").GetComponent<OverController>().totalNoofItems;
		
		string[] inventoryArray = GameObject.Find("OverController").GetComponent<OverController>().ReturnIventoryArray();
		
		if(inventoryArray.Length > 0)
		{
			SetInventory(inventoryArray);
		}
		
		CheckIDS();
	}
	
	void OnLevelWasLoaded(int level)
	{
		// Level 1 wipes the inventory: the objects are destroyed first, then the list that still
		// referenced them is emptied.
		if (level == 1)
		{
			ClearInventory();
			InventoryPanel.Clear();
		}
		else
		{
			// The item button belongs to the new scene, so it is looked up again and reskinned for
			// the carried-over equipped item.
			itemButton = GameObject.Find("ItemButton").GetComponent<Button>();
			Debug.Log("ItemManager level loaded");
			CheckIDS();
			if (equipedItem != null)
			{
				itemButton.buttonTexture = equipedItem.iconTexture;
				itemButton.Activate();
			}
		}
	}
	
	void Update()
	{
		if(equipedItem == null) return;
		
		if(equipedItem.itemTypeClass != string.Empty)
		{
			switch(equipedItem.itemTypeClass)
			{
				case "Compass":
					Compass c = equipedItem as Compass;
					c.UpdateItem();
					break;
				
				case "Map":
					Map m = equipedItem as Map;
					m.UpdateItem();
					break;
				
				case "FlintSteel":
					FlintSteel f = equipedItem as FlintSteel;
					f.UpdateItem();
					break;
				
				case "Lantern":
					Lantern l = equipedItem as Lantern;
					l.UpdateItem();
					break;
				
				default :
					equipedItem.UpdateItem();
				break;
			}
		}
		else
		{
			equipedItem.UpdateItem();	
		}
	}
	
	
	private void ItemCollected(int itemID)
	{
        Camera.mainCamera.GetComponent<AudioSource>().Play();
		// The item ID indexes the array directly, so IDs must run from 0 to its length minus one.
		collectedItems[itemID] = 1;
	}
	
	/// <summary>
	/// Joins the flags with commas, e.g. 3 items with [1,0,1] give "1,0,1"; the trailing comma is
	/// stripped.
	/// </summary>
	public string ReturnItemString()
	{
		string s = string.Empty;	
		
		for (int i = 0; i < totalNoofItems; i++)
		{
			s = s + collectedItems[i] + ",";
		}
		s = s.Remove(s.Length-1,1);
		return s;
	}
	
	public void LoadItemString(string itemString)
	{
		string[] ss = itemString.Split(new char[] {','});
		for (int i = 0; i < totalNoofItems; i++)
		{
			int si;
			// A field that fails to parse is stored as 0, meaning not collected.
			int.TryParse(ss[i],out si);
			collectedItems[i] = si;
		}
	}
	
	public void SetItems(int[] itemArray)
	{
		collectedItems = itemArray;
	}
	
	private void CheckIDS()
	{
		//find all gameobjects with tag item
		GameObject[] sceneItems = GameObject.FindGameObjectsWithTag("Item");
		
		Debug.Log("collectedItems " + collectedItems.Length);
		// Uncollected items are left in place; items with ID -1 are skipped, and picked-up ones
		// are spared, since carried items are tagged Item too.
		if (collectedItems.Length < 1) return;
		
		foreach (GameObject g in sceneItems)
		{
			Item item = g.GetComponent<Item>();
			if(item.itemID > -1)
			{
				Debug.Log("Item Found ID = " + item.itemID + " item array = " + collectedItems[item.itemID]);
				if (collectedItems[item.itemID] == 1 && item.pickedUp == false)
				{
					Debug.Log("Item Destroyed = " + item.itemName);
					Destroy(g);
				}
			}
		}
		//iterate through scene items looking for ID
		//if ID exists destroy game object
		
	}
	
	
	//found item lets equip it
	public void EquipItem(Item item)
	{
		// The previous item's isEquipped is cleared so that only one item reports equipped.
		if(equipedItem != null)
		{
			equipedItem.isEquipped = false;	
		}
		equipedItem = item;
		item.isEquipped = true;
		itemButton.buttonTexture = item.iconTexture;
		itemButton.Activate();
	}
	
	public void CraftItem(Item item)
	{
		if(!item.isCraftable)
		{
			if(craftItemOne != null)
			{
				guiManager.eventText = craftItemOne.itemName + " and " + item.itemName + " don't seem to go together.";
			}
			else
			{
				guiManager.eventText = item.itemName + " doesn't seem to go with anything.";
			}
			return;
		}
		
		// The first craftable item chosen waits in craftItemOne; choosing the same item again is
		// ignored rather than paired with itself.
		if(craftItemOne == null)
		{
			craftItemOne = item;
			Debug.Log("Craft item one set " + craftItemOne.name);
		}
		else
		{
			if(craftItemOne == item)
				return;
			
			craftItemTwo = item;
			Debug.Log("Craft item two set " + craftItemTwo.name);
		}
		
		
		// Both items must name each other's type in craftsWith; e.g. A.craftsWith of type B and
		// B.craftsWith of type A.
		if(craftItemOne != null && craftItemTwo != null)
		{
			//check if combine each other
			if(craftItemOne.craftsWith.itemTypeClass == craftItemTwo.itemTypeClass && craftItemTwo.craftsWith.itemTypeClass == craftItemOne.itemTypeClass)
			{
				// they do, pass nevironment one new item
				
				GameObject o = Instantiate(Resources.Load(craftItemOne.craftCreates.name), new Vector3(0f, -1000f, 0f),Quaternion.identity) as GameObject;
				// Instantiate appends "(Clone)", so text before the first '(' restores the prefab
				// name that ReturnInventoryString saves and Resources.Load reloads.
				string[] split = o.name.Split(new char[] {'('});
				o.name = split[0];
				o.renderer.enabled = false;
				o.GetComponent<Item>().enabled = false;
				o.GetComponent<Item>().pickedUp = true;
				// ID -1 keeps CheckIDS and Pickup from treating the crafted item as a numbered
				// collectable.
				o.GetComponent<Item>().itemID = -1;
				DontDestroyOnLoad(o);
				InventoryPanel.Add(o);
				UnequipItem();
				if (craftItemOne.craftCreatesSecondary != null)
				{
					o = Instantiate(Resources.Load(craftItemOne.craftCreatesSecondary.name), new Vector3(0f, -1000f, 0f),Quaternion.identity) as GameObject;
					split = o.name.Split(new char[] {'('});
					o.name = split[0];
					o.renderer.enabled = false;
					o.GetComponent<Item>().enabled = false;
					o.GetComponent<Item>().pickedUp = true;
					o.GetComponent<Item>().itemID = -1;
					DontDestroyOnLoad(o);
					InventoryPanel.Add(o);
				}
				guiManager.eventText = craftItemOne.itemName + " and " + craftItemTwo.itemName + " combined to make " + craftItemOne.craftCreates.itemName;
				Debug.Log("Removing Craft items " + craftItemOne.gameObject.name + " and " + craftItemTwo.gameObject.name);
				// Indestructible ingredients stay in the inventory after crafting.
				if (craftItemOne.indestructable == false)
				{	
					InventoryPanel.Remove(craftItemOne.gameObject);
					Destroy(craftItemOne.gameObject);
				}
				if (craftItemTwo.indestructable == false)
				{
					InventoryPanel.Remove(craftItemTwo.gameObject);
					Destroy(craftItemTwo.gameObject);
				}
			}
			else
			{
				guiManager.eventText = craftItemOne.itemName + " and " + craftItemTwo.itemName + " don't seem to go together.";
				Debug.Log("Event Text set = " + guiManager.eventText);
			}
			
		}
	}
	
	public void UnequipItem()
	{
		//if equipped item != null
		if(equipedItem != null)
		{
			Debug.Log("Unequip Item : " + equipedItem.itemName);
			//make sure item is deactivated and not in use
			equipedItem.isEquipped = false;
			equipedItem.inUse = false;
			// Runs the old item's UpdateItem once more with inUse and isEquipped false, so e.g. a
			// lantern turns off its light and hides its helmet.
			Update();
		}
		
		//equip item null
		equipedItem = null;
		itemButton.Deactivate();
		
	}
	
	
	//use current item
	public void UseCurrentItem(bool manual = false)//or SingleTap
	{
		// Items with a useWith target are not used from here, and a manual use needs
		// manualUseEnabled.
		if(equipedItem.useWith) return;
		if(manual && !equipedItem.manualUseEnabled) return;
		
		// The subclasses hide Item.Use instead of overriding it, so the cast is what reaches their
		// own version.
		if(equipedItem.itemTypeClass != string.Empty)
		{
			switch(equipedItem.itemTypeClass)
			{
				case "Compass":
					Compass c = equipedItem as Compass;
					c.Use();
					break;
				
				case "Map":
					Map m = equipedItem as Map;
					m.Use();
					break;
				
				case "FlintSteel":
					FlintSteel f = equipedItem as FlintSteel;
					f.Use();
				break;
			
				case "Lantern":
					Lantern l = equipedItem as Lantern;
					l.Use();
				break;
				
				default :
					equipedItem.Use();
				break;
			}
		}
		else
		{
			equipedItem.Use();	
		}
		
	}
	
	public string ReturnInventoryString()
	{
		string s = string.Empty;
		
		foreach (GameObject g in InventoryPanel)
		{
			Item i = g.GetComponent<Item>();
			// Stored names drop the "(Clone)" suffix, e.g. "Compass,Map".
			string[] split = i.name.Split(new char[] {'('});
			s = s + split[0] + ",";
		}
		if(s.Length > 0)
		{
			s = s.Remove(s.Length-1,1);	
		}
		return s;	
	}
	
	public void SetInventory(string[] inventoryArray)
	{
		foreach (string s in inventoryArray)
		{
			Debug.Log("Item to load  = " + s);
			if(s != string.Empty)
			{
				// Each name must match a prefab under Resources; the copy is hidden and parked far
				// below the scene, like a picked-up item.
				GameObject o = Instantiate(Resources.Load(s), new Vector3(0f, -1000f, 0f),Quaternion.identity) as GameObject;
				string[] split = o.name.Split(new char[] {'('});
				o.name = split[0];
				o.renderer.enabled = false;
				o.collider.enabled = false;
				o.GetComponent<Item>().enabled = false;
				o.GetComponent<Item>().pickedUp = true;
				o.GetComponent<Item>().itemID = -1;
				DontDestroyOnLoad(o);
				InventoryPanel.Add(o);
			}
		}
	}
	
	/// <summary>
	/// Destroys the objects but leaves the list entries; callers clear the list separately.
	/// </summary>
	public void ClearInventory()
	{
		foreach (GameObject g in InventoryPanel)
		{
			if (g)
			{
				Destroy(g);
			}
		}
	}
}
