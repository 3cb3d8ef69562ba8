/*
 * Draws the front-end menus with Unity's immediate-mode GUI. Each OnGUI pass first recomputes a
 * scale factor and a style-name prefix from the screen size, then draws whichever screen menuMode
 * selects. Buttons only change menuMode, so the new screen appears on the next pass. The flow runs
 * from the main menu to a save-slot choice, then to a play screen that leads either into the
 * character editor or into a list of standalone mini-game courses. Game state lives in static
 * OverController fields and in PlayerPrefs, and the GUI calls the OverController on the same
 * GameObject to load slots, start games and build, colour or remove the preview character.
 */
using UnityEngine;

public class OvercontrollerGUI : MonoBehaviour {
	/// <summary>
	/// Fetched in Start from the same GameObject. Every menu that loads, starts or edits a game
	/// goes through it, so the component must be present before any GUI event runs.
	/// </summary>
	private OverController overController;
	/// <summary>
	/// Chooses which editor tab ProfileEditMenu draws: "you", "skin", "hair" or "necker". Any other
	/// value draws no tab at all. It keeps its value between visits to the editor.
	/// </summary>
	private string profileTab="you";

	public GUISkin invisibleSkin;
	public GUISkin logSkin;
	public Texture2D playIcon;
	public Texture2D infoIcon;
	public Texture2D settingsIcon;
	public Texture2D creditsIcon;
	
	/// <summary>
	/// Shared by the credits scroll view and the dev level-skip scroll view. The touch handler at
	/// the end of OnGUI also moves it, so a drag scrolls whichever of the two views is on screen.
	/// </summary>
	public Vector2 scrollPosition = new Vector2(0, 0);
	/// <summary>
	/// Scale from a 960x640 layout to the real screen, so every Rect is written in reference units.
	/// For example, on a 1920x1280 screen resMod is (2, 2), and a 265-unit-wide button is drawn 530
	/// pixels wide.
	/// </summary>
	private Vector2 resMod;
	private int screenDef;
	/// <summary>
	/// Prefix ("sd", "md", "hd" or "vhd") joined to style names. For example, "hd" plus
	/// "MenuBoxPurple" looks up the skin style "hdMenuBoxPurple".
	/// </summary>
	private string styleName;
	
	/// <summary>
	/// Colour-picker images come in two sets. The tabs sample the hd set when styleName is "hd" or
	/// "vhd" and the sd set for "sd" and "md".
	/// </summary>
	public Texture2D sdHairColourPicker;
	public Texture2D sdSkinColourPicker;
	public Texture2D sdNeckerColourPicker;
	public Texture2D hdHairColourPicker;
	public Texture2D hdSkinColourPicker;
	public Texture2D hdNeckerColourPicker;

	/// <summary>
	/// Values for menuMode. They are not contiguous, and a mode with no case in the OnGUI switch
	/// makes that pass draw nothing.
	/// </summary>
	private const int MENU_MODE_MAIN_MENU=4;
	private const int MENU_MODE_PLAY=5;
	private const int MENU_MODE_PROFILE_SELECT=6;
	private const int MENU_MODE_SETTINGS=7;
	private const int MENU_MODE_SCOUTS=8;
	private const int MENU_MODE_PROFILE_EDIT=10;
	private const int MENU_MODE_MINIGAME=11;
	public const int MENU_MODE_CREDITS=16;
	private const int MENU_MODE_BEAR_GRYLLS_INTRO=17;
	private const int MENU_MODE_GAMESELECT=0;
	private const int MENU_MODE_HG_GAME=18;
	private const int MENU_MODE_MB_GAME=19;
	private const int MENU_MODE_KY_GAME=20;
	
	/// <summary>
	/// Public, so the value can be set from outside this class as well as by the buttons here.
	/// Drawing starts on the main menu.
	/// </summary>
	public int menuMode = MENU_MODE_MAIN_MENU;
	private int padding = 80;
	public float splashTime = 5f;
	private float splashTimer = 0f;
	private float hSliderValue= 0f;
	
	/// <summary>
	/// Found by name each time the preview character is built, then switched on.
	/// </summary>
	public Light dummyLight;
	/// <summary>
	/// Once set to 1 it stays 1: nothing shown resets it. Either the profile-select screen or the
	/// editor can set it, and after that both screens show their dev controls.
	/// </summary>
	private int showLevelSkip;
	
	/// <summary>
	/// Caches the sibling OverController and starts the intro movie.
	/// </summary>
	void Start() {
		overController = gameObject.GetComponent<OverController>();
		
		// CancelOnInput lets a touch end the movie early. Fill scales it to cover the whole
		// screen.
		iPhoneUtils.PlayMovie("AppIntro.mp4", Color.black, iPhoneMovieControlMode.CancelOnInput, iPhoneMovieScalingMode.Fill);

	}
		
	void Update() {
	}

	/// <summary>
	/// When scene 1 finishes loading while the editor is the current mode, the preview character
	/// and its light are built again. A scene with no object named DummyLight makes GetComponent
	/// throw here.
	/// </summary>
	void OnLevelWasLoaded(int level){
		if(level==1 && menuMode==MENU_MODE_PROFILE_EDIT){
			overController.InstantiateDummy();
			dummyLight=GameObject.Find("DummyLight").GetComponent<Light>();
			dummyLight.enabled=true;
		}
	}
	
	/// <summary>
	/// Unity can call this several times per frame, once per GUI event. A GUI.Button returns true
	/// only on the event that completes a click, so each menu change happens once.
	/// </summary>
	void OnGUI () {
		// Runs before any drawing, so a change in screen size takes effect on the same pass.
		setScreenResOffsets();
	
		// The menus only draw in scenes 0 to 2. In any later scene this component draws nothing,
		// although it still exists.
		if(Application.loadedLevel>2){
			return;
		}
		// Exactly one screen is drawn per pass. Its buttons set menuMode, and the next pass draws
		// the new screen.
		switch(menuMode){
			case MENU_MODE_MAIN_MENU:
				MainMenu();
				break;
			case MENU_MODE_PROFILE_SELECT:
				ProfileSelectMenu();
				break;
			case MENU_MODE_PLAY:
				PlayMenu();
				break;
			case MENU_MODE_PROFILE_EDIT:
				ProfileEditMenu();
				break;
			case MENU_MODE_MINIGAME:
				MiniGameMenu();

				break;
			case MENU_MODE_SETTINGS:
				SettingsMenu();
				break;
			case MENU_MODE_SCOUTS:
				ScoutsMenu();
				break;
			case MENU_MODE_CREDITS:
				CreditsMenu();
				break;
			case MENU_MODE_HG_GAME:
				HGMenu();
				break;
			case MENU_MODE_MB_GAME:
				MBMenu();
				break;
			case MENU_MODE_KY_GAME:
				KYMenu();
				break;
		}
		// touch I/O supported for scrolling
		if (Input.touchCount > 0) {
			// Only the first touch is read. Its per-frame movement is added to the shared
			// scrollPosition, so dragging by 20 pixels shifts the open scroll view by 20.
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Moved) 
				scrollPosition.y+= touch.deltaPosition.y;
		}
	}
	
	/// <summary>
	/// Shows the main screen. Each large text box has a small icon button drawn on top of it that
	/// leads to the same mode, so a tap on either one works.
	/// </summary>
	void MainMenu() {
			GUI.skin = logSkin;
			GUI.Box (new Rect (0,0,Screen.width,Screen.height), " ", "mainMenu");
			
			if( GUI.Button (new Rect(Screen.width-(345*resMod.x), 60*resMod.y, 265*resMod.x, 90*resMod.y), "SCOUTS", styleName+"MenuBoxSmallGreen")) {
				menuMode = MENU_MODE_SCOUTS;
			}
			if( GUI.Button (new Rect(Screen.width-(320*resMod.x), 82*resMod.y, 45*resMod.x, 45*resMod.y), string.Empty, "infoIcon")) {
				menuMode = MENU_MODE_SCOUTS;
			}	
			
			// A failed licence check swaps the play button for a grey UNLICENSED one whose click
			// does nothing.
			if(!OverController.licenseFail){
				if( GUI.Button (new Rect(Screen.width-(490*resMod.x), 190*resMod.y, 410*resMod.x, 130*resMod.y), "PLAY GAME", styleName+"MenuBoxPurple")) {
					menuMode = MENU_MODE_PROFILE_SELECT;
				}
				if( GUI.Button (new Rect(Screen.width-(470*resMod.x), 222*resMod.y, 65*resMod.x, 65*resMod.y),  " ", "playIcon")) {
					menuMode = MENU_MODE_PROFILE_SELECT;
				}	
			}else{
				if( GUI.Button (new Rect(Screen.width-(490*resMod.x), 190*resMod.y, 410*resMod.x, 130*resMod.y), "UNLICENSED", styleName+"MenuBoxGrey")) {
				}
				if( GUI.Button (new Rect(Screen.width-(470*resMod.x), 222*resMod.y, 65*resMod.x, 65*resMod.y),  " ", "playIcon")) {
				}	
			}
			if( GUI.Button (new Rect(Screen.width-(490*resMod.x), 190*resMod.y, 410*resMod.x, 130*resMod.y), "PLAY GAME", styleName+"MenuBoxPurple")) {
					menuMode = MENU_MODE_PROFILE_SELECT;
			}
			if( GUI.Button (new Rect(Screen.width-(470*resMod.x), 222*resMod.y, 65*resMod.x, 65*resMod.y),  " ", "playIcon")) {
					menuMode = MENU_MODE_PROFILE_SELECT;
			}
			if( GUI.Button (new Rect(Screen.width-(345*resMod.x), 355*resMod.y, 265*resMod.x, 90*resMod.y), "CREDITS", styleName+"MenuBoxSmallOrange")) {
					menuMode = MENU_MODE_CREDITS;
			}
			if( GUI.Button (new Rect(Screen.width-(320*resMod.x), 380*resMod.y, 45*resMod.x, 45*resMod.y),  " ", "creditsIcon")) {
					menuMode = MENU_MODE_CREDITS;
			}
	}
	
	/// <summary>
	/// Shows the choice between the main game and the three mini-games. Each mini-game button sets
	/// standAloneMiniGame and opens that game's course list. The main-game button clears the flag
	/// and opens the character editor.
	/// </summary>
	void PlayMenu(){
			GUI.skin = logSkin;
			GUI.Box (new Rect (0,0,Screen.width,Screen.height), " ", "playMenu");
			OverController.boardingUnlocked=1;
			OverController.kayakingUnlocked=1;
			OverController.glidingUnlocked=1;
			// Besides switching to the editor, the click builds the preview character and switches
			// on its light at once. OnLevelWasLoaded does the same only when scene 1 loads.
			if( GUI.Button (new Rect(Screen.width-(490*resMod.x), 60*resMod.y, 420*resMod.x, 130*resMod.y), "MAIN GAME >", styleName+"MenuBoxPurple")) {
				OverController.standAloneMiniGame = false;
				menuMode=MENU_MODE_PROFILE_EDIT;
				overController.InstantiateDummy();
				dummyLight=GameObject.Find("DummyLight").GetComponent<Light>();
				dummyLight.enabled=true;
			}
			// A flag value of 1 draws the coloured button that can be clicked. Any other value
			// draws a grey button whose result is ignored.
			if(OverController.boardingUnlocked == 1){
				if( GUI.Button (new Rect(Screen.width-(415*resMod.x), 230*resMod.y, 345*resMod.x, 90*resMod.y), "MOUNTAIN BOARD >", styleName+"MenuBoxSmallGreen")) {
					OverController.standAloneMiniGame = true;
					menuMode = MENU_MODE_MB_GAME;
				}
			}else{
				GUI.Button (new Rect(Screen.width-(415*resMod.x), 230*resMod.y, 345*resMod.x, 90*resMod.y), "MOUNTAIN BOARD >", styleName+"MenuBoxSmallGrey");
			}
			if(OverController.kayakingUnlocked == 1){
				if( GUI.Button (new Rect(Screen.width-(415*resMod.x), 480*resMod.y, 345*resMod.x, 90*resMod.y), "KAYAK >", styleName+"MenuBoxSmallLightPurple")) {
					OverController.standAloneMiniGame = true;
					menuMode = MENU_MODE_KY_GAME;
				}
			}else{
				GUI.Button (new Rect(Screen.width-(415*resMod.x), 480*resMod.y, 345*resMod.x, 90*resMod.y), "KAYAK >", styleName+"MenuBoxSmallGrey");
			}
			if(OverController.glidingUnlocked == 1){
				if( GUI.Button (new Rect(Screen.width-(415*resMod.x), 355*resMod.y, 345*resMod.x, 90*resMod.y), "HANG GLIDE >", styleName+"MenuBoxSmallOrange")) {
					OverController.standAloneMiniGame = true;
					menuMode = MENU_MODE_HG_GAME;
				}
			}else{
				GUI.Button (new Rect(Screen.width-(415*resMod.x), 355*resMod.y, 345*resMod.x, 90*resMod.y), "HANG GLIDE >", styleName+"MenuBoxSmallGrey");
			}
			// Touching with three or more fingers, or running in DEV_MODE, sets all three unlock
			// flags to 1.
			if(Input.touchCount > 2 || OverController.DEV_MODE){
				OverController.boardingUnlocked=1;
				OverController.kayakingUnlocked=1;
				OverController.glidingUnlocked=1;
			}
				// Going back to slot selection also removes the preview character, because the 1
				// tells BackButton to call DestroyDummy.
				BackButton(MENU_MODE_PROFILE_SELECT, 1);
	}
	
	/// <summary>
	/// Lists save slots 1 to 3. An empty slot reads "PROFILE n &gt;" and a used slot shows its
	/// stored player name.
	/// </summary>
	void ProfileSelectMenu() {
		GUI.skin = logSkin;	
		GUI.Box (new Rect (0,0,Screen.width,Screen.height), " ", "profileMenu");
		GUI.Label (new Rect(Screen.width-(500*resMod.x),50*resMod.y, 500*resMod.x, 90*resMod.y), "CHOOSE PROFILE", styleName+"MenuBoxSmallWhite");
		// Button tops follow (s*100+50) reference units: slot 1 is at 150, slot 2 at 250 and slot
		// 3 at 350.
		for(int i=0; i<3; i++){
			int s=i+1;
			// PlayerPrefs.GetString returns an empty string for a missing key. An empty name is
			// therefore what marks a slot as unused.
			string tempName=PlayerPrefs.GetString("playerName"+s);
			string buttonText=string.Empty;
			if(tempName == string.Empty){
				buttonText="PROFILE "+s+" >";
			}else{
				buttonText=tempName+" >";	
			}
			if( GUI.Button (new Rect(Screen.width-(500*resMod.x), (s*100+50)*resMod.y, 435*resMod.x, 90*resMod.y), buttonText, styleName+"MenuBoxSmallOrange")) {
				OverController.currentSaveSlot = s;
				// A used slot is loaded now. An unused slot clears both the typed name and the
				// loaded name, which ProfileEditMenu reads to choose between its NEW GAME and
				// RESUME layouts.
				if(tempName != string.Empty){
					overController.LoadGameState(s);
				}else{
					OverController.playerName = string.Empty;
					overController.loadedPlayerName = string.Empty;
				}
				menuMode=MENU_MODE_PLAY;
			}
		}
			BackButton(MENU_MODE_MAIN_MENU, 1);
		if(OverController.DEV_MODE){
			showLevelSkip = 1;
		}
		// Appears when showLevelSkip is 1, either from DEV_MODE or from an earlier pass that set
		// it.
		if(showLevelSkip == 1){
			if(GUILayout.Button("DEV Clear Saves", GUILayout.Width(Screen.width/3), GUILayout.Height(Screen.height/5))){
				// Deletes every PlayerPrefs key. That wipes all three slots together with their
				// mini-game times.
				PlayerPrefs.DeleteAll();
				OverController.playerName = string.Empty;
				menuMode = MENU_MODE_MAIN_MENU;
			}
		}
	}
	
/// <summary>
/// Draws the name field and the gender buttons. Changing gender rebuilds the preview character.
/// </summary>
void youTab(){
		// The tab buttons start 125 units apart but are 160 units wide, so neighbours overlap by
		// 35. Each tab method draws its own active tab last, so the "TabOn" image sits on top of
		// its neighbours.
		if(GUI.Button (new Rect(490*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y),"HAIR", styleName+"TabOff")) {
			profileTab="hair";
		}
		if(GUI.Button (new Rect(615*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y),"SKIN", styleName+"TabOff")) {
			profileTab="skin";
		}
		if(GUI.Button (new Rect(741*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y),"NECKER", styleName+"TabOff")) {
			profileTab="necker";
		}
		if(GUI.Button (new Rect(365*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y),"YOU",styleName+"TabOn")) {
			profileTab="you";
		}
		GUI.Box (new Rect((365)*resMod.x,100*resMod.y, 535*resMod.x, 435*resMod.y), " ", "white");
		GUI.Box (new Rect(400*resMod.x,140*resMod.y, 200*resMod.x, 50*resMod.y), "CUSTOMISE YOUR CHARACTER", styleName+"LabelPurple");
		
		GUI.Box (new Rect(400*resMod.x,190*resMod.y, 200*resMod.x, 50*resMod.y), "Enter Your Name", styleName+"LabelGray");
		// Edits the static player name directly and caps it at 40 characters. ProfileEditMenu
		// checks this value to decide whether a new game may start.
		OverController.playerName = GUI.TextField(new Rect(400*resMod.x,235*resMod.y, 470*resMod.x, 60*resMod.y), OverController.playerName, 40);
		GUI.Box (new Rect(400*resMod.x,360*resMod.y, 200*resMod.x, 50*resMod.y), "Choose Your Gender", styleName+"LabelGray");
		// playerIsMale is stored as 1 for male and 0 for female.
		if(GUI.Button(new Rect(400*resMod.x, 400*resMod.y, 220*resMod.x, 60*resMod.y	),"MALE", styleName+"PurpleButton")){
				OverController.playerIsMale=1;
				overController.InstantiateDummy();
		}
		if(GUI.Button(new Rect(650*resMod.x, 400*resMod.y, 220*resMod.x, 60*resMod.y	),"FEMALE", styleName+"PurpleButton")){
				OverController.playerIsMale=0;
				overController.InstantiateDummy();
		}
}
/// <summary>
/// Draws the skin colour picker. A click takes the colour under the pointer and passes it to
/// ColourDummy with part 1. Hair uses 3 and the necker uses 2.
/// </summary>
void skinTab(){
	if(GUI.Button(new Rect(365*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y),"YOU", styleName+"TabOff")) {
		profileTab = "you";
	}
	if(GUI.Button(new Rect((741)*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y),"NECKER", styleName+"TabOff")) {
		profileTab = "necker";
	}	
	if(GUI.Button(new Rect((490)*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y),"HAIR", styleName+"TabOff")) {
		profileTab = "hair";
	}
	if(GUI.Button(new Rect(615*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y),"SKIN", styleName+"TabOn")) {
		profileTab="skin";
	}
GUI.Box (new Rect((365)*resMod.x,100*resMod.y, 535*resMod.x, 435*resMod.y), " ", "white");
		// The "hd" and "vhd" layouts sample the hd picker image. The "sd" and "md" layouts sample
		// the sd one.
		if(styleName == "hd" || styleName == "vhd"){
			
			if (GUI.Button(new Rect((442)*resMod.x,108*resMod.y, 380*resMod.x, 380*resMod.y), hdSkinColourPicker,"white")){
				Vector2 buttonPos=Event.current.mousePosition;
				// Turns the click into an offset inside the 380-unit square. The zero terms add
				// nothing.
				float picX=buttonPos.x-((442)*resMod.x)-(0*resMod.x);
				float picY=buttonPos.y-(108*resMod.y)+(0*resMod.y);
				// GUI y grows downward while texture rows count up from the bottom, so y is
				// flipped. For example, with resMod.y at 1, a click 30 units below the square's
				// top gives picY 30 and samples row 350.
				Color selColor = hdSkinColourPicker.GetPixel((int)picX,(int)(380*resMod.y-picY));
				overController.ColourDummy(selColor,1);
			}
		}else{
			if (GUI.Button(new Rect((442)*resMod.x,108*resMod.y, 380*resMod.x, 380*resMod.y), sdSkinColourPicker,"white")){
				Vector2 buttonPos=Event.current.mousePosition;
				float picX=buttonPos.x-((442)*resMod.x)-(0*resMod.x);
				float picY=buttonPos.y-(108*resMod.y)+(0*resMod.y);
				Color selColor = sdSkinColourPicker.GetPixel((int)picX,(int)(380*resMod.y-picY));
				overController.ColourDummy(selColor,1);
			}
		}
}
	/// <summary>
	/// Same layout and sampling as skinTab, but it draws the hair picker and colours part 3.
	/// </summary>
	void hairTab(){
		if(GUI.Button(new Rect(365*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y), "YOU",styleName+"TabOff")) {
			profileTab = "you";
		}
		if(GUI.Button(new Rect(615*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y), "SKIN", styleName+"TabOff")) {
			profileTab = "skin";
		}
		if(GUI.Button(new Rect(741*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y), "NECKER", styleName+"TabOff")) {
			profileTab = "necker";
		}
		if(GUI.Button(new Rect(490*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y), "HAIR", styleName+"TabOn")) {
			profileTab = "hair";
		}
		GUI.Box (new Rect(365*resMod.x,100*resMod.y, 535*resMod.x, 435*resMod.y), " ", "white");
		if(styleName == "hd" || styleName == "vhd"){
			
			if (GUI.Button(new Rect(442*resMod.x,108*resMod.y, 380*resMod.x, 380*resMod.y), hdHairColourPicker,"white")){
				Vector2 buttonPos=Event.current.mousePosition;
				float picX=buttonPos.x-(442*resMod.x)-(0*resMod.x);
				float picY=buttonPos.y-(108*resMod.y)+(0*resMod.y);
				
				Color selColor = hdHairColourPicker.GetPixel((int)picX,(int)(380*resMod.y-picY));
				overController.ColourDummy(selColor,3);
			}
		}else{
			if (GUI.Button(new Rect(442*resMod.x,108*resMod.y, 380*resMod.x, 380*resMod.y), sdHairColourPicker,"white")){
				Vector2 buttonPos=Event.current.mousePosition;
				float picX=buttonPos.x-(442*resMod.x)-(0*resMod.x);
				float picY=buttonPos.y-(108*resMod.y)+(0*resMod.y);
				Color selColor = sdHairColourPicker.GetPixel((int)picX,(int)(380*resMod.y-picY));
				overController.ColourDummy(selColor,3);
			}
		}
	}
	
	/// <summary>
	/// Same layout and sampling as skinTab, but it draws the necker picker and colours part 2.
	/// </summary>
	void neckerTab(){
		if(GUI.Button (new Rect(365*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y),"YOU",styleName+"TabOff")) {
			profileTab="you";
		}
		if(GUI.Button (new Rect(490*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y),"HAIR",styleName+"TabOff")) {
			profileTab="hair";
		}
		if(GUI.Button (new Rect(615*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y), "SKIN",styleName+"TabOff")) {
			profileTab="skin";
		}
		if(GUI.Button (new Rect(741*resMod.x,20*resMod.y, 160*resMod.x, 80*resMod.y),"NECKER",styleName+"TabOn")) {
			profileTab="necker";
		}
		
		GUI.Box (new Rect(365*resMod.x,100*resMod.y, 535*resMod.x, 435*resMod.y), " ", "white");
		if(styleName == "hd" || styleName == "vhd"){
			if (GUI.Button(new Rect(442*resMod.x,108*resMod.y, 380*resMod.x, 380*resMod.y), hdNeckerColourPicker,"white")){
				Vector2 buttonPos=Event.current.mousePosition;
				float picX=buttonPos.x-(442*resMod.x)-(0*resMod.x);
				float picY=buttonPos.y-(108*resMod.y)+(0*resMod.y);
				Color selColor = hdNeckerColourPicker.GetPixel((int)picX,(int)(380*resMod.y-picY));
				overController.ColourDummy(selColor,2);
			}
		}else{
			if (GUI.Button(new Rect(442*resMod.x,108*resMod.y, 380*resMod.x, 380*resMod.y), sdNeckerColourPicker,"white")){
				Vector2 buttonPos=Event.current.mousePosition;
				float picX=buttonPos.x-(442*resMod.x)-(0*resMod.x);
				float picY=buttonPos.y-(108*resMod.y)+(0*resMod.y);
				Color selColor = sdNeckerColourPicker.GetPixel((int)picX,(int)(380*resMod.y-picY));
				overController.ColourDummy(selColor,2);
			}
		}
}
	/// <summary>
	/// Shows the character editor. Its start buttons depend on the slot's state, and the panel
	/// below them follows profileTab.
	/// </summary>
	void ProfileEditMenu() {
		GUI.skin = logSkin;	
		// Back returns to the play screen and keeps the preview character, because the 0 tells
		// BackButton not to destroy it.
		BackButton(MENU_MODE_PLAY,0);
			// A non-empty loaded name means the slot holds a save, so both NEW GAME and RESUME are
			// offered. An empty one means the slot is fresh.
			if(overController.loadedPlayerName != string.Empty){
				
				if(GUI.Button(new Rect(700*resMod.x,550*resMod.y, 200*resMod.x, 65*resMod.y), "NEW GAME", styleName+"OrangeButton")) {
					// An empty name leaves the menu at once. On that GUI event, the dev panel and
					// the editor tab below are not drawn.
					if(OverController.playerName==string.Empty){//make them name their character
						return;
					}
					overController.NewGameClicked(OverController.currentSaveSlot);
				}
				if(GUI.Button(new Rect((365)*resMod.x,550*resMod.y, 300*resMod.x, 65*resMod.y), "RESUME SAVE GAME" ,styleName+"GreenButton")) {
					overController.LoadGameClicked(OverController.currentSaveSlot);
				}
			}else{
				// For a fresh slot, NEW GAME only appears once a name has been typed.
				if(OverController.playerName!=string.Empty){
					
					if(GUI.Button(new Rect((365)*resMod.x,550*resMod.y, 535*resMod.x, 65*resMod.y), "NEW GAME" ,styleName+"GreenButton")) {
						overController.NewGameClicked(OverController.currentSaveSlot);
					}
				}
			}
			if(OverController.DEV_MODE){
				showLevelSkip = 1;
			}
			// The dev panel's buttons store a scene name in levelSkip and a comma-separated item
			// list in levelSkipInventory. The two text fields below let both be typed by hand,
			// with caps of 40 and 200 characters.
			if(showLevelSkip == 1){
				scrollPosition =GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(350*resMod.x), GUILayout.Height(450*resMod.y));
				if(GUILayout.Button("Tutorial Level",GUILayout.Width(300*resMod.x))){
					OverController.levelSkip = "Level1_0";
					OverController.levelSkipInventory = string.Empty;
				}
				if(GUILayout.Button("Goat Level",GUILayout.Width(300*resMod.x))){
					OverController.levelSkip = "Level1_1";
					OverController.levelSkipInventory = "compass,";
				}
				if(GUILayout.Button("Forest Level",GUILayout.Width(300*resMod.x))){
					OverController.levelSkip = "Level1_2";
					OverController.levelSkipInventory = "compass,PlasticSheet,mallet,Vegetables,TinnedFood,PolaroidCamera";
				}
				if(GUILayout.Button("River Crossing",GUILayout.Width(300*resMod.x))){
					OverController.levelSkip = "Level1_2a";
					OverController.levelSkipInventory = "compass,PlasticSheet,mallet,Vegetables,TinnedFood,Rope,Plank,PenKnife,PolaroidCamera,code";
				}
				if(GUILayout.Button("The Camp Site",GUILayout.Width(300*resMod.x))){
					OverController.levelSkip = "Level1_3";
					OverController.levelSkipInventory = "compass,PlasticSheet,mallet,Vegetables,TinnedFood,Rope,Plank,PenKnife,PolaroidCamera";
				}
				if(GUILayout.Button("Return To Camp Site",GUILayout.Width(300*resMod.x))){
					OverController.levelSkip = "Level1_3";
					OverController.levelSkipInventory = "compass,PlasticSheet,mallet,Vegetables,TinnedFood,Rope,Plank,PenKnife,PolaroidCamera,BirchBark";
				}
				if(GUILayout.Button("Foot of Hill",GUILayout.Width(300*resMod.x))){
					OverController.levelSkip = "Level2_1";
					OverController.levelSkipInventory = "compass,PlasticSheet,mallet,Vegetables,TinnedFood,Rope,Plank,PenKnife,PolaroidCamera,HeadTorch";
				}
				if(GUILayout.Button("Outside Sports Cent",GUILayout.Width(300*resMod.x))){
					OverController.levelSkip = "Level2_1d";
					OverController.levelSkipInventory = "compass,PlasticSheet,mallet,Vegetables,TinnedFood,Rope,Plank,PenKnife,PolaroidCamera,HeadTorch";
				}
				if(GUILayout.Button("Bottom of Hang Glider",GUILayout.Width(300*resMod.x))){
					OverController.levelSkip = "Level2_2";
					OverController.levelSkipInventory = "compass,PlasticSheet,mallet,Vegetables,TinnedFood,Rope,Plank,PenKnife,PolaroidCamera";

				}
				if(GUILayout.Button("Btm Funicular",GUILayout.Width(300*resMod.x))){
					OverController.levelSkip = "Level2_4";
					OverController.levelSkipInventory = "compass,PlasticSheet,mallet,Vegetables,TinnedFood,Rope,Plank,PenKnife,PolaroidCamera";
				}
				if(GUILayout.Button("Village",GUILayout.Width(300*resMod.x))){
					OverController.levelSkip = "Level3_1";
					OverController.levelSkipInventory = "compass,PlasticSheet,mallet,Vegetables,TinnedFood,Rope,Plank,PenKnife,PolaroidCamera,SparkPlug";
				}
				GUILayout.Label("Dev Level Skip");
				// Drawn after the buttons, so a value a button sets on its click event is what the
				// field shows.
				OverController.levelSkip = GUILayout.TextField(OverController.levelSkip, 40, GUILayout.Width(300*resMod.x));
				GUILayout.Label("Dev Inventory");
				OverController.levelSkipInventory = GUILayout.TextField(OverController.levelSkipInventory, 200, GUILayout.Width(300*resMod.x));
				GUILayout.EndScrollView();
			}
			// Called on every GUI event while the editor is on screen, not only when something
			// changes.
			overController.InstantiateDummy();
			
			// The tab drawn here is chosen by profileTab. A tab button that changes it takes
			// effect on the next pass.
			switch(profileTab){
				case "you":
					youTab();
					break;
				case "skin":
					skinTab();
					break;
				case "hair":
					hairTab();
					break;
				case "necker":
					neckerTab();
					break;
			}	
	}
	
	/// <summary>
	/// Lists the stored best times and offers one button per mini-game. Each button passes a scene
	/// name straight to NewMiniGameClicked.
	/// </summary>
	void MiniGameMenu(){
		GUI.skin = logSkin;
		GUI.Box (new Rect (0,0,Screen.width,Screen.height), " ", "playMenu");	
		BackButton(MENU_MODE_PLAY,0);
		// Times are read per slot, from keys such as "boardTime2" for slot 2. PlayerPrefs.GetFloat
		// returns 0 when a key is missing.
		GUI.Label	(new Rect(10*resMod.x,90*resMod.y, 600*resMod.x, 50*resMod.y), "Mountain Board Time: "+PlayerPrefs.GetFloat("boardTime"+OverController.currentSaveSlot), " ");	
		GUI.Label	(new Rect(10*resMod.x,120*resMod.y, 600*resMod.x, 50*resMod.y), "Kayaking Time: "+PlayerPrefs.GetFloat("kayakTime"+OverController.currentSaveSlot), " ");	
		GUI.Label	(new Rect(10*resMod.x,150*resMod.y, 600*resMod.x, 50*resMod.y), "Gliding Time: "+PlayerPrefs.GetFloat("gliderTime"+OverController.currentSaveSlot), " ");	
		if(GUI.Button(new Rect(Screen.width-(370*resMod.x),100*resMod.y, 320*resMod.x, 80*resMod.y), "Mountain Boarding", styleName+"PurpleButton")) {
			overController.NewMiniGameClicked("level_skate1");

		}
		if(GUI.Button(new Rect(Screen.width-(370*resMod.x),200*resMod.y, 320*resMod.x, 80*resMod.y), "Hang Gliding", styleName+"GreenButton")) {
			overController.NewMiniGameClicked("level_glider1");
		}
		if(GUI.Button(new Rect(Screen.width-(370*resMod.x),300*resMod.y, 320*resMod.x, 80*resMod.y), "Kayak River", styleName+"OrangeButton")) {
			overController.NewMiniGameClicked("Level_kayak1");	
		}
	}
	
	/// <summary>
	/// Shows only a background and a back button to the main menu.
	/// </summary>
	void SettingsMenu() {
		GUI.skin = logSkin;
		GUI.Box (new Rect (0,0,Screen.width,Screen.height), " ", "scoutsMenu");	
		BackButton(MENU_MODE_MAIN_MENU,0);
	}
	/// <summary>
	/// Course list for gliding. Both the course button and the time button under it start the same
	/// scene.
	/// </summary>
	void HGMenu() {
		GUI.skin = logSkin;
		GUI.Box (new Rect (0,0,Screen.width,Screen.height), " ", "hgMenu");	
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 100*resMod.y, 220*resMod.x, 75*resMod.y), "COURSE 1 >", styleName+"MenuBoxSmallGreen")) {
			overController.NewMiniGameClicked("level_glider1");
		}
		// ToString("n2") rounds to two decimals and adds group separators. For example, 83.456
		// shows as 83.46 and 1234.5 as 1,234.50, with separators that follow the current culture.
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 175*resMod.y, 220*resMod.x, 50*resMod.y), "Last Time: "+PlayerPrefs.GetFloat("gliderTime"+OverController.currentSaveSlot).ToString("n2"), styleName+"Times")) {
			overController.NewMiniGameClicked("level_glider1");
		}
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 260*resMod.y, 220*resMod.x, 75*resMod.y), "COMING SOON >", styleName+"MenuBoxSmallGrey")) {
		}
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 335*resMod.y, 220*resMod.x, 50*resMod.y), "Last Time: "+"0.00", styleName+"Times")) {
			
		}
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 420*resMod.y, 220*resMod.x, 75*resMod.y), "COMING SOON >", styleName+"MenuBoxSmallGrey")) {
		}
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 495*resMod.y, 220*resMod.x, 50*resMod.y), "Last Time: "+"0.00", styleName+"Times")) {
			
		}
		
		// Back returns to the play screen. The stored times were already read above with the
		// current slot.
		BackButton(MENU_MODE_PLAY,0);
	}
	/// <summary>
	/// Same layout as HGMenu, for kayaking. It reads the "kayakTime" key and starts "Level_kayak1".
	/// </summary>
	void KYMenu() {
		GUI.skin = logSkin;
		GUI.Box (new Rect (0,0,Screen.width,Screen.height), " ", "kyMenu");	
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 100*resMod.y, 220*resMod.x, 75*resMod.y), "COURSE 1 >", styleName+"MenuBoxSmallGreen")) {
			overController.NewMiniGameClicked("Level_kayak1");
		}
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 175*resMod.y, 220*resMod.x, 50*resMod.y), "Last Time: "+PlayerPrefs.GetFloat("kayakTime"+OverController.currentSaveSlot).ToString("n2"), styleName+"Times")) {
			overController.NewMiniGameClicked("Level_kayak1");
		}
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 260*resMod.y, 220*resMod.x, 75*resMod.y), "COMING SOON >", styleName+"MenuBoxSmallGrey")) {
		}
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 335*resMod.y, 220*resMod.x, 50*resMod.y), "Last Time: "+"0.00", styleName+"Times")) {
		}
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 420*resMod.y, 220*resMod.x, 75*resMod.y), "COMING SOON >", styleName+"MenuBoxSmallGrey")) {
		}
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 495*resMod.y, 220*resMod.x, 50*resMod.y), "Last Time: "+"0.00", styleName+"Times")) {
		}
		BackButton(MENU_MODE_PLAY,0);
	}
	/// <summary>
	/// Same layout as HGMenu, for mountain boarding. It reads the "boardTime" key and starts
	/// "level_skate1".
	/// </summary>
	void MBMenu() {
		GUI.skin = logSkin;
		GUI.Box (new Rect (0,0,Screen.width,Screen.height), " ", "mbMenu");	
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 100*resMod.y, 220*resMod.x, 75*resMod.y), "TRACK 1 >", styleName+"MenuBoxSmallGreen")) {
			overController.NewMiniGameClicked("level_skate1");
		}
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 175*resMod.y, 220*resMod.x, 50*resMod.y), "Last Time: "+PlayerPrefs.GetFloat("boardTime"+OverController.currentSaveSlot).ToString("n2"), styleName+"Times")) {
			overController.NewMiniGameClicked("level_skate1");
		}
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 260*resMod.y, 220*resMod.x, 75*resMod.y), "COMING SOON >", styleName+"MenuBoxSmallGrey")) {
		}
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 335*resMod.y, 220*resMod.x, 50*resMod.y), "Last Time: "+"0.00", styleName+"Times")) {
		}
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 420*resMod.y, 220*resMod.x, 75*resMod.y), "COMING SOON >", styleName+"MenuBoxSmallGrey")) {
		}
		if( GUI.Button (new Rect(Screen.width-(335*resMod.x), 495*resMod.y, 220*resMod.x, 50*resMod.y), "Last Time: "+"0.00", styleName+"Times")) {
		}
		BackButton(MENU_MODE_PLAY,0);
	}

	/// <summary>
	/// Shows four heading buttons that each open a web page in the system browser through
	/// Application.OpenURL, above a block of fixed text.
	/// </summary>
	void ScoutsMenu(){
		GUI.skin = logSkin;
		GUI.Box (new Rect (0,0,Screen.width,Screen.height), " ", "scoutsMenu");	
		
		if( GUI.Button (new Rect(50*resMod.x, 50*resMod.y, 700*resMod.x, 35*resMod.y), "JOIN THE ADVENTURE.", styleName+"HeadingWhite")) {
		Application.OpenURL("https://members.pinecrest-youth.example/join");
			}
		if( GUI.Button (new Rect(50*resMod.x,88*resMod.y, 700*resMod.x, 35*resMod.y), "VOLUNTEER", styleName+"HeadingWhite")) {
		Application.OpenURL("http://pinecrest-youth.example/volunteer");	
			}
		if( GUI.Button (new Rect(50*resMod.x,126*resMod.y, 700*resMod.x, 35*resMod.y), "DONATE", styleName+"HeadingWhite")) {
		Application.OpenURL("https://members.pinecrest-youth.example/donate/");	
			}
		if( GUI.Button (new Rect(50*resMod.x,164*resMod.y, 700*resMod.x, 35*resMod.y), "THINK YOU KNOW SCOUTING?", styleName+"HeadingWhite")) {
		Application.OpenURL("http://pinecrest-youth.example/noticeboard/think-again");	
			}
		GUI.Label(new Rect(50*resMod.x,250*resMod.y, 550*resMod.x, 250*resMod.y), "Scouting offers fun, challenge and \u0003adventure to half a million Scouts in the \u0003UK and over 31 million worldwide. With \u0003over 200 activities,we have a positive \u0003impact on the lives of young people, \u0003our volunteers and local communities. \u0003Be part of it!" ,styleName+"LabelWhite");
			
		BackButton(MENU_MODE_MAIN_MENU,0);
	}
	/// <summary>
	/// Credits are a full-screen GUILayout scroll view. It uses the shared scrollPosition, so the
	/// touch drag in OnGUI scrolls it.
	/// </summary>
	void CreditsMenu(){
		GUI.skin = logSkin;
		GUI.Box (new Rect (0,0,Screen.width,Screen.height), " ", "scoutsMenu");	
		// The view is as large as the screen. Its contents grow down from the top-left, and each
		// label is set to full width so long lines wrap.
		scrollPosition =GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(Screen.width), GUILayout.Height(Screen.height));
		GUILayout.Label("CREDITS", styleName+"CreditsTitle", GUILayout.Width(Screen.width));
		GUILayout.Label("Pinecrest Youth Trust\nThe Nortador Facility\nBrightmoor Interactive\n\nIN ASSOCIATION WITH\nOakline Pictures\nRedfern Motion Studio \nTalvern Productions\nCobalt Talent House", styleName+"CreditsText", GUILayout.Width(Screen.width));
		GUILayout.Label("\nPRESENT\n", styleName+"CreditsText", GUILayout.Width(Screen.width));
		GUILayout.Label("SECRET ISLAND ADVENTURE", styleName+"CreditsTitle", GUILayout.Width(Screen.width));
		GUILayout.Label("\nSPECIAL THANKS TO\n", styleName+"CreditsText", GUILayout.Width(Screen.width));
		GUILayout.Label("\nMilo Barrow\nOwen Tarrant\nNed Colby\nIvo Pennick\nTom Ashdale\nGreta Wynn\nLeo Marsh\nInes Varga\nMaya Quill\nFelix Dorran\nEmre Talby \nHugo Fenwick\nJude Harlow of Brightvale\nKit Renshaw of Loop47\nAda Creswell of Marlow & Pike LLP\nNia Holloway of Marlow & Pike LLP", styleName+"CreditsText", GUILayout.Width(Screen.width));
		GUILayout.Label("\nMusic by Rowan Pell at rowanpell.example", styleName+"CreditsText", GUILayout.Width(Screen.width));
		GUILayout.Label("\nSPECIAL MENTIONS TO\n", styleName+"CreditsText", GUILayout.Width(Screen.width));
		GUILayout.Label("\nNorthfield Venturers\nCobblestone Venturers\nPaula Brennan Ortiz\n@hikerkt\n@campfire_amy\n@tenttom\nNeil Farrow\nBen Hale\nTaz Pruitt\nOscar Lindley\nMillbrookweb\nRyan Ketteridge\n@pj_trails\n@Lantern_7\nLakeshore Camp\nGlen Ostler\n@RivKai\nPebblecove Mariners\nHollowmere Youth Network\nEllis Pritchard\n@trailhop\nRob 'Whiskers' Tolley\nJo Ramsden\nHelena Moretti\nGavin Hurst\n1st Elmbridge Troop, Hollowmere\nNiamh Carrick\n@3rdbrookvale\nCasey Lomax\nJudy Fennel\n@KPaxton1996\nIngrid Baumer\n@grupolosrobles\nRupert Haig\n@Molly_Renwick\nLiam Corder\n@NE_Duncan\nJamie Thornbury\n@ri_vek\n@pablomarin\n@FalconVenturers\nLorna 'L' Birtles\nFreya Dunmore\n@Ravenhollis\n@wobblyyllama\nRobbie Fyfe, Aberdeen\nSigrid Holm\nArthur Pennington\nDunmere Troop\nMartin Gale - 2nd Oakridge Troop\nSeabrook Venturers\nPhilip Yardley", styleName+"CreditsText", GUILayout.Width(Screen.width));
		GUILayout.Label("\nThe Pinecrest logo is a Registered Trade Marks owned by Pinecrest Youth Trust, Charity Number 000000 (England and Wales) and SC000000 (Scotland). Incorporated by Royal Charter. Pinecrest Youth Trust has rules that must be followed before attempting any adventurous activity. See www.pinecrest-youth.example for more.\n", styleName+"CreditsText", GUILayout.Width(Screen.width));
		GUILayout.Label("\ncopyright 2012 The Nortador Facility Limited\n", styleName+"CreditsText", GUILayout.Width(Screen.width));
		GUILayout.EndScrollView();
		// Drawn after EndScrollView, so the back button stays fixed while the credits scroll.
		BackButton(MENU_MODE_MAIN_MENU,0);
	}
	
	/// <summary>
	/// Draws the shared back control at reference position (0, 500). A click sets menuMode to the
	/// mode passed in as origin, and a DestroyDummy of 1 also removes the preview character.
	/// </summary>
	void BackButton(int origin, int DestroyDummy){
		//Back Button
		if(GUI.Button(new Rect(0,500*resMod.y, 90*resMod.x, 90*resMod.y), " ","backButton")) {
				menuMode = origin;
			if(DestroyDummy==1){
				overController.DestroyDummy();
			}
		}
	}
	
	/// <summary>
	/// Sets resMod, styleName and screenDef from the current screen. Widths below 500 get "sd",
	/// below 855 get "md", up to 1600 get "hd" and wider screens get "vhd". For example, a width of
	/// 1024 gives "hd" with resMod.x at about 1.07.
	/// </summary>
	void setScreenResOffsets(){
		// All four branches compute resMod the same way. Only the style prefix and screenDef
		// change with width.
		if(Screen.width<500){
			screenDef=0;
			styleName = "sd";
			resMod.x = (float)Screen.width/960.0f;
			resMod.y = (float)Screen.height/640.0f;
		}else if(Screen.width<855){
			screenDef=0;	
			styleName = "md";
			resMod.x = (float)Screen.width/960.0f;
			resMod.y = (float)Screen.height/640.0f;
		}else if(Screen.width<1601){
			screenDef=1;
			styleName = "hd";
			resMod.x = (float)Screen.width/960.0f;
			resMod.y = (float)Screen.height/640.0f;
		}else{
			screenDef=1;
			styleName = "vhd";
			resMod.x = (float)Screen.width/960.0f;
			resMod.y = (float)Screen.height/640.0f;
		}
	}
}
