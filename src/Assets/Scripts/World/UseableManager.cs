using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps three per-ID arrays of 0/1 flags, saved as comma-separated strings and reapplied to scene
/// objects after each load.
/// </summary>
public class UseableManager : MonoBehaviour {
	
	public int totalNoofUseables;
	private int[] activatedUseables;
	private int[] usedUseables;
	private int[] destroyedUseables;
	public static bool loadingUseables = false;
	
	void Start () {
		
		// SetUseables must have run before Start, since CheckIDS indexes the arrays; every
		// useableID must be below totalNoofUseables.
		totalNoofUseables = GameObject.Find ("OverController").GetComponent<OverController>().totalNoofUseables;
		Messenger<int>.AddListener("useable activated",UseableActivated);
		Messenger<int>.AddListener("useable used",UseableUsed);
		Messenger<int>.AddListener("useable destroyed",UseableDestroyed);
		
		CheckIDS();
	}
	
	void OnLevelWasLoaded(int level) { 
		
		CheckIDS();
	}
	
	void Update () {
		
	}
	
	public void SetUseables(int[] activatedArray,int[] usedArray,int[] destroyedArray)
	{
		activatedUseables = activatedArray;
		usedUseables = usedArray;
		destroyedUseables = destroyedArray;
	}
	
	/// <summary>
	/// Needs totalNoofUseables of at least 1; with flags 1,0,1 it returns "1,0,1" after dropping
	/// the trailing comma.
	/// </summary>
	public string ReturnActivatedUseableString()
	{
		string returnString=string.Empty;
		
		Debug.Log (activatedUseables.Length);
		
		for(int a=0;a<totalNoofUseables;a++)
		{
			
			
			returnString = returnString + activatedUseables[a] + ",";
		}
		returnString = returnString.Remove(returnString.Length -1,1);
		return returnString;
	}


	public string ReturnUsedUseableString()
	{
		string returnString=string.Empty;
		
		for(int a=0;a<totalNoofUseables;a++)
		{
			returnString = returnString + usedUseables[a] + ",";
		}
		returnString = returnString.Remove(returnString.Length -1,1);
		return returnString;
	}

	public string ReturnDestroyedUseableString()
	{
		string returnString=string.Empty;
		
		Debug.Log (destroyedUseables.Length);
		
		for(int a=0;a<totalNoofUseables;a++)
		{
			returnString = returnString + destroyedUseables[a] + ",";
		}
		returnString = returnString.Remove(returnString.Length -1,1);
		return returnString;
	}
	
	/// <summary>
	/// Each string needs at least totalNoofUseables fields. The destroyed flags are not loaded
	/// here.
	/// </summary>
	public void LoadUseableStrings(string activeUseableString,string usedUseableString)
	{
		string[] activeSplitString = activeUseableString.Split(',');
		for(int a=0;a<totalNoofUseables;a++)
		{
		
			// A field that fails to parse becomes 0, so it reads as not activated.
			int.TryParse(activeSplitString[a],out activatedUseables[a]);
		}
		
		string[] usedSplitString = usedUseableString.Split(',');
		for(int a=0;a<totalNoofUseables;a++)
		{		
			int.TryParse(usedSplitString[a],out usedUseables[a]);
		}
	}
	
	
	void CheckIDS()
	{
		// Useable.Used reads this flag to treat the calls below as replays; it must be reset at
		// the end.
		loadingUseables = true;
		Debug.Log ("Loading useables is TRUE");

		//called immediately after loading a scene as the useables are the last things to get loaded in (no reference)
		GameObject[] useables = GameObject.FindGameObjectsWithTag("Useable");
		
		foreach(GameObject useableGO in useables)
		{
			Useable thisUse = useableGO.GetComponent<Useable>();
			
			// Negative IDs are never persisted.
			if(thisUse.useableID>-1)
			{			
				// Destroyed is checked first and skips the rest, so a destroyed useable is neither
				// activated nor replayed.
				if(destroyedUseables[thisUse.useableID]==1)
				{
					//destroy this useable as it has already been destroyed

					Destroy(thisUse.gameObject);
					continue;
				}
				
				if(activatedUseables[thisUse.useableID]==1)
				{
					//set this object to be fully active (i.e. fires lit)
					thisUse.activated=true;
				}
				
				if(usedUseables[thisUse.useableID]==1)
				{
					Debug.Log ("Useable used");
					//call the useable with item method if we have used this useable we should use it again on load
					if(thisUse.useableTypeClass!=string.Empty)
					{
						// Subclass Used methods hide the base ones, so they only run after casting
						// to the subclass; useableTypeClass must match the component's actual type
						// or the cast yields null.
						switch(thisUse.useableTypeClass)
						{

						case "FirePlaceLit":
							FirePlace fp = (thisUse as FirePlace);
							// Passing useWith's own class guarantees the base class check passes
							// on replay.
							fp.Used (thisUse.useWith.GetComponent<Item>().itemTypeClass);
							break;

						case "Gate":
							Gate gt = (thisUse as Gate);
							// Replaying toggles the gate once from its state at this point.
							gt.Used ();
							break;
							
						default:
							if(thisUse.useWith!=null)
								thisUse.Used (thisUse.useWith.GetComponent<Item>().itemTypeClass);
							else
								thisUse.Used ();
							break;
						}
					}
					else
					{
						if(thisUse.useWith!=null)
							thisUse.Used (thisUse.useWith.GetComponent<Item>().itemTypeClass);
						else
							thisUse.Used ();
					}
				}
			}
		}
		loadingUseables = false;
		Debug.Log ("Loading useables is FALSE");
	}
	
	void UseableActivated(int useableID)
	{
		activatedUseables[useableID]=1;
	}
	
	void UseableUsed(int useableID)
	{
		Debug.Log ("useableID  = " + useableID);
		usedUseables[useableID]=1;
		Debug.Log ("Useable Used " + useableID + " = " + usedUseables[useableID]);
	}
	
	void UseableDestroyed(int useableID)
	{
		//set the destroyedUseable array for this useable so we know not to respawn it at a later level load
		destroyedUseables[useableID]=1;
	}

	public bool UseableClicked(Useable useable)
	{
		Debug.Log ("useable clicked in manager");
		
		//no currently active item then find out what type of useable this has
		if(ItemManager.equipedItem==null || useable.useWith==null)
		{
			if(ItemManager.equipedItem==null)
			{
				Debug.Log ("No equipped Item, no use with ");
			}
			
			if(useable.useWith==null)
			{
				Debug.Log ("Useable no usewith");
			}
			
			if(useable.clickMessage=="None")
			{
				Messenger<string>.Broadcast("event message","It's a " + useable.useableName);
			}
			else
			{
				Messenger<string,Texture>.Broadcast("event message image",useable.clickMessage,useable.clickTexture);
			}
			
			
			//we should now probably call the use with item method
			if(useable.UseWith(null))
			{
				if(useable.useableTypeClass!=string.Empty)
				{
					switch(useable.useableTypeClass)
					{
						case "Gate":
						Gate gt = (useable as Gate);
						gt.Used();
						return true;

						default:
							
							useable.Used();
							return true;
					}
				}
				useable.Used();
				return true;
			}
			
			return false;
		}
		else
		{					
			// Items whose useWith flag is false are never applied to useables.
			if(ItemManager.equipedItem.useWith==false){return false;}
			Debug.Log ("Item equipped continuing");
			//OK we have an item and its useable with this item call useWith
			if(useable.UseWith(ItemManager.equipedItem))
			{
				Debug.Log ("use with item returned true");
				if(useable.useableTypeClass!=string.Empty)
				{

					switch(useable.useableTypeClass)
					{
						
						
					case "FirePlaceLit":
							Debug.Log ("Case statement hit");
							FirePlace fp = (useable as FirePlace);
			
							fp.Used (ItemManager.equipedItem.itemTypeClass);
							break;

					case "Gate":
							Gate gt = (useable as Gate);
							gt.Used ();
							break;
					
						default:
							//call the useable
							useable.Used (ItemManager.equipedItem.itemTypeClass);
						break;
					}
				}
				else
				{
					//call the useable
					useable.Used (ItemManager.equipedItem.itemTypeClass);
				}
				
				//delete the object from
				ItemManager.equipedItem.Use(false);
				return true;
			}
		}
		return false;			
	}
}
