using UnityEngine;

/// <summary>
/// Base for clickable world objects whose state persists by useableID through the "useable
/// activated", "useable used" and "useable destroyed" messages.
/// </summary>
public class Useable : MonoBehaviour {


	public AudioSource useSound;
	
	public Item useWith;
	public bool standUp = false;
	public bool noAnimation = false;
	public bool activated=false;
	
	public Item activateWith;//used when setting up an item initially for combining etc hens egg + batter, log + fire etc
	
	public string useableTypeClass;
	
	public int useableID;
	
	//destroy and spawn items on use
	public bool isDestroyed=false;
	public GameObject destroyItem;
	public GameObject[] spawnItem;
	public Vector3 offSet;
	//specify unique items so they don't respawn every time the level is loaded
	public bool[] uniqueSpawn;
	//instead of spawning items into the world give them to the player
	public bool[] giveToPlayer;
	
	public bool[] zeroSpawn;

	public string destroyNamedItem = string.Empty;
	
	public Vector3 rotationOffSet = new Vector3(0,0,0);

	public GameObject activateObject;//usually used to enable hidden colliders etc once usewith consditions have been met	

	public bool destroySelf=false;//this might override the destory item part of the useable class so use with caution: used for actors like the mayor who just talks

	public bool destroyPermentantly = false;//if set the object will no longer exxist not even as an empty gameobject this is a change as previously setting to false simply ensured the object would no longer spawn on game load

	/// <summary>
	/// Set by Used and cleared by SpawnDestroyItem; while set, further Used calls are ignored.
	/// </summary>
	private bool used=false;

	public string clickMessage = "None";
	public Texture clickTexture;

	/// <summary>
	/// Copied from UseableManager.loadingUseables at use time, so a replay during scene load skips
	/// sound, badge, global flag, cutscene and unique spawns.
	/// </summary>
	private bool usedWhileLoading=false;

	public int badgeReward = -1;//used for types of busking

	public bool noTouching = false;
	public float clickRange = 10;

	public Cutscene completionCutscene;
	
	public int setGlobalFlagOnComplete = -1;//so can use the global flags array from the Overcontroller
	public int flagState = 0;
	
	public string useableName = string.Empty;
	protected void Start () {
	
		if(useableName==string.Empty)
		{
			useableName = name;
		}
	}
	
	// Update is called once per frame
	public void Update () {
		
		//extended for subclasses
		
		if(used)
		{
			//timing the particle and sound back fire
			if(useSound!=null)
			{
				// Spawning and destroying wait until the use sound has finished, checked again
				// each frame.
				if(useSound.isPlaying){return;}
			}
			SpawnDestroyItem();
		}
	}
	
	/// <summary>
	/// Before activation only an item of activateWith's class counts, and it activates rather than
	/// uses. Once activated, a null useWith accepts anything, otherwise the class must match
	/// useWith's.
	/// </summary>
	public bool UseWith(Item item)
	{
		//this function Returns true if the item is usabe with this item 
		//sets activated if the useable requires this item to be active this should also return true always. Otherwise returns false

		if(!activated)
		{
			//if item is null return false
			if(item==null)
			{
				Debug.Log ("useable use with null returning false");
				return false;
			}
			
			Debug.Log ("useable use with " + item.name);
			
			if(activateWith.itemTypeClass==item.itemTypeClass)
			{
				activated=true;
				Debug.Log ("Activated");
				Messenger<int>.Broadcast("useable activated",useableID);
				
				Messenger<string>.Broadcast("event message",item.itemName + " used with " + useableName);
				
				return true;
			}
				
		}
		else
		{
			//if item is null return false
			if(useWith==null)
			{
				Debug.Log ("active useable use with null returning true");
				return true;
			}
			
			if(item==null)
			{
				Debug.Log ("active useable item null returning false");
				return false;
			}
			
			if(useWith.itemTypeClass==item.itemTypeClass)
			{
				//post message to the player
			
				Messenger<string>.Broadcast("event message",item.itemName + " used with " + useableName);
				return true;
			}
			
		}
		
		//post message to the player
		Messenger<string>.Broadcast("event message",item.itemName + " doesn't work with " + useableName);
		
		return false;			
	}
	
	public void SpawnDestroyItem()
	{
		Debug.Log ("useable spawndestroyitem loading useable = " + usedWhileLoading);
		used=false;
		
		if(spawnItem.Length>0)
		{
			// uniqueSpawn and giveToPlayer are indexed per spawn item and must be at least as long
			// as spawnItem; zeroSpawn may be empty.
			for(int a=0;a<spawnItem.Length;a++)
			{
				if(usedWhileLoading && uniqueSpawn[a]){Debug.Log ("Skipping item as its a unique spawn " + a);continue;}
				
				//place the thing at the position of destroying or maybe we want this item to spawn in a certain way?
				//spawning zero springs the items into the world at 0,0,0 where they are then pulled into the world by physics - these are primarily for levels with sliding events
				
				GameObject spawn=null;
				
				if(zeroSpawn.Length>0 && zeroSpawn[a])
				{
					spawn = Instantiate(spawnItem[a],Vector3.zero,Quaternion.identity) as GameObject;
				}
				else
				{
					spawn = Instantiate(spawnItem[a],transform.position + offSet,transform.rotation) as GameObject;
				}
				
				// A zero offset keeps the spawn rotation; any other value replaces the world
				// rotation outright, zero spawns included.
				if(rotationOffSet.magnitude!=0)
				{
					spawn.transform.eulerAngles=rotationOffSet;
				}
				
				// Strips the "(Clone)" suffix Unity adds to instances, e.g. "Egg(Clone)" becomes
				// "Egg".
				string[] nameSplit = spawn.name.Split('(');
				spawn.name = nameSplit[0];
				Debug.Log ("Spawning " + spawn.name);
				//should this item then go to the player's inventory or stay in the game world?
				
				if(giveToPlayer[a])
				{
					//add a collider and give it to the player
					spawn.GetComponent<Item>().AddCollider();
					spawn.GetComponent<Item>().Pickup();
				}
			}
		}
		

		// Rewards are skipped on load replays because they were granted on the original use.
		if(!usedWhileLoading)
		{
			if(badgeReward>-1)
			{
				//award a badge to the player and display the badge sprite
				Messenger<int>.Broadcast("badge awarded",badgeReward);
				
			}
			
			if(setGlobalFlagOnComplete>-1)
			{
				OverController.globalFlagsArray[setGlobalFlagOnComplete]=flagState;
			}
		}
		
		//destroy the item					
		if(destroyItem!=null)
		{
			Debug.Log ("Destroying object " + destroyItem.name);
			Destroy(destroyItem);
		}	

		if(destroyNamedItem!=string.Empty)
		{
			GameObject findingGO = GameObject.Find(destroyNamedItem);
			if(findingGO!=null){Destroy (findingGO);}
		}

		if(completionCutscene!=null && !usedWhileLoading){completionCutscene.StartCutscene ();}
		
		if(activateObject!=null){activateObject.active=true;}

		if(destroySelf==true)
		{
			Debug.Log ("Destroying useable " + name);
			
			// Without this broadcast the object is back on the next load and, if recorded as used,
			// is replayed and destroys itself again.
			if(destroyPermentantly)
			{
				Messenger<int>.Broadcast("useable destroyed",useableID);
			}
			
			Destroy(this.gameObject);				
		}
	
	}
	
	public void Used(string itemClass)
	{
		usedWhileLoading = UseableManager.loadingUseables;
		
		if(used==true){return;}
		Debug.Log ("Useable Base used, loading = " + usedWhileLoading);
		// useWith must be set here; an item of any other class leaves the useable unused and
		// unrecorded.
		if(itemClass!=useWith.GetComponent<Item>().itemTypeClass)
		{
			//skipping sound
			return;
		}
		
		// Recording the use makes UseableManager replay it on every later scene load.
		Messenger<int>.Broadcast("useable used",useableID);
		
		//play the sound if one is specified
		if(!usedWhileLoading)
		{
			if(useSound!=null)
			{
				Debug.Log ("Playing useable sound");
				useSound.Play();
			}
		}
		else
		{
			// Dropping the sound during a load replay lets Update run SpawnDestroyItem on the next
			// frame instead of waiting for playback.
			useSound = null;
		}
		
		used=true;
	}
	
	public void Used()
	{
		//used with a null item or directly by the player
		usedWhileLoading = UseableManager.loadingUseables;
		if(used==true){return;}
			Debug.Log ("Useable Base used null, loading = " + UseableManager.loadingUseables);
		
		if(!usedWhileLoading)
		{
			if(useSound!=null)
			{
				Debug.Log ("Playing useable sound");
				useSound.Play();
			}
		}
		else
		{
			useSound = null;
		}
		
		Messenger<int>.Broadcast("useable used",useableID);
		used=true;
	}
}
