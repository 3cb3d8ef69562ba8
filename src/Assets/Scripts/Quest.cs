/*
 * Quest component on an NPC that moves through activated, started and completed states and builds
 * the dialogue for the current step. Flags such as startTextActive and hintTextActive record which
 * text is showing. questString joins the quest name, the NPC name and the text with "@", and
 * QuestButtonPressed advances or dismisses that text. Progress is reported through Messenger
 * broadcasts: "set current quest", "quest activated", "quest started" and "quest completed".
 * StartQuest and FinishQuest take textOn false to replay saved progress without dialogue, rewards
 * or activating the next quest.
 */
using UnityEngine;

public class Quest : MonoBehaviour {

	private GUISkin scoutSkin;
	
	public int questID;
	public string questName = "Quest Name";
	public string questDescription = "Quest Description";
	public string hintText = "This is a clue";
	/// <summary>
	/// Number of completions still needed; QuestComplete counts it down to 0.
	/// </summary>
	public int completionCount = 1;
	
	public string completionText = "Getting There";
	public string nearlyText = "Quest Completed";
	
	public bool questActive;
	public bool questCompleted;
	public bool questStarted;
	
	public bool startTextActive;
	public bool hintTextActive;
	public bool nearlyTextActive;
	public bool completeTextActive;
		
	public GameObject questStartSpawns;
	public Vector3 startSpawnOffset;
	public GameObject questStartDestroys;
	
	public string[] startText;
	private int startTextIndex;
	
	public GameObject completionRequirement;
	public bool forceTakeItem;
	
	public Quest nextQuest;
	
	/// <summary>
	/// A value of -1 turns off the badge or the flag; both are applied only on a live finish.
	/// </summary>
	public int badgeReward = -1;
	public int setGlobalFlagOnComplete = -1;
	public int flagState;
	
	public GameObject[] endDestroyObjects;
	
	public GameObject[] endSpawnObjects;
	/// <summary>
	/// spawnOffsets, uniqueSpawn and giveToPlayer are read at the same index as endSpawnObjects, so
	/// each must be at least as long.
	/// </summary>
	public Vector3[] spawnOffsets;
	public bool[] uniqueSpawn;
	public bool[] giveToPlayer;
	
	public string questString = string.Empty;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Starting always marks the quest as started and makes it current. With textOn, it also
	/// reports completionCount, shows the first start text and may spawn and hand over an item.
	/// questStartDestroys is destroyed in both modes.
	/// </summary>
	public void StartQuest (bool textOn = true) {
		Debug.Log ("Quest Started");
		
			questStarted = true;
			
			Messenger<Quest>.Broadcast ("set current quest", this);
		
		if (textOn)
		{
			Messenger<int,int>.Broadcast("quest started",questID, completionCount);
			startTextActive = true;
			
			questString = questName + "@" +  gameObject.GetComponent<NPC>().npcName + "@";
			questString = questString + startText[startTextIndex];
		
			if (questStartSpawns != null)
			{
				GameObject item = Instantiate (questStartSpawns,transform.position + startSpawnOffset,questStartSpawns.transform.rotation) as GameObject;
			
				// Keeps the text before the first '(' so the "(Clone)" suffix Unity adds on
				// Instantiate is removed.
				string[] temparray = item.name.Split( new[]{'('} );
				item.name = temparray[0];
				
				if (item.GetComponent<Item>() != null)
				{
					item.GetComponent<Item>().AddCollider();
					item.GetComponent<Item>().Pickup();
				}
			}
			
		}
		
		if (questStartDestroys != null)
		{
			Destroy(questStartDestroys);	
		}
	}
	
	public void ActivateQuest()
	{
		questActive = true;
		
		Messenger<int>.Broadcast("quest activated",questID);
	}
	
	//IF clicked
	public void QuestClicked()
	{
		Debug.Log ("Quest clicked  = " + questName);
		
		// Clicks do nothing until ActivateQuest has run, and nothing once the quest is finished.
		if ((questActive == false) || (questCompleted == true))
		{
			return;
		}
	
		if (questActive)
		{
			Messenger<Quest>.Broadcast ("set current quest", this);
		}
		
		if (questStarted == false)
		{
			StartQuest();
		}
		else
		{
			//if completion Requirement Not nulll and its an item and it matches what the player has equiped
			if ((completionRequirement != null) && (completionRequirement.GetComponent<Item>() != null) && (ItemManager.equipedItem != null) && (ItemManager.equipedItem.itemTypeClass == completionRequirement.GetComponent<Item>().itemTypeClass))
			{
				// The quest is credited before the equipped item is used, and forceTakeItem is
				// passed on to Use.
				QuestComplete();
				ItemManager.equipedItem.Use(forceTakeItem);
				
				
			}
			else
			{
				hintTextActive = true;
				questString = questName + "@" +  gameObject.GetComponent<NPC>().npcName + "@";
				questString = questString + hintText;
			}
		}
	}
	
	//if PICKUP/ITEM
	private void QuestCompleteRecieved(GameObject sender)
	{
		// A delivered object counts only when it is the very object set as completionRequirement.
		if (sender == completionRequirement)
		{
			QuestComplete ();
			
		}
	}	

	/// <summary>
	/// Example: with completionCount 3, one call leaves 2. It then rebroadcasts "quest started"
	/// with 2 so saved progress follows, and shows nearlyText followed by "2 left."
	/// </summary>
	public void QuestComplete ()
	{
		
		completionCount--;
		QuestManager.completionCount = completionCount;
		
		if (completionCount == 0)
		{
			FinishQuest(true);
		}
		else
		{
			Messenger<int,int>.Broadcast("quest started",questID, completionCount);
			nearlyTextActive = true;
			questString = questName + "@" + gameObject.GetComponent<NPC>().npcName + "@";
			questString = questString + nearlyText + " \n " + completionCount + " left.";	
		}
		
		
	}
	
	public void FinishQuest (bool textOn = true)
	{
		Debug.Log ("Quest finished text on = " + textOn);
		questCompleted = true;
		
		if (endDestroyObjects.Length > 0)
		{
			for (int index=0; index < endDestroyObjects.Length; index++)
			{
				Destroy(endDestroyObjects[index]);
			}
		}
		
		if (endSpawnObjects.Length >0)
		{
			for (int index=0; index < endSpawnObjects.Length; index++)
			{
				// In replay mode, entries marked uniqueSpawn are skipped and the rest spawn as
				// normal; in live mode every entry spawns.
				if (textOn == false)
				{
					if (uniqueSpawn[index])
					{
						//do not spawn obejct again, user has already got it
						Debug.Log("Skipping item as its a unique spawn " + index);
					}
					else
					{
						GameObject item = Instantiate (endSpawnObjects[index],transform.position + spawnOffsets[index],transform.rotation) as GameObject;
			
						string[] temparray = item.name.Split( new[]{'('} );
						item.name = temparray[0];
						
						Debug.Log ("Spawning " + item.name);
						
						if (giveToPlayer[index])
						{
							item.GetComponent<Item>().AddCollider();
							item.GetComponent<Item>().Pickup();
						}
					}
				}
				else
				{
					GameObject item = Instantiate (endSpawnObjects[index],transform.position + spawnOffsets[index],transform.rotation) as GameObject;
			
					string[] temparray = item.name.Split( new[]{'('} );
					item.name = temparray[0];
					
					Debug.Log ("Spawning " + item.name);
					
					if (giveToPlayer[index])
					{
						item.GetComponent<Item>().AddCollider();
						item.GetComponent<Item>().Pickup();
					}
				}
			}
		}
		
		// A live finish shows the thank-you text and grants follow-ups now, but the component
		// stays until QuestButtonPressed dismisses that text. A replay finish removes the
		// component at once without broadcasting "quest completed".
		if (textOn)
		{
			completeTextActive = true;
			questString = questName + "@" + gameObject.GetComponent<NPC>().npcName + "@";
			questString = questString + "Thanks " + OverController.playerName + "!, " + completionText;
			
			if (nextQuest != null)
			{
				nextQuest.ActivateQuest();
			}
			
			if (badgeReward > -1)
			{
				Messenger<int>.Broadcast("badge awarded",badgeReward);
			}
			
			if (setGlobalFlagOnComplete > -1)
			{
				OverController.globalFlagsArray[setGlobalFlagOnComplete] = flagState;
			}
		
		}
		else
		{
			CleanUpQuest(false);
		}
	}
	
	private void CleanUpQuest (bool sendMessage = true)
	{
		//send message quest comepleted	
		Debug.Log ("Cleanup Quest");
		if (sendMessage)
		{
			Messenger<int,string>.Broadcast("quest completed",questID, questName);
		}
		// Destroys only this Quest component, leaving the NPC object and any other quests on it.
		Destroy(this);	
	}
	
	/// <summary>
	/// Each press either advances the start text by one page or, if the completion text is showing,
	/// ends the quest. With two start texts, page 0 shows on start, one press shows page 1, and the
	/// next press sets the index to 2 and ends the start text. All other text flags are then
	/// cleared.
	/// </summary>
	public void QuestButtonPressed()
	{
		Debug.Log ("Quest Button Pressed : start index " + startTextIndex);
		
		if (completeTextActive == true)
		{
			CleanUpQuest();
			return;
		}
		
		else if (startTextActive)
		{
			startTextIndex++;
			
			if (startTextIndex >= startText.Length)
			{
				startTextActive = false;
			}
			else
			{
				questString = questName + "@" + gameObject.GetComponent<NPC>().npcName + "@";
				questString = questString + startText[startTextIndex];
			}
		}
		
		hintTextActive = false;
		completeTextActive = false;
		nearlyTextActive = false;
	}
}
