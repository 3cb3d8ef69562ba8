/*
 * Base inventory item: a scene pickup that hides itself and joins the static inventory list, then
 * switches between in use and idle when used, spending limited uses and timing out after useTime
 * seconds. ItemManager drives it by calling Use and, each frame while equipped, UpdateItem.
 * Deactivate destroys the item once its uses reach zero.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	
	public Texture iconTexture;
	public Texture iconTextureSelected;  
	public string itemName;
	public bool isCraftable;
	public Item craftsWith;
	public Item craftCreates;
	public Item craftCreatesSecondary;
	public bool isCarryable;
	public bool pickedUp;
	public int itemID;
	public bool isEquipped;
	/// <summary>
	/// -1 means unlimited; otherwise each activation spends one, e.g. 1 becomes 0, and the next
	/// Deactivate destroys the item.
	/// </summary>
	public int noofUses = -1;
	/// <summary>
	/// Seconds an activation lasts before UpdateItem deactivates it; -1 means it stays active until
	/// used again.
	/// </summary>
	public float useTime = -1;
	private float useTimer;
	public bool manualUseEnabled;
	public bool inUse;
	public string itemTypeClass = string.Empty;
	public GameObject useWith;
	public string description = "Item Description";
	public string oneClickString = string.Empty;
    public bool indestructable;

	void Awake() 
	{
	}
	
	void Start () 
	{
		AddCollider();
		tag = "Item";
		transform.parent = null;
	}
	
	
	public void AddCollider()
	{
		if (collider == null)
		{
			gameObject.AddComponent(typeof(BoxCollider));
		}
	}
	
	public void UpdateItem()
	{
		if (inUse == true && useTime > -1)
		{
			useTimer += Time.deltaTime;
			if (useTimer > useTime)
			{
				Deactivate();
			}
		}
	}
	
	/// <summary>
	/// forceUsedUp removes, unequips and destroys the item at once, without touching the use count.
	/// </summary>
	public void Use(bool forceUsedUp = false) {
		if(forceUsedUp)
		{
            ItemManager.InventoryPanel.Remove(gameObject);
			GameObject.Find("GameController(Clone)").GetComponent<ItemManager>().UnequipItem();
			Destroy(gameObject);
			return;
		}
		
		if(inUse == false)
		{
			if (noofUses != -1)
			{
				if (noofUses > 0)
				{
					noofUses--;
					Debug.Log("item noof uses  = " + noofUses);
				}
				else
				{
					return;
				}
			}
			inUse = true;
			useTimer = 0;
			Debug.Log("Item Activated  = " + itemName);			
		}
		else
		{
			Deactivate();			
		}
	}


	public virtual void Deactivate() {
		Debug.Log("Item deactivated : " + name);
		inUse = false;	
			
		if (noofUses == 0)
		{
            ItemManager.InventoryPanel.Remove(gameObject);
			GameObject.Find("GameController(Clone)").GetComponent<ItemManager>().UnequipItem();
			Destroy(gameObject);
		}
	}

	public void Pickup() {

		Debug.Log("item debug: " + name + " itemID:" + itemID);
		// Items with ID -1, such as crafted or reloaded ones, are not collected again.
		if(itemID == -1)
		{
			return;	
		}
        Messenger<string>.Broadcast("event message",itemName + " collected.");
		
        ItemManager.InventoryPanel.Add(gameObject);
        DontDestroyOnLoad(gameObject);
        renderer.enabled = false;
        collider.enabled = false;
        enabled = false;
        pickedUp = true;
		// Parks the hidden item far above the scene, where it persists across loads out of sight.
		transform.position = new Vector3(0,1000,0);
        Transform mapMarkerChild = transform.Find("map_marker");
		if(mapMarkerChild)
		{
			Destroy(mapMarkerChild.gameObject);	
		}
		Messenger<int>.Broadcast("item collected",itemID);
	}
}
