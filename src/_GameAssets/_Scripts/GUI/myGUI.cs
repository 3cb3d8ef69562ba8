/*
 * Draws the game's immediate-mode overlay on every GUI pass: timed and modal event messages, quest
 * dialogue panels, the inventory and quest logbook screen, a quit confirmation, a map, a compass,
 * and the mini-game start and end screens. Other code mostly drives it through the public static
 * flags and through the "event message" and "event message image" Messenger events subscribed in
 * Start. OnGUI first recomputes the resolution scale and style prefix, because every rectangle and
 * style name below depends on resMod and styleName. Open panels set Player.pausePlayerMovement and
 * clear it when their button is pressed, usually broadcasting "button pressed".
 */
using UnityEngine;

public class myGUI : MonoBehaviour
{

		/// <summary>
		/// Identifiers passed to InventoryWindow and QuestWindow when the logbook screen is built.
		/// </summary>
		private const int INVENTORY_WINDOW_ID = 1;
		private const int QUEST_WINDOW_ID = 2;
		/// <summary>
		/// Replaced in Start by 16% of the screen height, so on a 640 px tall screen it becomes
		/// 102.4.
		/// </summary>
		public static float menuButtonSize = 88;
		public ItemManager itemManager;
		public GUISkin scoutSkin;
		public GUISkin questSkin;
		public GUISkin logSkin;
		public Texture2D inventoryButton;
		public Texture2D closeButton;
		/// <summary>
		/// Side length of each square inventory slot in 960x640 reference units, scaled by resMod,
		/// so it is 260 px wide on a 1920 px wide screen.
		/// </summary>
		private float buttonWidth = 130;
		/// <summary>
		/// Copied from closeButton in Start so the texture is reachable through the class rather
		/// than an instance.
		/// </summary>
		public static Texture2D closeButtonStatic;
		public static bool displayInventoryWindow = false;
		private bool inCraftingMode = false;
		public static bool messageActive = false;
		/// <summary>
		/// Advances only on Repaint events while a short text message shows, and is reset to zero
		/// by each new message.
		/// </summary>
		private float messageTimer = 0;
		/// <summary>
		/// With three columns per row the grid has 30 slots, so inventory entries from index 30
		/// onward are not drawn.
		/// </summary>
		private int inventoryRows = 10;
		/// <summary>
		/// A single space acts as the blank value: EventText logs only when the text differs from
		/// it, and ToggleInventoryWindow resets it to it.
		/// </summary>
		public string eventText = " ";
		/// <summary>
		/// Rebuilt by InventoryWindow from the equipped item on every pass; when non-empty,
		/// BuildInventoryWindow draws the info box.
		/// </summary>
		public string itemInfo = string.Empty;
		private float messageTime = 5.0f;
		private string message = string.Empty;
		/// <summary>
		/// Null selects the timed or tutorial text layout in OnGUI; a texture selects the
		/// full-screen tap-to-close layout.
		/// </summary>
		private Texture messageImage;
		public static bool mapActive = false;
		public static Texture mapTexture;
		public Texture locationTexture;
		/// <summary>
		/// Map pixels per world unit on each axis, both taken from the larger terrain dimension so
		/// the map keeps its aspect ratio.
		/// </summary>
		private float playerXScale;
		private float playerYScale;
		private Transform playerTransform;
		public static bool compassActive = false;
		public Texture compassTexture;
		public Texture arrowTexture;
		/// <summary>
		/// Ratio of the real screen to the 960x640 reference layout; a 1920x1280 screen gives (2,
		/// 2).
		/// </summary>
		private Vector2 resMod = new Vector2 ();
		/// <summary>
		/// Stays zero when the scene has no map texture, since only the map branch measures the
		/// terrain.
		/// </summary>
		private Vector3 terrainSize = Vector3.zero;
		public Vector2 scrollPosition = Vector2.zero;
		private int screenDef;
		/// <summary>
		/// Prefix joined to GUIStyle names in the skins, so "hd" plus "Dialogue" looks up
		/// "hdDialogue".
		/// </summary>
		private string styleName;
		public static bool quitButtonClicked = false;
		public static bool loadScreenActive = false;
		public static bool miniGameStartScreen = false;
		public static bool miniGameEndScreen = false;
		public static bool calibrationDone = false;
		public static bool crashedScreen = false;
		void Start ()
		{				
				// Recomputed from the current screen height, overriding the static initial value.
				menuButtonSize = Screen.height * 0.16f;

				closeButtonStatic = closeButton;        

				// Each handler replaces whatever message is showing and restarts the timer.
				Messenger<string>.AddListener ("event message", EventMessage);
				Messenger<string,Texture>.AddListener ("event message image", EventMessageImage);
				// Looks for Resources/Maps/<scene name>; a null result disables the map button. A
				// "MapButton" object is needed in either case, and a "Terrain" object with a
				// renderer whenever a map exists.
				mapTexture = Resources.Load ("Maps/" + Application.loadedLevelName) as Texture;


				if (mapTexture == null) {
						Debug.Log ("Map is null==========================");
						GameObject.Find ("MapButton").GetComponent<Button> ().Deactivate ();
				} else {
						Debug.Log ("Map is there==========================");

						GameObject.Find ("MapButton").GetComponent<Button> ().Activate ();
						terrainSize = GameObject.Find ("Terrain").renderer.bounds.size;

						// A 2000 x 1000 terrain uses its x size, giving 512 / 2000 = 0.256 for
						// both scales.
						if (terrainSize.x > terrainSize.z) {
								playerXScale = 512.0f / terrainSize.x;
								playerYScale = 512.0f / terrainSize.x;
						} else {
								playerXScale = 512.0f / terrainSize.z;
								playerYScale = 512.0f / terrainSize.z;
						}
				}
				// The tagged player's transform is kept for the compass needle in DrawCompass.
				playerTransform = GameObject.FindGameObjectWithTag ("Player").transform;
				Debug.Log ("terrainSize x = " + terrainSize.x + "  terrainSize = " + terrainSize.z);
				Debug.Log ("playerscale x = " + playerXScale + "  playerScaley = " + playerYScale);
		}

		/// <summary>
		/// Unity calls this after a scene loads; it hides the loading screen and then either
		/// empties the inventory or repeats Start's map setup.
		/// </summary>
		void OnLevelWasLoaded (int level)
		{
				loadScreenActive = false;
				// Level index 1 clears both the inventory and the panel list but leaves mapTexture
				// and the scales as they were.
				if (level == 1) {
						itemManager.ClearInventory ();
						ItemManager.InventoryPanel.Clear ();
				} else {

						mapTexture = null;
						mapTexture = Resources.Load ("Maps/" + Application.loadedLevelName) as Texture;

						if (mapTexture == null) {
								Debug.Log ("Map is null==========================");
								GameObject.Find ("MapButton").GetComponent<Button> ().Deactivate ();
						} else {
								Debug.Log ("Map is there==========================");
								GameObject.Find ("MapButton").GetComponent<Button> ().Activate ();
								terrainSize = GameObject.Find ("Terrain").renderer.bounds.size;

								if (terrainSize.x > terrainSize.z) {
										playerXScale = 512.0f / terrainSize.x;
										playerYScale = 512.0f / terrainSize.x;
								} else {
										playerXScale = 512.0f / terrainSize.z;
										playerYScale = 512.0f / terrainSize.z;
								}
						}
				}
		}
		// Update is called once per frame
		void Update ()
		{
		}

		/// <summary>
		/// Unity runs this several times per frame for layout, input and repaint events; later
		/// draws appear on top of earlier ones, so the order of the blocks below sets the layering.
		/// </summary>
		void OnGUI ()
		{
				// Must come first because every rectangle and style lookup below reads resMod and
				// styleName.
				setScreenResOffsets ();


				GUI.skin = logSkin;

				// Swaps the "[Scout]" token for the bracketed player name, then drops the brackets
				// when spaces surround it; with the name Sam, "Hi [Scout] there" becomes "Hi Sam
				// there", while "[Scout], go" keeps "[Sam], go". After the first pass it finds
				// nothing left to replace.
				message = message.Replace ("[Scout]", "[" + OverController.playerName + "]");
				message = message.Replace (" [" + OverController.playerName + "] ", " " + OverController.playerName + " ");

				if (loadScreenActive) {
						GUI.Box (new Rect (0, 0, Screen.width, Screen.height), "LOADING", "loading");
				}
		
				if (miniGameStartScreen) {
						MiniGameStartScreen ();
				}
				if (miniGameEndScreen) {
						MiniGameEndScreen ();
				}

				// In glider mode only the loading and mini-game screens are drawn; map, compass,
				// messages, quests, inventory and quit dialog are all skipped.
				if (GameController.gameMode == GameController.GAME_MODE_GLIDER) {
						//glider game active so dont display these screens
						return;
				}

				if (mapActive) {
						DrawMap ();
				}
				if (compassActive) {
						DrawCompass ();
				}
				if (messageActive) {
						// An image message covers the screen with one button and holds the player
						// until it is tapped; the image label is drawn after the button so it sits
						// on top, centred at the upper edge.
						if (messageImage != null) {
								float buttonHeight = Screen.height - (20 * resMod.x);
								string buttonText = "\n " + message + "\n (Tap To Close)";
								
								Player.pausePlayerMovement = true;
								if (GUI.Button (new Rect (10 * resMod.x, 10 * resMod.y, Screen.width - (20 * resMod.x), Screen.height - (20 * resMod.y)), buttonText, styleName + "Dialogue")) {
										messageActive = false;
										Player.pausePlayerMovement = false;
										Messenger<bool>.Broadcast ("button pressed", true);
								}

								GUI.Label (new Rect (Screen.width * 0.5f - messageImage.width * 0.5f, 10, messageImage.width, messageImage.height), messageImage);
						} else {
								// Integer division counts whole 45-character chunks: a
								// 60-character message gives 1 chunk and a 90 px bar, while 100
								// characters gives 2 chunks and takes the tutorial branch.
								int height = 30 * (message.Length / 45) + 60;
								// Messages of 90 characters or more become a modal tutorial panel
								// closed with NEXT; shorter ones show as a bar at the bottom.
								if (message.Length / 45 >= 2) {
										GUI.Box (new Rect (210 * resMod.x, 100 * resMod.y, 680 * resMod.x, 300 * resMod.y), " ");
										GUI.Label (new Rect (230 * resMod.x, 110 * resMod.y, 680 * resMod.x, 80 * resMod.y), "Tutorial", styleName + "LabelGray");
										
					
										GUI.Label (new Rect (210 * resMod.x, 180 * resMod.y, 680 * resMod.x, 250 * resMod.y), message, styleName + "Dialogue");
						if (GUI.Button (new Rect (210 * resMod.x, 430 * resMod.y, 680 * resMod.x, 50 * resMod.y), "NEXT >", styleName + "Dialogue")) {
								messageActive = false;
								Player.pausePlayerMovement = false;
								Messenger<bool>.Broadcast ("button pressed", true);
						}
								} else {
										// The button result is not checked, so this bar goes away
										// only through the timer.
										GUI.Button (new Rect (10, (Screen.height - (height + 10)), (Screen.width - 20), height), message, styleName + "Dialogue");
										// Counting only Repaint events adds the frame time once
										// per frame even though OnGUI runs several times; the bar
										// hides after messageTime, 5 seconds.
										if (Event.current.type == EventType.Repaint) messageTimer += Time.deltaTime;
										if (messageTimer > messageTime) {
												messageActive = false;
										}
								}
						}
				}

				// While any of the quest's four text flags is set, the player is held and the
				// quest dialogue is drawn above the inventory and quit dialog.
				if (QuestManager.currentQuest != null) {
						if (QuestManager.currentQuest.startTextActive || QuestManager.currentQuest.hintTextActive || QuestManager.currentQuest.nearlyTextActive || QuestManager.currentQuest.completeTextActive) {
								Player.pausePlayerMovement = true;
								// The quest string must contain at least two '@' separators,
								// giving title, subtitle and body; fewer parts make the index 2
								// access throw.
								string[] strings = QuestManager.currentQuest.questString.Split ('@');
								strings [2] = strings [2].Replace ("[Scout]", "[" + OverController.playerName + "]");
								strings [2] = strings [2].Replace (" [" + OverController.playerName + "] ", " " + OverController.playerName + " ");

								GUI.Box (new Rect (140 * resMod.x, 100 * resMod.y, 680 * resMod.x, 300 * resMod.y), " ");
								GUI.Label (new Rect (160 * resMod.x, 110 * resMod.y, 680 * resMod.x, 80 * resMod.y), strings [0], styleName + "LabelGray");
								GUI.Label (new Rect (160 * resMod.x, 140 * resMod.y, 680 * resMod.x, 80 * resMod.y), strings [1], styleName + "LabelPurple");
				GUI.Label (new Rect (140 * resMod.x, 180 * resMod.y, 680 * resMod.x, 250 * resMod.y), strings [2], styleName + "Dialogue");
						if (GUI.Button (new Rect (140 * resMod.x, 430 * resMod.y, 680 * resMod.x, 50 * resMod.y), "NEXT >", styleName + "Dialogue")) {
								// NEXT hands the press to the current quest, then releases the
								// player and announces the button press.
								QuestManager.currentQuest.QuestButtonPressed ();
								Player.pausePlayerMovement = false;
								Messenger<bool>.Broadcast ("button pressed", true);
						}
						}
				}

				// inventory window visible
				if (displayInventoryWindow) {

						BuildInventoryWindow ();
				}

				// Holds the player and logs on every GUI pass while the confirmation is open;
				// either button closes it and releases movement.
				if (quitButtonClicked) {
						Player.pausePlayerMovement = true;
						Debug.Log ("Player want to Quit");
						GUI.Box (new Rect (210 * resMod.x, 200 * resMod.y, 540 * resMod.x, 80 * resMod.y), " ");
						GUI.Label (new Rect (230 * resMod.x, 210 * resMod.y, 540 * resMod.x, 80 * resMod.y), "Quit:", styleName + "LabelGray");
			GUI.Label (new Rect (230 * resMod.x, 240 * resMod.y, 540 * resMod.x, 80 * resMod.y), "Are You Sure?", styleName + "LabelPurple");
			if (GUI.Button (new Rect (210 * resMod.x, 280 * resMod.y, 270 * resMod.x, 50 * resMod.y), "< RESUME", styleName + "Dialogue")) {
									quitButtonClicked = false;
									Player.pausePlayerMovement = false;
						} else if (GUI.Button (new Rect (480 * resMod.x, 280 * resMod.y, 270 * resMod.x, 50 * resMod.y), "QUIT & SAVE >", styleName + "Dialogue")) {				
									quitButtonClicked = false;
									Player.pausePlayerMovement = false;
									QuitGamePressed ();
						}
				}
		}

		/// <summary>
		/// Lays out the logbook screen: a header with Resume and Logbook buttons, a scroll view
		/// holding the inventory and quest columns, a fixed divider, an optional item info box and
		/// the event text footer.
		/// </summary>
		void BuildInventoryWindow ()
		{
				GUI.skin = logSkin;
				GUI.Box (new Rect (0, 0, Screen.width, 90 * resMod.y), " ");
				
					if (GUI.Button (new Rect (40 * resMod.x, 20 * resMod.y, 250 * resMod.x, 70 * resMod.y), "< Resume Game", styleName + "LogButtonPurple")) {
						ToggleInventoryWindow ();
						Messenger<bool>.Broadcast ("button pressed", true);
				}
				// Before loading the "Log_Book" scene, the current scene, cleared spawn fields and
				// the player's position are stored on the "GameController(Clone)" object's
				// GameController.
				if (GUI.Button (new Rect (Screen.width - (580 * resMod.x), 20 * resMod.y, 150 * resMod.x, 70 * resMod.y), "Logbook >", styleName + "LogButtonOrange")) {
						ToggleInventoryWindow ();
						GameObject.Find("GameController(Clone)").GetComponent<GameController> ().returnLevel = Application.loadedLevelName;
						GameObject.Find("GameController(Clone)").GetComponent<GameController> ().currentSpawn = null;
						GameObject.Find("GameController(Clone)").GetComponent<GameController> ().newSpawn = null;
						GameObject.Find("GameController(Clone)").GetComponent<GameController> ().savedStartpos = GameObject.FindWithTag("Player").transform.position;
						Application.LoadLevel ("Log_Book");
				}

				GUI.Box (new Rect (0, 90 * resMod.y, Screen.width, (Screen.height - (90 * resMod.y))), " ", "logbook_bg_dark");
				// The scrollable content is a fixed 4000 units tall whatever the item count.
				scrollPosition = GUI.BeginScrollView (new Rect (0, (90 * resMod.y), (Screen.width), Screen.height - (130 * resMod.y)), scrollPosition, new Rect (0, 0, Screen.width, 4000));

				// Only the first touch is read, and its movement is applied on Repaint so each
				// drag is added once per frame; touch y grows upward while scroll y grows
				// downward, so an upward drag advances the view.
				if (Input.touchCount > 0) {
						Touch touch = Input.touches [0];

						//scroll the background if running on a phone
						if (touch.phase == TouchPhase.Moved && Event.current.type == EventType.Repaint) {
								scrollPosition.y += touch.deltaPosition.y;
						}
				}

				// Inside the scroll view this uses content coordinates, so it scrolls with the
				// items.
				GUI.Box (new Rect (0, 90, Screen.width, (Screen.height - (90 * resMod.y))), " ", "logbook_bg_dark");


				// InventoryWindow must run before the itemInfo check below because it refreshes
				// itemInfo on this same pass.
				InventoryWindow (INVENTORY_WINDOW_ID);
				QuestWindow (QUEST_WINDOW_ID);
				GUI.EndScrollView ();
				// Drawn after EndScrollView, so the column divider stays fixed while the content
				// scrolls.
				GUI.Box (new Rect (477 * resMod.x, 130 * resMod.y, 6 * resMod.x, 460 * resMod.y), " "); 

				if (itemInfo != string.Empty) {
						GUI.Box (new Rect (15 * resMod.x, Screen.height - (125 * resMod.y), 447 * resMod.x, 80 * resMod.y), " ");
						ItemInfo ();
				}
				GUI.Box (new Rect (0, Screen.height - 40 * resMod.y, Screen.width, 40 * resMod.y), " ");
				EventText ();

		
		}

		/// <summary>
		/// Picks one of three texts for the right column: the current quest with its
		/// completionCount, else QuestManager's stored quest name and description when non-empty,
		/// else a default prompt.
		/// </summary>
		void QuestWindow (int id)
		{
				if (QuestManager.currentQuest != null) {
						GUI.Label (new Rect (515 * resMod.x, 20 * resMod.y, 100 * resMod.x, 30 * resMod.y), "QUESTS:(" + QuestManager.currentQuest.completionCount + " to do)", styleName + "Heading");
			GUI.Label (new Rect (515 * resMod.x, 85 * resMod.y, 404 * resMod.x, 30 * resMod.y), (QuestManager.currentQuest.questName + "\n\n" + QuestManager.currentQuest.questDescription), styleName + "Content");
				} else if (QuestManager.questName != string.Empty) {
						GUI.Label (new Rect (515 * resMod.x, 20 * resMod.y, 100 * resMod.x, 30 * resMod.y), "Quests:", styleName + "Heading");
			GUI.Label (new Rect (515 * resMod.x, 85 * resMod.y, 404 * resMod.x, 30 * resMod.y), (QuestManager.questName + "\n\n" + QuestManager.questDescription), styleName + "Content");
				} else {
						GUI.Label (new Rect (515 * resMod.x, 20 * resMod.y, 100 * resMod.x, 30 * resMod.y), "QUESTS:", styleName + "Heading");
			GUI.Label (new Rect (515 * resMod.x, 85 * resMod.y, 404 * resMod.x, 30 * resMod.y), "You have no outstanding tasks but be vigilant and look for ways to earn badges", styleName + "Content");
				}
		}

		// Inventory window
		void InventoryWindow (int id)
		{
				// Counts inventory slots in reading order across rows of three, indexing
				// ItemManager.InventoryPanel.
				int itemCounter = 0;
				GUI.Label (new Rect (40 * resMod.x, 20 * resMod.y, 100 * resMod.x, 30 * resMod.y), "INVENTORY", styleName + "Heading");
			GUI.Label (new Rect (40 * resMod.x, 85 * resMod.y, 404 * resMod.x, 30 * resMod.y), "1) Tap icon & exit inventory to equip / hold item.\n2) Tap a second icon to combine them.\n3) Tap again to unequip item.", styleName+"Content");
		

				if (ItemManager.equipedItem != null) {
						// itemInfo follows the equipped item each pass, so unequipping elsewhere
						// also clears the info box.
						itemInfo = (ItemManager.equipedItem.itemName + " - " + ItemManager.equipedItem.description);
				} else {
						itemInfo = string.Empty;
				}
				float yPadding = 0;
				// A slot's origin is 40 plus column times slot size plus 20 per earlier column; at
				// resMod (1, 1) row 1, column 2 sits at x = 40 + 260 + 40 = 340 and y = 300 + 130
				// + 20 = 450.
				for (int i =0; i < inventoryRows; i++) {

						float xPadding = 0;

						for (int j = 0; j <3; j++) {
								if (itemCounter < ItemManager.InventoryPanel.Count) {
										// An empty or destroyed entry draws nothing but still uses
										// a slot, because itemCounter advances for every column.
										if (ItemManager.InventoryPanel [itemCounter]) {
						Item item = ItemManager.InventoryPanel [itemCounter].GetComponent<Item> ();
						// The equipped item shows its selected icon; tapping it unequips and
						// clears the info text when inCraftingMode is false.
						if (ItemManager.equipedItem == item) {
																if (GUI.Button (new Rect (40 * resMod.x + j * (buttonWidth * resMod.x) + xPadding, 300 * resMod.y + i * (buttonWidth * resMod.y) + yPadding, buttonWidth * resMod.x, buttonWidth * resMod.y), new GUIContent (item.iconTextureSelected, item.itemName + "\n" + item.description), "inventroyItems")) {
                        if (!inCraftingMode) {
															itemManager.UnequipItem ();
                            itemInfo = string.Empty;
                        }
                    }							
						} else if (GUI.Button (new Rect (40 * resMod.x + j * (buttonWidth * resMod.x) + xPadding, 300 * resMod.y + i * (buttonWidth * resMod.y) + yPadding, buttonWidth * resMod.x, buttonWidth * resMod.y), new GUIContent (item.iconTexture, item.itemName + "\n" + item.description), "inventroyItems")) {
												// Tapping another item while one is equipped resets
												// both craft slots, then passes the equipped item
												// and the tapped item to CraftItem in that order;
												// with nothing equipped the tapped item is equipped.
												if (ItemManager.equipedItem != null) {
								itemManager.craftItemOne = null;
								itemManager.craftItemTwo = null;
						itemManager.CraftItem (ItemManager.equipedItem);
                        itemManager.CraftItem(item);
						} else {
                        itemManager.EquipItem(item);
                    }
                }
						}
					}
					xPadding += 20 * resMod.x;
				itemCounter++;	
			}
			yPadding += 20 * resMod.y;
		}
	}

	// button area for showing event text
	void EventText ()
	{
				// Logs on every GUI pass while the text differs from the single-space blank.
				if (eventText != " ") {
						Debug.Log ("Event text = " + eventText);
				}
				GUI.Label (new Rect (40 * resMod.x, Screen.height - (35 * resMod.y), Screen.width, 40 * resMod.y), eventText, styleName+"content");
	
	}

	// turn inventory on/off
	public void ToggleInventoryWindow ()
	{
				Debug.Log ("Inventory window toggled");
				// Clearing eventText on each toggle keeps old event text from showing when the
				// window reopens.
				displayInventoryWindow = !displayInventoryWindow;
				eventText = " ";
	}

	void ItemInfo ()
	{
				GUI.Label (new Rect (20 * resMod.x, Screen.height - (120 * resMod.y), 437 * resMod.x, 55 * resMod.y), itemInfo, styleName+"content");
	}


	/// <summary>
	/// A new text message replaces any current one, restarts the five-second timer and drops any
	/// image so the text layouts are used.
	/// </summary>
	void EventMessage (string messageString)
	{
				messageActive = true;
				messageTimer = 0;
				message = messageString;
				messageImage = null;
	}

	/// <summary>
	/// Like EventMessage but keeps the texture, which selects the full-screen tap-to-close layout.
	/// </summary>
	void EventMessageImage (string messageString, Texture messageTexture)
	{
				messageActive = true;

				messageTimer = 0;
				message = messageString;
				messageImage = messageTexture;
		}

		/// <summary>
		/// Static so it can be called without an instance; the player stays paused while the map is
		/// open.
		/// </summary>
		public static void ToggleMap ()
		{
				mapActive = !mapActive;
				if (mapActive) {
						Player.pausePlayerMovement = true;
				} else {
						Player.pausePlayerMovement = false;
				}
				Debug.Log ("Map Active  = " + mapActive);
		}

		/// <summary>
		/// Draws the map 640 reference units square, centred on screen, and converts the player's
		/// world x and z into screen coordinates with the map scales.
		/// </summary>
		private void DrawMap ()
		{
				float playerX;
				float playerY;

				if (mapTexture != null) {
						GUI.Label (new Rect ((Screen.width * 0.5f) - (320 * resMod.x), (Screen.height * 0.5f) - (320 * resMod.y), 640 * resMod.x, 640 * resMod.y), mapTexture);
						playerX = Player.playerPosition.x * playerXScale;
						playerY = Player.playerPosition.z * playerYScale;
						// With scale 0.256 on a 960x640 screen, a player at x 100 and z 200 gives
						// 480 - 25.6 = 454.4 and 320 + 51.2 = 371.2.
						playerX = (Screen.width * 0.5f) - playerX;
						playerY = (Screen.height * 0.5f) + playerY;
						Debug.Log ("player x  = " + playerX + " player y = " + playerY);
				}
		}

		private void DrawCompass ()
		{
				// The dial is 128 px square at the right edge, centred vertically, and is not
				// scaled by resMod.
				GUI.Label (new Rect (Screen.width - (64 + 64), (Screen.height * 0.5f) - 64, 128, 128), compassTexture);
		// The pivot is the centre of the dial, so the arrow turns in place.
		Vector2 pivot = new Vector2 (Screen.width - 64, (Screen.height * 0.5f));
		float angle = playerTransform.rotation.eulerAngles.y;
				// GUI.matrix is saved and restored so the rotation applies only to the arrow and
				// not to later GUI draws.
				Matrix4x4 matrixBackUp = GUI.matrix;
				GUIUtility.RotateAroundPivot (angle, pivot);
				GUI.Label (new Rect (Screen.width - (64 + 64), (Screen.height * 0.5f) - 64, 128, 128), arrowTexture);
				GUI.matrix = matrixBackUp;

				Debug.Log ("Player Angle = " + angle);
		}

		/// <summary>
		/// Chooses the style prefix by screen width: under 500 is "sd", under 855 is "md", under
		/// 1601 is "hd", otherwise "vhd"; a 1280 px screen gets "hd" and screenDef 1.
		/// </summary>
		void setScreenResOffsets ()
		{
				if (Screen.width < 500) {
						screenDef = 0;
						styleName = "sd";
				} else if (Screen.width < 855) {
						screenDef = 0;
						styleName = "md";
				} else if (Screen.width < 1601) {
						screenDef = 1;
						styleName = "hd";
				} else {
						screenDef = 1;
						styleName = "vhd";
				}


				// Float division keeps the fraction, so 1280 / 960 gives 1.333 rather than 1.
				resMod.x = (Screen.width / 960.0f);
				resMod.y = (Screen.height / 640.0f);
		}

		/// <summary>
		/// Normal mode returns to the main menu and glider mode calls LastLevel, both through the
		/// "OverController" object; other modes only clear the message flag here.
		/// </summary>
		void QuitGamePressed ()
		{ 
				messageActive = false;
			if (GameController.gameMode == GameController.GAME_MODE_NORMAL)
			{ GameObject.Find("OverController").GetComponent<OverController>().MainMenu();
			Messenger<bool>.Broadcast ("button pressed", true);
		}
		else if (GameController.gameMode == GameController.GAME_MODE_GLIDER)
		{
			GameObject.Find("OverController").GetComponent<OverController>().LastLevel();
			Messenger<bool>.Broadcast ("button pressed", true);
		}
		}

		/// <summary>
		/// Shows the instructions for the current mini-game mode over a full-screen background
		/// style; PLAY only sets calibrationDone and this method does not clear
		/// miniGameStartScreen.
		/// </summary>
		void MiniGameStartScreen()
{
    if (GameController.gameMode == GameController.GAME_MODE_GLIDER)
    {
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height), " ", "hgInstructions");
			GUI.Label(new Rect((320 * resMod.x), (70 * resMod.x), (320 * resMod.x), 70 * resMod.y), "INSTRUCTIONS", styleName + "CreditsTitle");
			GUI.Label(new Rect((120 * resMod.x), (260 * resMod.x), (720 * resMod.x), 70 * resMod.y), "You start at the top of the mountain.\nFly down to the red and white TARGET as fast as you can.\n\nTilt the phone LEFT, RIGHT, BACK and FORWARD to steer.\n\nTap the LEGS icon on the left to PREP for LANDING or SLOW down\n\nSTART with your phone in a comfortable position to CALIBBRATE ready to fly.", styleName+"CreditsText");

			if (GUI.Button(new Rect((320 * resMod.x), (500 * resMod.y), (320 * resMod.x), 75 * resMod.y), "PLAY >", styleName + "MenuBoxSmallGreen"))
			{
				calibrationDone = true;
			}
		}
		else if (GameController.gameMode == GameController.GAME_MODE_KAYAK)
			{
				GUI.Label (new Rect (0, 0, Screen.width, Screen.height), " ", "kyInstructions");
				GUI.Label (new Rect ((320 * resMod.x), (70 * resMod.x), (320 * resMod.x), 70 * resMod.y), "INSTRUCTIONS", styleName + "CreditsTitle");
				GUI.Label (new Rect ((120 * resMod.x), (250 * resMod.x), (720 * resMod.x), 70 * resMod.y), "Kayak down the river as fast as you are able. You get a 5 second penalty for missing a gate.\nSWIPE DOWN on the LEFT or RIGHT to paddle your kayak FORWARDS\nSWIPE UP to paddle BACKWARDS.", styleName + "CreditsText");
				GUI.Label (new Rect ((60 * resMod.x), (50 * resMod.y), 80 * resMod.x, 540 * resMod.y), " ", "paddleLozenge");
				GUI.Label (new Rect ((800 * resMod.x), (50 * resMod.y), 80 * resMod.x, 540 * resMod.y), " ", "paddleLozenge");
				
				if (GUI.Button (new Rect ((320 * resMod.x), (500 * resMod.y), (320 * resMod.x), 75 * resMod.y), "PLAY >", styleName + "MenuBoxSmallGreen")) {
						calibrationDone = true;
				}
			}
			else if (GameController.gameMode == GameController.GAME_MODE_BOARDING)
			{
				Debug.Log ("MB Start Screen Active");
				GUI.Label (new Rect (0, 0, Screen.width, Screen.height), " ", "mbInstructions");
				GUI.Label (new Rect ((320 * resMod.x), (70 * resMod.x), (320 * resMod.x), 70 * resMod.y), "INSTRUCTIONS", styleName + "CreditsTitle");
				GUI.Label (new Rect ((120 * resMod.x), (250 * resMod.x), (720 * resMod.x), 70 * resMod.y), "Race down the track as fast as possible. You will gain a 5 second penalty for each gate missed.\n\nTurn LEFT and RIGHT with the buttons on the left of the screen\nJUMP using the button on the right.", styleName + "CreditsText");
				
				if (GUI.Button (new Rect ((320 * resMod.x), (500 * resMod.y), (320 * resMod.x), 75 * resMod.y), "PLAY >", styleName + "MenuBoxSmallGreen")) {
						calibrationDone = true;
				}		
			}
}

/// <summary>
/// Shows a result screen for the current mini-game mode with the time read from PlayerPrefs
/// "lastTime", which reads 0 when the key is absent. RETRY sets calibrationDone; outside a
/// stand-alone mini-game a second button loads a fixed quest scene.
/// </summary>
void MiniGameEndScreen()
{
    if (GameController.gameMode == GameController.GAME_MODE_GLIDER)
    {
				// The glider alone has a crash variant that shows no time.
				if (crashedScreen)
				{
					GUI.Label (new Rect (0, 0, Screen.width, Screen.height), " ", "hgInstructions");
					GUI.Label (new Rect ((320 * resMod.x), (110 * resMod.x), (320 * resMod.x), 70 * resMod.y), "YOU LOST CONTROL", styleName+"CreditsTitle");
					if (!OverController.standAloneMiniGame) {
						if (GUI.Button (new Rect ((100 * resMod.x), (350 * resMod.y), (320 * resMod.x), 75 * resMod.y), "< RETRY", styleName + "MenuBoxSmallGreen")) {
							calibrationDone = true;
						}
						if (GUI.Button (new Rect ((540 * resMod.x), (350 * resMod.y), (320 * resMod.x), 75 * resMod.y), "CONTINUE QUEST >", styleName + "MenuBoxSmallOrange")) {
							Application.LoadLevel("Level2_2");
						}
					} else {
						if (GUI.Button (new Rect ((320 * resMod.x), (350 * resMod.y), (320 * resMod.x), 75 * resMod.y), "RETRY", styleName + "MenuBoxSmallGreen")) {
							calibrationDone = true;
						}
					}
				}
				else
				{
					GUI.Label (new Rect (0, 0, Screen.width, Screen.height), " ", "hgInstructions");
					GUI.Label (new Rect ((320 * resMod.x), (110 * resMod.x), (320 * resMod.x), 70 * resMod.y), "WELL DONE!", styleName+"CreditsTitle");
					GUI.Label (new Rect ((120 * resMod.x), (250 * resMod.x), (720 * resMod.x), 70 * resMod.y), "Your Time: " + UnityEngine.PlayerPrefs.GetFloat("lastTime"), styleName + "CreditsTitle");
					if (!OverController.standAloneMiniGame) {
						if (GUI.Button (new Rect ((100 * resMod.x), (350 * resMod.y), (320 * resMod.x), 75 * resMod.y), "< RETRY", styleName + "MenuBoxSmallGreen")) {
							calibrationDone = true;
						}
						if (GUI.Button (new Rect ((540 * resMod.x), (350 * resMod.y), (320 * resMod.x), 75 * resMod.y), "CONTINUE QUEST >", styleName + "MenuBoxSmallOrange")) {
							Application.LoadLevel("Level2_2");
						}
					} else {
						if (GUI.Button (new Rect ((320 * resMod.x), (350 * resMod.y), (320 * resMod.x), 75 * resMod.y), "RETRY", styleName + "MenuBoxSmallGreen")) {
							calibrationDone = true;
						}
					}
				}
		}
		else if (GameController.gameMode == GameController.GAME_MODE_KAYAK)
		{
				GUI.Label (new Rect (0, 0, Screen.width, Screen.height), " ", "kyInstructions");
				GUI.Label (new Rect ((320 * resMod.x), (110 * resMod.x), (320 * resMod.x), 70 * resMod.y), "WELL DONE!", styleName+"CreditsTitle");
				GUI.Label (new Rect ((120 * resMod.x), (250 * resMod.x), (720 * resMod.x), 70 * resMod.y), "Your Time: " + UnityEngine.PlayerPrefs.GetFloat("lastTime"), styleName + "CreditsTitle");
				if (!OverController.standAloneMiniGame) {
					if (GUI.Button (new Rect ((100 * resMod.x), (350 * resMod.y), (320 * resMod.x), 75 * resMod.y), "< RETRY", styleName + "MenuBoxSmallGreen")) {
						calibrationDone = true;
					}
					if (GUI.Button (new Rect ((540 * resMod.x), (350 * resMod.y), (320 * resMod.x), 75 * resMod.y), "CONTINUE QUEST >", styleName + "MenuBoxSmallOrange")) {
				    		// Unlike the other modes, the kayak continue button also sets
				    		// calibrationDone and broadcasts "levelchanged" with "lakespawn"
				    		// before loading the next scene.
				    		calibrationDone = true;
				    		Messenger<string>.Broadcast ("levelchanged", "lakespawn");
				    		Application.LoadLevel ("Level3_5");
					}
				} else {
					if (GUI.Button (new Rect ((320 * resMod.x), (350 * resMod.y), (320 * resMod.x), 75 * resMod.y), "RETRY", styleName + "MenuBoxSmallGreen")) {
						calibrationDone = true;
					}
				}
		}
		else if (GameController.gameMode == GameController.GAME_MODE_BOARDING)
		{
				GUI.Label (new Rect (0, 0, Screen.width, Screen.height), " ", "mbInstructions");
				GUI.Label (new Rect ((320 * resMod.x), (110 * resMod.x), (320 * resMod.x), 70 * resMod.y), "WELL DONE!", styleName+"CreditsTitle");
				GUI.Label (new Rect ((120 * resMod.x), (210 * resMod.x), (720 * resMod.x), 70 * resMod.y), "Your Time: " + UnityEngine.PlayerPrefs.GetFloat("lastTime"), styleName + "CreditsTitle");
				if (!OverController.standAloneMiniGame) {
					if (GUI.Button (new Rect ((100 * resMod.x), (350 * resMod.y), (320 * resMod.x), 75 * resMod.y), "< RETRY", styleName + "MenuBoxSmallGreen")) {
						calibrationDone = true;
					}
					if (GUI.Button (new Rect ((540 * resMod.x), (350 * resMod.y), (320 * resMod.x), 75 * resMod.y), "CONTINUE QUEST >", styleName + "MenuBoxSmallOrange")) {
						Application.LoadLevel("Level2_4");
					}
				} else {
					if (GUI.Button (new Rect ((320 * resMod.x), (350 * resMod.y), (320 * resMod.x), 75 * resMod.y), "RETRY", styleName + "MenuBoxSmallGreen")) {
						calibrationDone = true;
						Debug.Log ("Retry HIT");
					}
				}
		}
}
}
