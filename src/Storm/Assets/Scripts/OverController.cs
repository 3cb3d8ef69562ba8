/*
 * Keeps one player's progress alive across scene loads and moves it between PlayerPrefs save slots
 * and the in-level game controller. Awake allocates the progress arrays and opens the main menu,
 * and Start marks the object to persist. The menu handlers fill or reset the arrays, choose
 * levelToLoad, set firstRun and load a scene. On the first frame that the scene named levelToLoad
 * is active, Update instantiates the game controller prefab and hands its manager components the
 * arrays. SaveGameState later pulls comma-joined strings back from those managers and writes them
 * under keys ending in the slot number, and LoadGameState parses them back into the arrays.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class OverController : MonoBehaviour 
{
	/// <summary>
	/// Found on this same GameObject in Awake; OnLevelWasLoaded enables it only for scene indices
	/// 1, 2 and 13.
	/// </summary>
	private OvercontrollerGUI 	overControllerGUI;
	public AudioSource 			music;
	public GameObject 			playerDummy;
	public GameObject 			playerDummyFemale;
	/// <summary>
	/// The preview character currently in the scene, replaced by InstantiateDummy and removed by
	/// DestroyDummy.
	/// </summary>
	public GameObject 			playerDummyInstance;
	
	private	float 	accum	= 0f; 	// FPS accumulated over the interval
	private	int 	frames 	= 0; 	// Frames drawn over the interval
	private float	timeleft; 		// Left time for current interval
	
	/// <summary>
	/// Prefab whose ItemManager, UseableManager, AnimalManager, QuestManager, CutsceneManager,
	/// PuzzleManager and BadgeManager components receive the arrays in Update and supply the save
	/// strings in SaveGameState.
	/// </summary>
	public	GameObject 	gameController;
	/// <summary>
	/// Assigned only in Update, so SaveGameState depends on a game level having been entered first.
	/// </summary>
	private	GameObject 	gameControllerInstance;
	
	/// <summary>
	/// Appended to every PlayerPrefs key, so slot 2 keeps its name under "playerName2"; being
	/// static, it stays at 0 until a menu handler sets it.
	/// </summary>
	public	static	int		currentSaveSlot;
	/// <summary>
	/// Position read from the slot; a zero vector means no saved position, and Update then leaves
	/// the GameController's own start point alone.
	/// </summary>
	private Vector3 savedPos;
	/// <summary>
	/// One flag per item id, sized by totalNoofItems; the other int arrays below follow the same
	/// pattern with their own counts.
	/// </summary>
	private int[] 	itemArray;
	private int[] 	activeUseableArray;
	private int[] 	usedUseableArray;
	private int[] 	destroyedUseableArray;
	private int[]	destroyedAnimalsArray;
	private int[] 	completedQuestsArray;
	private int[] 	activatedQuestsArray;
	private int[] 	startedQuestsArray;
	/// <summary>
	/// Strings per quest; LoadGameState swaps in the split save string wholesale, so after a load
	/// its length follows the save, not totalNoofQuests.
	/// </summary>
	private string[] storedQuestsArray;
	private int[] 	playedCutscenesArray;
	private int[]	collectedBadgesArray;
	/// <summary>
	/// Starts as 23 empty entries, but a load or a level skip replaces it with a split result of
	/// whatever length the stored string gives.
	/// </summary>
	private string[] 	inventoryArray;
	private int[] 	completedPuzzlesArray;
	/// <summary>
	/// Static, so readable without a reference to this component; ReturnGlobalflagsString
	/// serializes it for the save.
	/// </summary>
	public	static	int[] 	globalFlagsArray;
	
	/// <summary>
	/// Read from the slot by LoadGameState along with gliderDistance.
	/// </summary>
	private	int		gliderScore;
	private	int		gliderDistance;
	
	public	static	Color playerColour;
	public	static	Color hairColour;
	public	static	Color scarfColour;
	
	/// <summary>
	/// Static; true tells Update to build the game controller once when the scene named levelToLoad
	/// becomes active, and every new or loaded game sets it back to true.
	/// </summary>
	private static bool 	firstRun 		= true;
	
	private	float 	updateInterval = 0.5f;
	private	string 	currentFPS = string.Empty;
	
	/// <summary>
	/// These counts size the arrays in Awake and bound every reset and parse loop, so Inspector
	/// values take effect only if set before Awake runs; the badge count is fixed at 33.
	/// </summary>
	public	int 	totalNoofItems 		= 100;
	public	int 	totalNoofUseables 	= 150;
	public	int 	totalNoofAnimals 	= 20;
	public	int		totalNoofQuests 	= 100;
	public	int 	totalNoofCutscenes 	= 50;
	public	int 	totalNoofPuzzles 	= 20;
	private int 	totalNoofBadges 	= 33;
	
	/// <summary>
	/// Scene name Update watches for; new, loaded and mini games each overwrite it before loading.
	/// </summary>
	private string 	levelToLoad 		= "Level0";
	/// <summary>
	/// Empty when the slot holds no level, in which case LoadGameClicked keeps the previous
	/// levelToLoad.
	/// </summary>
	private string 	savedLevel 			= string.Empty;
	
	private int 	noofGlobalFlags 	= 20;
	
	public 	string 	loadedPlayerName = string.Empty;
	
	/// <summary>
	/// Name of the child under the preview dummy whose materials ColourDummy tints; it switches
	/// with gender.
	/// </summary>
	public static string 	playerMeshName = "Scout_F";
	
	public int 		frameFreq = 30;
	
	/// <summary>
	/// With transition set, Update loads this scene right after building the controller in the
	/// intermediate scene.
	/// </summary>
	public string transitionToLoad = string.Empty;

	private bool transition = false;
	
	/// <summary>
	/// When true, NewGameClicked starts at "Level1_1" ahead of any level skip.
	/// </summary>
	public static bool DEMO_MODE = false;
	public static bool DEV_MODE;
	public static bool standAloneMiniGame;
	
	/// <summary>
	/// Set only by licenseCheck when the genuineness check reports failure.
	/// </summary>
	public static bool licenseFail = false;
	
	/// <summary>
	/// Spawned by LoadLevel before each scene change.
	/// </summary>
	public Camera blankCameraPrefab;
	
	/// <summary>
	/// Direction for FadeAudio: In goes from volume 0 to 0.2, Out from 0.2 to 0.
	/// </summary>
	private enum Fade
	{	
		In,
		Out
	};
	
	void Awake() 
	{
		Debug.Log("over controller is awake");
		overControllerGUI = (OvercontrollerGUI)gameObject.GetComponent("OvercontrollerGUI");
		
		// Every progress array is explicitly zeroed or emptied so that parsing and saving start
		// from a known blank state.
		itemArray = new int[totalNoofItems];
		for(int i=0; i<totalNoofItems; i++)
			itemArray[i] = 0;
			
		activeUseableArray = new int[totalNoofUseables];
		for(int i=0; i<totalNoofUseables; i++)
			activeUseableArray[i] = 0;
			
		usedUseableArray = new int[totalNoofUseables];
		for(int i=0; i<totalNoofUseables; i++)
			usedUseableArray[i] = 0;
			
		destroyedUseableArray = new int[totalNoofUseables];
		for(int i=0; i<totalNoofUseables; i++)
			destroyedUseableArray[i] = 0;
			
		destroyedAnimalsArray = new int[totalNoofAnimals];
		for(int i=0; i<totalNoofAnimals; i++)
			destroyedAnimalsArray[i] = 0;
			
		completedQuestsArray = new int[totalNoofQuests];
		for(int i=0; i<totalNoofQuests; i++)
			completedQuestsArray[i] = 0;
			
		activatedQuestsArray = new int[totalNoofQuests];
		for(int i=0; i<totalNoofQuests; i++)
			activatedQuestsArray[i] = 0;
			
		startedQuestsArray = new int[totalNoofQuests];
		for(int i=0; i<totalNoofQuests; i++)
			startedQuestsArray[i] = 0;
			
		storedQuestsArray = new string[totalNoofQuests];
		for(int i=0; i<totalNoofQuests; i++)
			storedQuestsArray[i] = string.Empty;
		
		playedCutscenesArray = new int[totalNoofCutscenes];
		for(int i=0; i<totalNoofCutscenes; i++)
			playedCutscenesArray[i] = 0;
		
		completedPuzzlesArray = new int[totalNoofPuzzles];
		for(int i=0;i<totalNoofPuzzles; i++)
			completedPuzzlesArray[i] = 0;
		
		collectedBadgesArray = new int[totalNoofBadges];
		for(int i=0; i<totalNoofBadges; i++)
			collectedBadgesArray[i] = 0;
		
		// Inventory is a fixed 23 entries here, unlike the count-driven arrays above.
		inventoryArray = new string[23];
		for(int i=0; i<23; i++)
			inventoryArray[i] = string.Empty;
		
		// Static, so reallocating it here resets the flags for every reader.
		globalFlagsArray = new int[noofGlobalFlags];
		for(int i=0; i<noofGlobalFlags; i++)
			globalFlagsArray[i] = 0;
	
		// The declarations start these unlocks at 1; Awake sets them to 0 until a slot is loaded.
		boardingUnlocked = 0;
		kayakingUnlocked = 0;
		glidingUnlocked = 0;
			
		timeleft 		= updateInterval;
		// On the first run currentSaveSlot is 0, so this reads "playerName0".
		loadedPlayerName 	= PlayerPrefs.GetString("playerName"+currentSaveSlot);
		
		// Only r, g and b are set; the alpha keeps whatever value the static colour already had.
		playerColour.r = 0.3f;
		playerColour.g = 0.2f;
		playerColour.b = 0.2f;
		
		hairColour.r = 0.3f;
		hairColour.g = 0.6f;
		hairColour.b = 0.2f;
		
		scarfColour.r = 0.7f;
		scarfColour.g = 0.6f;
		scarfColour.b = 0.2f;
		
		// Opens the menu straight away; Start's DontDestroyOnLoad is what keeps this object in the
		// menu scene.
		Application.LoadLevel("MainMenu");
	}
	
	/// <summary>
	/// Unity passes the build index of the newly loaded scene.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		Debug.Log("Over controller on level loaded = " + level);
		// For these three indices the GUI is shown and the name and gender are reloaded from the
		// current slot, while playerName is cleared for fresh entry.
		if(level == 1 || level == 2 || level == 13)
		{
			music 				= gameObject.GetComponent<AudioSource>();
			loadedPlayerName 	= PlayerPrefs.GetString("playerName"+currentSaveSlot);
			// Gender is stored as an int; 1 picks the male mesh and anything else the female one.
			playerIsMale = PlayerPrefs.GetInt("playerGender" + currentSaveSlot);
			playerName = string.Empty;
			overControllerGUI.enabled = true;
		}
		else
		{
			overControllerGUI.enabled = false;
		}
	}
	
	void Start() 
	{
		licenseCheck();
		DontDestroyOnLoad(gameObject);
	}
	
	void Update() 
	{
		timeleft -= Time.deltaTime;
        // Each frame adds its instantaneous frame rate scaled by timeScale; at a steady 1/60 s
        // frame and timeScale 1, 30 frames exhaust the 0.5 s interval with accum 1800, shown as
        // "60.00".
        accum += Time.timeScale/Time.deltaTime;
        ++frames;
       
        // Interval ended - update GUI text and start new interval
        if(timeleft <= 0f) {
            // display two fractional digits (f2 format)
            
			currentFPS = string.Empty + (accum/frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0f;
            frames = 0;
        }
		
		// Runs once per new or loaded game: firstRun stays true until the expected scene is
		// actually active.
		if(Application.loadedLevelName == levelToLoad && firstRun == true)
		{
			Debug.Log("Creating Game Controller");
			
			gameControllerInstance = Instantiate(gameController, Vector3.zero, Quaternion.identity) as GameObject;
			// A save taken exactly at the origin reads as no saved position here.
			if(savedPos.magnitude > 0)
			{
				// With a saved position, the spawn-point name is cleared so that the saved start
				// position is used instead.
				gameControllerInstance.GetComponent<GameController>().savedStartpos	= savedPos;
				gameControllerInstance.GetComponent<GameController>().newSpawn = string.Empty;
			}
			
			// Each manager gets the arrays that the new, load or mini-game handler just prepared.
			gameControllerInstance.GetComponent<ItemManager>().SetItems(itemArray);
			gameControllerInstance.GetComponent<UseableManager>().SetUseables(activeUseableArray, usedUseableArray, destroyedUseableArray);
			gameControllerInstance.GetComponent<AnimalManager>().SetAnimals(destroyedAnimalsArray);
			gameControllerInstance.GetComponent<QuestManager>().SetQuests(completedQuestsArray, activatedQuestsArray, startedQuestsArray, storedQuestsArray);
			gameControllerInstance.GetComponent<CutsceneManager>().SetCutscenes(playedCutscenesArray);
			gameControllerInstance.GetComponent<PuzzleManager>().SetPuzzles(completedPuzzlesArray);
			gameControllerInstance.GetComponent<BadgeManager>().SetBadges(collectedBadgesArray);
			
			// Cleared before any transition load so that the follow-up scene does not trigger a
			// second build.
			firstRun = false;
			if(transition == true)
			{
				transition = false;
				Application.LoadLevel(transitionToLoad);
			}
		}
	}
	
	public void MainMenu()
	{
		// Saves to the active slot before leaving for the menu.
		SaveGameState(currentSaveSlot);
		Application.LoadLevel("MainMenu");
	}
	
	public void LastLevel()
	{
		// Notifies listeners with the spawn name "glider_spawn" and returns to the menu without
		// saving.
		Messenger<string>.Broadcast("levelchanged", "glider_spawn");
		Application.LoadLevel("MainMenu");
	}
	
	/// <summary>
	/// Static; NewMiniGameClicked sets it true again.
	/// </summary>
	public static bool miniGameMode = true;
	
	public void SaveGameState(int saveSlot)
	{	
		// Needs an object tagged "Player" in the scene, since its position is written below.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Debug.Log(player.transform.position);
		///////////////////////////////////////////////////
		// Player prefs
		///////////////////////////////////////////////////
		PlayerPrefs.SetString("playerName" + saveSlot, playerName);
		PlayerPrefs.SetInt("playerGender" + saveSlot, playerIsMale);
		
		// Color's indexer maps 0, 1 and 2 to r, g and b.
		PlayerPrefs.SetFloat("playerColourR" + saveSlot, playerColour[0]);
		PlayerPrefs.SetFloat("playerColourG" + saveSlot, playerColour[1]);
		PlayerPrefs.SetFloat("playerColourB" + saveSlot, playerColour[2]);
		
		PlayerPrefs.SetFloat("hairColourR" + saveSlot, hairColour[0]);
		PlayerPrefs.SetFloat("hairColourG" + saveSlot, hairColour[1]);
		PlayerPrefs.SetFloat("hairColourB" + saveSlot, hairColour[2]);
		
		PlayerPrefs.SetFloat("scarfColourR" + saveSlot, scarfColour[0]);
		PlayerPrefs.SetFloat("scarfColourG" + saveSlot, scarfColour[1]);
		PlayerPrefs.SetFloat("scarfColourB" + saveSlot, scarfColour[2]);
				
		// LoadGameClicked later loads this scene name for the slot.
		PlayerPrefs.SetString("level" + saveSlot, Application.loadedLevelName);
		
		PlayerPrefs.SetFloat("xpos" + saveSlot, player.transform.position.x);
		PlayerPrefs.SetFloat("ypos" + saveSlot, player.transform.position.y);
		PlayerPrefs.SetFloat("zpos" + saveSlot, player.transform.position.z);
		
		///////////////////////////////////////////////////
		// Game prefs
		///////////////////////////////////////////////////
		
		string itemString = gameControllerInstance.GetComponent<ItemManager>().ReturnItemString();
		string inventoryString = gameControllerInstance.GetComponent<ItemManager>().ReturnInventoryString();
		
		PlayerPrefs.SetString("inventory" + saveSlot, inventoryString);
		PlayerPrefs.SetString("items" + saveSlot, itemString);
		
		string activeUseableString = gameControllerInstance.GetComponent<UseableManager>().ReturnActivatedUseableString();
		PlayerPrefs.SetString("activeUseables" + saveSlot, activeUseableString);
		
		string usedUseableString = gameControllerInstance.GetComponent<UseableManager>().ReturnUsedUseableString();
		PlayerPrefs.SetString("usedUseables" + saveSlot, usedUseableString);
		
		string destroyedUseableString = gameControllerInstance.GetComponent<UseableManager>().ReturnDestroyedUseableString();
		PlayerPrefs.SetString("destroyedUseables" + saveSlot, destroyedUseableString);
		
		string destroyedAnimalString = gameControllerInstance.GetComponent<AnimalManager>().ReturnDestroyedAnimalsString();
		PlayerPrefs.SetString("destroyedAnimals" + saveSlot, destroyedAnimalString);
		
		string completedQuestString = gameControllerInstance.GetComponent<QuestManager>().ReturnCompletedQuestString();
		PlayerPrefs.SetString("completedQuests" + saveSlot, completedQuestString);
		
		string activatedQuestString = gameControllerInstance.GetComponent<QuestManager>().ReturnActivatedQuestString();
		PlayerPrefs.SetString("activatedQuests" + saveSlot, activatedQuestString);
		
		string startedQuestString = gameControllerInstance.GetComponent<QuestManager>().ReturnStartedQuestString();
		PlayerPrefs.SetString("startedQuests" + saveSlot, startedQuestString);
		
		string storedCompletedQuestString = gameControllerInstance.GetComponent<QuestManager>().ReturnStoredCompletedQuestString();
		PlayerPrefs.SetString("storedQuests" + saveSlot, storedCompletedQuestString);
		
		string playedCutsceneString = gameControllerInstance.GetComponent<CutsceneManager>().ReturnPlayedCutsceneString();
		PlayerPrefs.SetString("playedCutscenes" + saveSlot, playedCutsceneString);
		
		string badgeString = gameControllerInstance.GetComponent<BadgeManager>().ReturnBadgesString();
		PlayerPrefs.SetString("collectedBadges" + saveSlot, badgeString);
		
		string globalFlagsString = ReturnGlobalflagsString();
		PlayerPrefs.SetString("globalFlags" + saveSlot, globalFlagsString);
		
		string completedPuzzleString = gameControllerInstance.GetComponent<PuzzleManager>().ReturnCompletedPuzzleString();
		PlayerPrefs.SetString("completedPuzzles" + saveSlot, completedPuzzleString);
		
		// When no quest is active, only the name is blanked; the stored description and count
		// remain as they were.
		if(QuestManager.questName != string.Empty)
		{
			PlayerPrefs.SetString("currentQuestName" + saveSlot, QuestManager.questName);
			PlayerPrefs.SetString("currentQuestDescription" + saveSlot, QuestManager.questDescription);
			PlayerPrefs.SetInt("currentQuestCount" + saveSlot, QuestManager.completionCount);
		}
		else
		{
			PlayerPrefs.SetString("currentQuestName" + saveSlot, string.Empty);
		}
		
		PlayerPrefs.SetInt("boardingUnlocked" + saveSlot, boardingUnlocked);
		PlayerPrefs.SetInt("kayakingUnlocked" + saveSlot, kayakingUnlocked);
		PlayerPrefs.SetInt("glidingUnlocked" + saveSlot, glidingUnlocked);
		
		// Flushes all the keys written above to disk in one go.
		PlayerPrefs.Save();
	}
	
	private string ReturnGlobalflagsString()
	{
		string globalFlagString = string.Empty;
		
		// Example: flags [0,1,0] build "0,1,0," and the trailing comma is then trimmed to "0,1,0".
		for(int i=0; i<noofGlobalFlags; i++)
		{
			globalFlagString += globalFlagsArray[i] + ",";
		}
		
		// With zero flags the string stays empty, and Remove is skipped because it would fail on
		// an empty string.
		if(globalFlagString.Length > 0)
			globalFlagString = globalFlagString.Remove(globalFlagString.Length-1, 1);
		
		return globalFlagString;
	}
	
	/// <summary>
	/// Fills this component's state from a slot but loads no scene; LoadGameClicked does that
	/// afterwards. Missing keys come back from PlayerPrefs as 0 or an empty string.
	/// </summary>
	public void LoadGameState(int saveSlot)
	{
		///////////////////////////////////////////////////
		// Player prefs
		///////////////////////////////////////////////////
		savedPos = new Vector3(PlayerPrefs.GetFloat("xpos" + saveSlot), PlayerPrefs.GetFloat("ypos" + saveSlot), PlayerPrefs.GetFloat("zpos" + saveSlot));
		
		savedLevel = PlayerPrefs.GetString("level" + saveSlot);
				
		playerName = PlayerPrefs.GetString("playerName" + saveSlot);
		loadedPlayerName = playerName;
		
		playerIsMale = PlayerPrefs.GetInt("playerGender" + saveSlot);
		// Keeps the dummy mesh name consistent with the loaded gender.
		playerMeshName = playerIsMale == 1 ? "Scout_M" : "Scout_F";
		
		playerColour[0] = PlayerPrefs.GetFloat("playerColourR" + saveSlot);
		playerColour[1] = PlayerPrefs.GetFloat("playerColourG" + saveSlot);
		playerColour[2] = PlayerPrefs.GetFloat("playerColourB" + saveSlot);
		
		hairColour[0] = PlayerPrefs.GetFloat("hairColourR" + saveSlot);
		hairColour[1] = PlayerPrefs.GetFloat("hairColourG" + saveSlot);
		hairColour[2] = PlayerPrefs.GetFloat("hairColourB" + saveSlot);
		
		scarfColour[0] = PlayerPrefs.GetFloat("scarfColourR" + saveSlot);
		scarfColour[1] = PlayerPrefs.GetFloat("scarfColourG" + saveSlot);
		scarfColour[2] = PlayerPrefs.GetFloat("scarfColourB" + saveSlot);
		
		gliderScore = PlayerPrefs.GetInt("gliderScore" + saveSlot);
		gliderDistance = PlayerPrefs.GetInt("gliderDistance" + saveSlot);
		
		///////////////////////////////////////////////////
		// Game prefs
		///////////////////////////////////////////////////
		
		string itemString = PlayerPrefs.GetString("items" + saveSlot);
		Debug.Log("Item String = " + itemString);
		// Splitting an empty string yields one empty element, so the Length > 1 test leaves the
		// array untouched for a blank or cleared slot; the same test guards every list below.
		string[] itemArrayString = itemString.Split(',');
		Debug.Log("itemArrayString.Length = " + itemArrayString.Length);
		if(itemArrayString.Length > 1)
		{
			for(int i=0; i<totalNoofItems; i++)	
			{
				int itemIsActive;
				// A failed parse leaves 0, so a non-numeric entry counts as unset.
				int.TryParse(itemArrayString[i], out itemIsActive);
				itemArray[i] = itemIsActive;
				if(itemIsActive == 1)
				{
					Debug.Log("Item gone " + i);	
				}
			}
		}
		
		string inventoryString = PlayerPrefs.GetString("inventory" + saveSlot);
		// Replaces the inventory outright; an empty string gives a single empty entry.
		inventoryArray = inventoryString.Split(',');
		
		Debug.Log("Loaded: " + savedPos + " Level " + savedLevel);
		
		string activeUseableString = PlayerPrefs.GetString("activeUseables" + saveSlot);
		Debug.Log("Active Useable String = " + activeUseableString);
		string[] activeUseablesArrayString = activeUseableString.Split(',');
		Debug.Log("activeUseablesArrayString.Length = " + activeUseablesArrayString.Length);
		if(activeUseablesArrayString.Length > 1)
		{
 			for(int i=0; i<totalNoofUseables; i++)	
			{
				int activeUseableIsActive;
				int.TryParse(activeUseablesArrayString[i], out activeUseableIsActive);
				activeUseableArray[i] = activeUseableIsActive;
				if(activeUseableIsActive == 1)
				{
					Debug.Log("Useable Active " + i);	
				}
			}
		}
		
		string usedUseableString = PlayerPrefs.GetString("usedUseables" + saveSlot);
		Debug.Log("Used Useable String = " + usedUseableString);
		string[] usedUseablesArrayString = usedUseableString.Split(',');
		if(usedUseablesArrayString.Length > 1)
		{
			for(int i=0; i<totalNoofUseables; i++)	
			{
				int usedUseableIsActive;
				int.TryParse(usedUseablesArrayString[i], out usedUseableIsActive);
				usedUseableArray[i] = usedUseableIsActive;
				if(usedUseableIsActive == 1)
				{
					Debug.Log("Useable used " + i);	
				}
			}
		}
		
		string destroyedUseableString = PlayerPrefs.GetString("destroyedUseables" + saveSlot);
		Debug.Log("Destroyed Useable String = " + destroyedUseableString);
		string[] destroyedUseablesArrayString = destroyedUseableString.Split(',');
		if(destroyedUseablesArrayString.Length > 1)
		{
			for(int i=0; i<totalNoofUseables; i++)	
			{
				int destroyedUseableIsActive;
				int.TryParse(destroyedUseablesArrayString[i], out destroyedUseableIsActive);
				destroyedUseableArray[i] = destroyedUseableIsActive;
				if(destroyedUseableIsActive == 1)
				{
					Debug.Log("Useable destroyed " + i);	
				}
			}
		}
		
		string destroyedAnimalsString = PlayerPrefs.GetString("destroyedAnimals" + saveSlot);
		Debug.Log("Destroyed Animals String = " + destroyedAnimalsString);
		string[] destroyedAnimalsStringArray = destroyedAnimalsString.Split(',');
		if(destroyedAnimalsStringArray.Length > 1)
		{
			for(int i=0; i<totalNoofAnimals; i++)	
			{
				int destroyedAnimalIsActive;
				int.TryParse(destroyedAnimalsStringArray[i], out destroyedAnimalIsActive);
				destroyedAnimalsArray[i] = destroyedAnimalIsActive;
				if(destroyedAnimalIsActive == 1)
				{
					Debug.Log("Animal destroyed " + i);	
				}
			}
		}
		
		string completedQuestsString = PlayerPrefs.GetString("completedQuests" + saveSlot);
		Debug.Log("completedQuests String = " + completedQuestsString);
		string[] completedQuestsStringArray = completedQuestsString.Split(',');
		if(completedQuestsStringArray.Length > 1)
		{
			for(int i=0; i<totalNoofQuests; i++)	
			{
				int questIsCompleted;
				int.TryParse(completedQuestsStringArray[i], out questIsCompleted);
				completedQuestsArray[i] = questIsCompleted;
				if(questIsCompleted == 1)
				{
					Debug.Log("questCompleted " + i);	
				}
			}
		}
		
		string activatedQuestsString = PlayerPrefs.GetString("activatedQuests" + saveSlot);
		Debug.Log("activatedQuests String = " + activatedQuestsString);
		string[] activatedQuestsStringArray = activatedQuestsString.Split(',');
		if(activatedQuestsStringArray.Length > 1)
		{
			for(int i=0; i<totalNoofQuests; i++)	
			{
				int questIsActivated;
				int.TryParse(activatedQuestsStringArray[i], out questIsActivated);
				activatedQuestsArray[i] = questIsActivated;
				if(questIsActivated == 1)
				{
					Debug.Log("questActivated " + i);	
				}
			}
		}
		
		string startedQuestsString = PlayerPrefs.GetString("startedQuests" + saveSlot);
		Debug.Log("startedQuests String = " + startedQuestsString);
		string[] startedQuestsStringArray = startedQuestsString.Split(',');
		if(startedQuestsStringArray.Length > 1)
		{
			for(int i=0; i<totalNoofQuests; i++)	
			{
				int questIsStarted;
				int.TryParse(startedQuestsStringArray[i], out questIsStarted);
				startedQuestsArray[i] = questIsStarted;
				if(questIsStarted > 0)
				{
					Debug.Log("questStarted " + i);	
				}
			}
		}
		
		string storedQuestsString = PlayerPrefs.GetString("storedQuests" + saveSlot);
		Debug.Log("storedQuests String = " + storedQuestsString);
		string[] storedQuestsStringArray = storedQuestsString.Split(',');
		// Stored quests are strings, so the split array is taken as is, without parsing.
		if(storedQuestsStringArray.Length > 1)
			storedQuestsArray = storedQuestsStringArray;
		
		string playedCutscenesString = PlayerPrefs.GetString("playedCutscenes" + saveSlot);
		Debug.Log("playedCutscenes String = " + playedCutscenesString);
		string[] playedCutscenesStringArray = playedCutscenesString.Split(',');
		if(playedCutscenesStringArray.Length > 1)
		{
			for(int i=0; i<totalNoofCutscenes; i++)	
			{
				int cutsceneIsPlayed;
				int.TryParse(playedCutscenesStringArray[i], out cutsceneIsPlayed);
				playedCutscenesArray[i] = cutsceneIsPlayed;
				if(cutsceneIsPlayed > 0)
				{
					Debug.Log("cutscenePlayed " + i);	
				}
			}
		}
		
		string collectedBadgesString = PlayerPrefs.GetString("collectedBadges" + saveSlot);
		Debug.Log("collectedBadges String = " + collectedBadgesString);
		string[] collectedBadgesArrayString = collectedBadgesString.Split(',');
		if(collectedBadgesArrayString.Length > 1)
		{
			Debug.Log("total badges = " + totalNoofBadges);
			for(int i=0; i<totalNoofBadges; i++)	
			{
				Debug.Log("badge counter = " + i);
				int collectedBadgeCount;
				int.TryParse(collectedBadgesArrayString[i], out collectedBadgeCount);
				collectedBadgesArray[i] = collectedBadgeCount;
				if(collectedBadgeCount > 0)
				{
					Debug.Log("badgeCollected " + i);	
				}
			}
		}
		
		string globalFlagsString = PlayerPrefs.GetString("globalFlags" + saveSlot);
		Debug.Log("globalFlagsString  = " + globalFlagsString);
		string[] globalFlagsStringArray = globalFlagsString.Split(',');
		if(globalFlagsStringArray.Length > 1)
		{
			for(int i=0; i<noofGlobalFlags; i++)	
			{
				int globalFlagIsSet;
				int.TryParse(globalFlagsStringArray[i], out globalFlagIsSet);
				globalFlagsArray[i] = globalFlagIsSet;
				if(globalFlagIsSet > 0)
				{
					Debug.Log("flagSet " + i);	
				}
			}
		}
		
		string completedPuzzleString = PlayerPrefs.GetString("completedPuzzles" + saveSlot);
		Debug.Log("completedPuzzles  = " + completedPuzzleString);
		string[] completedPuzzleStringArray = completedPuzzleString.Split(',');
		if(completedPuzzleStringArray.Length > 1)
		{
			for(int i=0; i<totalNoofPuzzles; i++)	
			{
				int completedPuzzleIsSet;
				int.TryParse(completedPuzzleStringArray[i], out completedPuzzleIsSet);
				completedPuzzlesArray[i] = completedPuzzleIsSet;
				if(completedPuzzleIsSet > 0)
				{
					Debug.Log("puzzleComplete " + i);	
				}
			}
		}
		
		// Restores the active quest into QuestManager's statics, which SaveGameState reads back.
		QuestManager.questName 				= PlayerPrefs.GetString("currentQuestName"+saveSlot);
		QuestManager.questDescription 		= PlayerPrefs.GetString("currentQuestDescription" + saveSlot);
		QuestManager.completionCount 		= PlayerPrefs.GetInt("currentQuestCount" + saveSlot);
		
		boardingUnlocked 	= PlayerPrefs.GetInt("boardingUnlocked" + saveSlot);
		kayakingUnlocked 	= PlayerPrefs.GetInt("kayakingUnlocked" + saveSlot);
		glidingUnlocked 	= PlayerPrefs.GetInt("glidingUnlocked" + saveSlot);
	}
	
	public string[] ReturnIventoryArray()
	{
		// Returns the array this component holds, so changes by a caller show up here until the
		// field is reassigned.
		return inventoryArray;	
	}
	
	
	// Fade the audio in or out
	IEnumerator FadeAudio (float timer, Fade fadeType)
	{	
		// Volume moves between 0 and 0.2. Example: with timer 2, step is 0.1 per second, so if
		// each pass takes about one frame, i reaches 0.2 after roughly 2 s; Lerp clamps the final
		// overshoot to the end value.
		float start = fadeType == Fade.In ? 0 : 0.2f;
		float end = fadeType == Fade.In ? 0.2f : 0.0f;
		float i = 0.0f;
		float step = 0.2f/timer;
		while (i <= 0.2f) {
			i += step * Time.deltaTime;
			music.volume = Mathf.Lerp (start, end, i / 0.2f);
			yield return new WaitForSeconds(step * Time.deltaTime);
		}
	}

	public void LoadGameClicked(int saveSlot)
	{
		// Resetting firstRun makes Update build a fresh controller with the loaded arrays once the
		// target scene is active.
		firstRun = true;
		currentSaveSlot = saveSlot;
		
		LoadGameState(currentSaveSlot);
		// An empty saved level keeps the previous levelToLoad, which is "Level0" unless a handler
		// has changed it.
		if(savedLevel != string.Empty)
		{
			levelToLoad = savedLevel;	
		}
		
		if(firstRun == true)
		{
			Debug.Log("Loading Level " + levelToLoad);
			Application.LoadLevel(levelToLoad);
		}
	}
	
	public void InstantiateDummy()
	{
		// Fixed preview spot, replacing any earlier dummy so that only one exists at a time.
		Vector3 spawnPos = new Vector3(-2.2f, -1.0f, -6f);
		
		if(playerDummyInstance != null)
		{
			Destroy(playerDummyInstance);	
		}
		
		// The prefab and the child mesh name must match, because ColourDummy looks up the child by
		// playerMeshName.
		if(playerIsMale == 1)
		{
			playerMeshName = "Scout_M";
			playerDummyInstance = Instantiate(playerDummy, spawnPos, Quaternion.identity) as GameObject;
		}
		else
		{
			playerMeshName = "Scout_F";
			playerDummyInstance = Instantiate(playerDummyFemale, spawnPos, Quaternion.identity) as GameObject;	
		}
		
		// Turns the preview 150 degrees about the vertical axis.
		playerDummyInstance.transform.eulerAngles = new Vector3 (0.0f, 150.0f, 0.0f);
	
		// Material slots 1, 2 and 3 take the body, hair and scarf colours.
		ColourDummy(playerColour, 1);
		ColourDummy(hairColour, 2);
		ColourDummy(scarfColour, 3);
	}
	
	public void DestroyDummy()
	{
		if(playerDummyInstance != null)
		{
			Destroy(playerDummyInstance);
		}	
	}
	
	public void ColourDummy(Color col, int type)
	{
		// Requires a live dummy whose child matches playerMeshName; the chosen colour is also
		// stored back so that SaveGameState writes it.
		playerDummyInstance.transform.Find(playerMeshName).renderer.materials[type].color = col;
		if(type == 1)
			playerColour = col;
		else if(type == 2)
			hairColour = col;
		else
			scarfColour = col;
	}
	
	public static string playerName = string.Empty;
	public static int playerIsMale = 1;
	public static int boardingUnlocked = 1;
	public static int kayakingUnlocked = 1;
	public static int glidingUnlocked = 1;
	
	/// <summary>
	/// When non-empty and not in demo mode, NewGameClicked starts at this scene and splits
	/// levelSkipInventory into the inventory.
	/// </summary>
	public static string levelSkip = string.Empty;
	public static string levelSkipInventory = string.Empty;
	
	/// <summary>
	/// Resets all progress, wipes the chosen slot on disk and starts the opening level.
	/// </summary>
	public void NewGameClicked(int saveSlot)
	{	
		firstRun = true;
		
		currentSaveSlot = saveSlot;
		
		for(int i=0; i<inventoryArray.Length; i++)
			inventoryArray[i] = string.Empty;
	
		for(int i=0; i<totalNoofItems; i++)
			itemArray[i] = 0;
		
		for(int i=0; i<totalNoofUseables; i++)
			activeUseableArray[i] = 0;
		
		for(int i=0; i<totalNoofUseables; i++)
			usedUseableArray[i] = 0;
		
		for(int i=0; i<totalNoofUseables; i++)
			destroyedUseableArray[i] = 0;
		
		for(int i=0; i<totalNoofAnimals; i++)
			destroyedAnimalsArray[i] = 0;
		
		for(int i=0; i<totalNoofQuests; i++)
			completedQuestsArray[i] = 0;
		
		for(int i=0; i<totalNoofQuests; i++)
			activatedQuestsArray[i] = 0;
		
		for(int i=0; i<totalNoofQuests; i++)
			startedQuestsArray[i] = 0;
	
		for(int i=0; i<totalNoofQuests; i++)
			storedQuestsArray[i] = string.Empty;
		
		for(int i=0; i<noofGlobalFlags; i++)
			globalFlagsArray[i] = 0;
		
		for(int i=0;i<totalNoofPuzzles; i++)
			completedPuzzlesArray[i] = 0;
		
		for(int i=0; i<totalNoofCutscenes; i++)
			playedCutscenesArray[i] = 0;
		
		for(int i=0; i<totalNoofBadges; i++)
			collectedBadgesArray[i] = 0;
		
		QuestManager.questName = string.Empty;
		QuestManager.questDescription = string.Empty;
		QuestManager.completionCount = 0;
		
		savedPos = Vector3.zero;
		// The wiped slot holds empty lists, so a later load of it skips every parse loop; the
		// flags were zeroed above and are written as zeros.
		ClearSaveSlot(currentSaveSlot);
		
		// Start scene priority: demo mode, then a level skip, then "Level0".
		if(DEMO_MODE)
		{
			levelToLoad = "Level1_1";
		}
		else if(levelSkip != string.Empty)
		{
			levelToLoad = levelSkip;
			inventoryArray = levelSkipInventory.Split(',');
		}
		else
		{
			levelToLoad = "Level0";	
		}
		
		if(firstRun == true)
		{
			Debug.Log("Loading Level " + levelToLoad);
			Application.LoadLevel(levelToLoad);
		}
	}
	
	/// <summary>
	/// Resets progress like NewGameClicked but leaves the save slot untouched; it loads
	/// "Level_transition" first, and Update then follows on to the requested level.
	/// </summary>
	public void NewMiniGameClicked(string level) 
	{
		firstRun = true;
		
		for(int i=0; i<inventoryArray.Length; i++)
		{
			inventoryArray[i] = string.Empty;
		}
		
		for(int i=0; i<totalNoofItems; i++)
		{
			itemArray[i] = 0;
		}
		
		for(int i=0; i<totalNoofUseables; i++)
		{
			activeUseableArray[i] = 0;
		}
		
		for(int i=0; i<totalNoofUseables; i++)
		{
			usedUseableArray[i] = 0;
		}
		
		for(int i=0; i<totalNoofUseables; i++)
		{
			destroyedUseableArray[i] = 0;
		}
		
		for(int i=0; i<totalNoofAnimals; i++)
		{
			destroyedAnimalsArray[i] = 0;
		}
		
		for(int i=0; i<totalNoofQuests; i++)
		{
			completedQuestsArray[i] = 0;
		}
		
		for(int i=0; i<totalNoofQuests; i++)
		{
			activatedQuestsArray[i] = 0;
		}
		
		for(int i=0; i<totalNoofQuests; i++)
		{
			startedQuestsArray[i] = 0;
		}
	
		for(int i=0; i<totalNoofQuests; i++)
		{
			storedQuestsArray[i] = string.Empty;
		}
		
		for(int i=0; i<noofGlobalFlags; i++)
		{
			globalFlagsArray[i] = 0;
		}
		
		for(int i=0;i<totalNoofPuzzles; i++)
		{
			completedPuzzlesArray[i] = 0;
		}
		
		for(int i=0; i<totalNoofCutscenes; i++)
		{
			playedCutscenesArray[i] = 0;
		}
		
		for(int i=0; i<totalNoofBadges; i++)
		{
			collectedBadgesArray[i] = 0;
		}
		
		QuestManager.questName = string.Empty;
		QuestManager.questDescription = string.Empty;
		QuestManager.completionCount = 0;
		
		savedPos = Vector3.zero;
		
		levelToLoad = "Level_transition";
		transitionToLoad = level;
		transition = true;
		
		miniGameMode = true;
		
		if(firstRun == true)
		{
			Debug.Log("Loading Level " + levelToLoad);
			Application.LoadLevel(levelToLoad);
		}
	}
	
	
	private void ClearSaveSlot(int saveSlot)
	{
		PlayerPrefs.SetString("playerName" + saveSlot, string.Empty);
		// Gender keeps the current choice while everything else is reset; colours become white (1,
		// 1, 1).
		PlayerPrefs.SetInt("playerGender" + saveSlot, playerIsMale);
		
		PlayerPrefs.SetFloat("playerColourR" + saveSlot, 1.0f);
		PlayerPrefs.SetFloat("playerColourG" + saveSlot, 1.0f);
		PlayerPrefs.SetFloat("playerColourB" + saveSlot, 1.0f);
		
		PlayerPrefs.SetFloat("hairColourR" + saveSlot, 1.0f);
		PlayerPrefs.SetFloat("hairColourG" + saveSlot, 1.0f);
		PlayerPrefs.SetFloat("hairColourB" + saveSlot, 1.0f);
		
		PlayerPrefs.SetFloat("scarfColourR" + saveSlot, 1.0f);
		PlayerPrefs.SetFloat("scarfColourG" + saveSlot, 1.0f);
		PlayerPrefs.SetFloat("scarfColourB" + saveSlot, 1.0f);
		
		PlayerPrefs.SetString("level" + saveSlot, string.Empty);
		
		PlayerPrefs.SetFloat("xpos" + saveSlot, 0.0f);
		PlayerPrefs.SetFloat("ypos" + saveSlot, 0.0f);
		PlayerPrefs.SetFloat("zpos" + saveSlot, 0.0f);
		
		PlayerPrefs.SetString("inventory" + saveSlot, string.Empty);
		PlayerPrefs.SetString("items" + saveSlot, string.Empty);
		foreach(string progress in new[]{"activeUseables", "usedUseables", "destroyedUseables", "destroyedAnimals", "completedQuests", "activatedQuests", "startedQuests", "storedQuests", "playedCutscenes", "collectedBadges", "completedPuzzles", "currentQuestName", "currentQuestDescription"})
			PlayerPrefs.SetString(progress + saveSlot, string.Empty);
		PlayerPrefs.SetInt("currentQuestCount" + saveSlot, 0);
		
		// Must follow the flag reset in the caller so that zeros rather than old flags are stored.
		string globalFlagsString = ReturnGlobalflagsString();
		PlayerPrefs.SetString("globalFlags" + saveSlot, globalFlagsString);
		
		PlayerPrefs.Save();
	}
	
	public	void LoadLevel(string levelName)
	{
		// The blank camera is placed 1000 units below the origin just before the scene change is
		// requested.
		Instantiate(blankCameraPrefab, new Vector3(0.0f, -1000.0f, 0.0f), Quaternion.identity);
		Application.LoadLevel(levelName);
	}
	
	/// <summary>
	/// Called from Start; it sets licenseFail only when the check is available and reports the app
	/// as not genuine, and otherwise just logs.
	/// </summary>
	void licenseCheck()
    {
        if (iPhoneUtils.isApplicationGenuineAvailable)
        {
			if(iPhoneUtils.isApplicationGenuine == false)
			{
				Debug.Log("Application Unlicensed");
				licenseFail = true;
			}
			else
			{
				Debug.Log("Application is Licenced");
			}
        }
        else
        {
            Debug.Log("Unable to Reach License Server");
        }
    }
}
