/*
 * Keeps saved quest progress and the quest currently shown, and reapplies that progress to Quest
 * components whenever a scene starts or loads. Arrays indexed by quest ID record completed (0/1),
 * activated (0/1) and started progress; started holds the remaining completion count, or 0 when
 * not started. A separate list holds the names of completed quests. Messenger listeners registered
 * in Start keep these current as quests broadcast events. SetQuests or LoadQuestStrings must fill
 * the arrays before CheckIDS runs, and the Return methods serialize them back to comma-separated
 * strings.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour {

	private const int QUEST_WINDOW_ID = 1;
	
	public Texture2D questButton;
	public GUISkin scoutSkin;
	
	public int totalNoofQuests;
	private int[] completedQuests;
	private int[] activatedQuests;
	private int[] startedQuests;
	public static string[] storedQuestsString;
	/// <summary>
	/// Number of non-empty entries in storedQuestsString, which is also the slot where the next
	/// completed name is written. This works only while the names fill the array from the start.
	/// </summary>
	private int noofStoredQuests;
	
	/// <summary>
	/// These statics mirror whichever Quest last broadcast "set current quest", and they are
	/// cleared when any quest completes.
	/// </summary>
	public static Quest currentQuest;
	public static string questName = string.Empty;
	public static string questDescription = string.Empty;
	
	public static int completionCount;
	
	
	// Use this for initialization
	void Start () {
		
		totalNoofQuests = GameObject.Find("OverController").GetComponent<OverController>().totalNoofQuests;
		
		Messenger<int, string>.AddListener("quest completed", new Callback<int, string>(QuestCompleted));
		Messenger<int>.AddListener("quest activated", new Callback<int>(QuestActivated));
		Messenger<int,int>.AddListener("quest started", new Callback<int,int>(QuestStarted));
		
		Messenger<Quest>.AddListener("set current quest", new Callback<Quest>(SetCurrentQuest));
		
		CheckIDS();
	}
	
	void OnLevelWasLoaded(int level)
	{
		if (currentQuest != null)
		{
			Debug.Log ("++++++++++++++++++++= Current quest still stored  = " + currentQuest.name);
		}
		else
		{
			Debug.Log ("++++++++++++++++++++= Current quest null");
		}
		
		CheckIDS();	
	}
	
	public void SetQuests(int[] completedArray, int[] activatedArray, int[] startedArray, string[] questStringArray)
	{
		// Stores the caller's arrays themselves, so later writes are shared with whoever passed
		// them in.
		completedQuests = completedArray;
		activatedQuests = activatedArray;
		startedQuests = startedArray;
		storedQuestsString = questStringArray;
		
		foreach (string storedString in storedQuestsString)
		{
			if (storedString != string.Empty)
			{
				noofStoredQuests++;	
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void CheckIDS()
	{
		
		// Scans every GameObject, since a single object can carry several Quest components.
		GameObject[] sceneObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		
		Debug.Log ("CHECK IDS quest array " + completedQuests.Length);
		Debug.Log ("Array test " + completedQuests[0] + " " + completedQuests[1]);
		
		foreach (GameObject item in sceneObjects)
		{
			if (item.GetComponent<Quest>())
			{
				Quest[] quests = item.GetComponents<Quest>();
				
				
				foreach (Quest quest in quests)
				{
					if (quest.questID > -1)
					{
						Debug.Log ("Quest Found ID = " + quest.questID + " completed array array = " + completedQuests[quest.questID]);
						Debug.Log ("Quest Found ID = " + quest.questID + " activated array array = " + activatedQuests[quest.questID]);
						Debug.Log ("Quest Found ID = " + quest.questID + " started array array = " + startedQuests[quest.questID]);
						
						// Replaying a completed quest runs StartQuest and FinishQuest in silent
						// mode. StartQuest broadcasts "set current quest", so the static fields
						// are saved beforehand and restored afterwards to keep the real current
						// quest.
						if (completedQuests[quest.questID] == 1)
						{
							Quest storedQuest = currentQuest;
							string storedName = questName;
							string storedDescription = questDescription;
							int storedCount = completionCount;
							quest.StartQuest(false);
							quest.FinishQuest(false);
							currentQuest = storedQuest;
							questName = storedName;
							questDescription = storedDescription;
							completionCount = storedCount;
						}
						else
						{
							if (activatedQuests[quest.questID] == 1)
							{
								quest.ActivateQuest();
							}
							
							// A started entry above 0 is the remaining completion count.
							// StartQuest(false) does not broadcast "quest started", so the count
							// is copied back onto the quest by hand.
							if (startedQuests[quest.questID] > 0)
							{
								quest.ActivateQuest();
								quest.StartQuest(false);
								quest.completionCount = startedQuests[quest.questID];
								completionCount = quest.completionCount;
								Debug.Log ("Quest restarted , completion count = " + startedQuests[quest.questID]);
							}
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Uses the same format as the other Return methods, so {0,1,1} becomes "0,1,1". At least one
	/// quest is expected, since the trailing comma is removed with Length - 1.
	/// </summary>
	public string ReturnActivatedQuestString()
	{
		string activatedString = string.Empty;
		
		for (int index = 0; index < totalNoofQuests; index++)
		{
			activatedString = activatedString + activatedQuests[index] + ",";
		}
		
		activatedString = activatedString.Remove(activatedString.Length -1,1);
		return activatedString;
	}
	
	public string ReturnCompletedQuestString()
	{
		string completedString = string.Empty;
		
		Debug.Log (completedQuests.Length);
		
		for (int index = 0; index < totalNoofQuests; index++)
		{
			completedString = completedString + completedQuests[index] + ",";
		}
		
		completedString = completedString.Remove(completedString.Length -1,1);
		return completedString;
	}
	
	public string ReturnStartedQuestString()
	{
		string startedString = string.Empty;
		
		for (int index = 0; index < totalNoofQuests; index++)
		{
			startedString = startedString + startedQuests[index] + ",";
		}
		
		startedString = startedString.Remove(startedString.Length -1,1);
		return startedString;
	}
	
	
	public string ReturnStoredCompletedQuestString()
	{
		string storedString = string.Empty;
		
		for (int index = 0; index < totalNoofQuests; index++)
		{
			storedString = storedString + storedQuestsString[index] + ",";
		}
		
		storedString = storedString.Remove(storedString.Length -1,1);
		return storedString;
	}
	
	/// <summary>
	/// Entries that fail to parse become 0 through TryParse. The three int arrays are overwritten
	/// in place, while storedQuestsString is replaced by the split result, whose length is the
	/// number of commas plus one. The stored-name count is then recomputed from zero.
	/// </summary>
	public void LoadQuestStrings(string completedString, string activatedString, string startedString, string storedCompletedQuestString)
	{
		string[] completedSplitString = completedString.Split( new[]{','} );
		for (int index = 0; index < totalNoofQuests; index++)
			{
				int convertvalue;
				int.TryParse(completedSplitString[index],out convertvalue);
				
				completedQuests[index] = convertvalue;
			}
	
		string[] activatedSplitString = activatedString.Split( new[]{','} );
		for (int index = 0; index < totalNoofQuests; index++)
		{
			int convertvalue;
			int.TryParse(activatedSplitString[index],out convertvalue);
			
			activatedQuests[index] = convertvalue;
		}
		
		
		string[] startedSplitString = startedString.Split( new[]{','} );
		for (int index = 0; index < totalNoofQuests; index++)
		{
			int convertvalue;
			int.TryParse(startedSplitString[index],out convertvalue);
			
			startedQuests[index] = convertvalue;
		}
			
		
		storedQuestsString = storedCompletedQuestString.Split (new[]{','});
		noofStoredQuests = 0;
		foreach (string storedString in storedQuestsString)
			if (storedString != string.Empty)
				noofStoredQuests++;
	}
	
	//listeners
	private void QuestCompleted (int questID, string questName)
	{
		// Marks the quest as done, appends its name to the stored list and clears the
		// current-quest statics.
		completedQuests[questID] = 1;
		storedQuestsString[noofStoredQuests] = questName;
		noofStoredQuests++;
		
		currentQuest = null;
		questDescription = string.Empty;
		QuestManager.questName = string.Empty;
	}
	
	private void QuestActivated (int questID)
	{
		activatedQuests[questID] = 1;
	}
	
	/// <summary>
	/// The value stored is the remaining count, so a quest needing 3 that has had one completion
	/// stores 2.
	/// </summary>
	private void QuestStarted (int questID, int completionCount)
	{
		startedQuests[questID] = completionCount;
		
		Debug.Log ("questID Started " + questID + " = " + startedQuests[questID]);
		Debug.Log("Sarted quests array " + startedQuests);
		
	}
	
	private void SetCurrentQuest (Quest current)
	{
		Debug.Log ("Set current quest " + current.questName);
		currentQuest = current;
		
		questName = current.questName;
		questDescription = current.questDescription;
		completionCount = current.completionCount;
	}
}
