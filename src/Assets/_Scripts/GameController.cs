/*
 * Keeps one controller alive across scene loads and, on each load, picks the game mode from the
 * level index and places the glider, kayak, board, fisherman or on-foot player at the spawn object
 * named by newSpawn. Start marks the object to survive loads, subscribes SetSpawn to
 * "levelchanged" messages, and runs the load handler once by hand. SetSpawn only records a name,
 * so a spawn change takes effect at the next load. gameMode is static, so the chosen mode is
 * shared through the class rather than through this instance.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	public Camera mainCamera;	
	public GameObject currentSpawn;
	public GameObject playerPrefab;
	public GameObject playerPrefabFemale;
	public GameObject hanggliderPrefab;
	public GameObject glider, kayak, player, board, fisherman;

	/// <summary>
	/// Fallback position used when no spawn object was found; its y is raised by one each time a
	/// player is created from it.
	/// </summary>
	public Vector3 savedStartpos;
	public string newSpawn = "Start";
	public string returnLevel = string.Empty;
	
	public static int GAME_MODE_NORMAL = 1;
	public static int GAME_MODE_GLIDER = 2;
	public static int GAME_MODE_KAYAK = 3;
	public static int GAME_MODE_BOARDING = 4;
	public static int GAME_MODE_FISHING = 5;
 	/// <summary>
 	/// Each branch of OnLevelWasLoaded overwrites this, except levels 1, 13 and 3, which leave the
 	/// previous mode in place.
 	/// </summary>
 	public static int gameMode = GAME_MODE_NORMAL;
	
	void Awake() {
		Debug.Log("Game controller Awake Spawnname = "+newSpawn);
	}


	void OnLevelWasLoaded( int level) {
		Debug.Log("On Level loaded"+level);

		// A copy of the camera is created at (0,-1000,0) on every load; the later position writes
		// in the vehicle branches go to the mainCamera field, not to this copy.
		Instantiate(mainCamera,new Vector3(0,-1000,0),Quaternion.identity);

		myGUI.compassActive = false;
		PuzzleManager.puzzleActive = false;
		
		// On levels 1 and 13 the persistent controller destroys its own object instead of placing
		// anything.
		if (level == 1 || level == 13) {
			Debug.Log("Killing GameController");
			Destroy(this.gameObject);
		}
		//Isolation Chair, don't force player to spawn
		else if (level == 3) {
			if (player) {
				player.GetComponent<Player>().HidePlayer();
			}
		}
		//Glider levels
		else if (level == 4 || level == 5 || level == 31 || level == 32) {
			Debug.Log("Glider Mode Activated");
			gameMode = GAME_MODE_GLIDER;
			if (player) {
				player.GetComponent<Player>().HidePlayer();
			}
			glider = GameObject.Find("Glider");
			if (glider != null) {
				// Placement only happens when a "Glider" object exists in the loaded scene; it
				// takes the spawn's position and rotation, and the camera follows.
				currentSpawn = GameObject.Find(newSpawn);
				Debug.Log("Spawn found");
				glider.transform.position = currentSpawn.transform.position;
				glider.transform.rotation = currentSpawn.transform.rotation;
				mainCamera.transform.position = glider.transform.position;
			}
			
			iPhoneSettings.screenCanDarken = false;
		}
		//Kayak Levels
		else if (level == 6|| level == 28 || level == 29) {
			// Kayak levels always use the "Start" spawn, replacing any name set by SetSpawn.
			newSpawn = "Start";
			gameMode = GAME_MODE_KAYAK;
			if (player) {
				player.GetComponent<Player>().HidePlayer();
			}
			kayak = GameObject.Find("Kayak");
			if (kayak != null){
				Debug.Log("Searching for Spawn: "+newSpawn);
				currentSpawn = GameObject.Find(newSpawn);
				kayak.transform.position = currentSpawn.transform.position;
				kayak.transform.rotation = currentSpawn.transform.rotation;
				mainCamera.transform.position = kayak.transform.position;
			}
		}
		//Snowboarding levels
		else if (level == 7 || level == 30 || level == 33) {
			gameMode = GAME_MODE_BOARDING;
			if (player) {
				player.GetComponent<Player>().HidePlayer();
			}
			board = GameObject.Find("Board");
			if (board != null) {
				currentSpawn = GameObject.Find(newSpawn);
				Debug.Log("Spawn found");
				board.transform.position = currentSpawn.transform.position;
				board.transform.rotation = currentSpawn.transform.rotation;
				mainCamera.transform.position = board.transform.position;
			}
		}
		//Fishing levels
		else if (level == 8) {
			gameMode = GAME_MODE_FISHING;
			if (player) {
				player.GetComponent<Player>().HidePlayer();
			}
			fisherman = GameObject.Find("Fisherman");
			if (fisherman != null) {
				currentSpawn = GameObject.Find(newSpawn);
				Debug.Log("Spawn found");
				fisherman.transform.position = currentSpawn.transform.position;
				fisherman.transform.rotation = currentSpawn.transform.rotation;
				mainCamera.transform.position = fisherman.transform.position;
			}
		}
		//All on foot levels
		else {
			gameMode = GAME_MODE_NORMAL;
			iPhoneSettings.screenCanDarken = true;
			
			// With an empty name, currentSpawn keeps the object found on an earlier load.
			if (newSpawn != string.Empty) {
				currentSpawn = GameObject.Find(newSpawn);
				Debug.Log("Spawn found");
			}
			// A player is created only when nothing tagged Player exists; playerIsMale equal to 1
			// selects the male prefab, any other value the female one.
			if (!GameObject.FindWithTag("Player")){
				if (currentSpawn) {
					if (OverController.playerIsMale == 1) {
						player = Instantiate(playerPrefab,currentSpawn.transform.position,currentSpawn.transform.rotation) as GameObject;
					}
					else {
						player = Instantiate(playerPrefabFemale,currentSpawn.transform.position,currentSpawn.transform.rotation) as GameObject;
					}
					Debug.Log("player instantiated");
				} 
				else {
					// For example, a savedStartpos of (0,0,0) gives a player at (0,1,0), and a
					// second fallback spawn would use (0,2,0).
					savedStartpos.y++;
					if (OverController.playerIsMale == 1) {
						player = Instantiate(playerPrefab,savedStartpos,Quaternion.identity) as GameObject;
					}
					else {
						player = Instantiate(playerPrefabFemale,savedStartpos,Quaternion.identity) as GameObject;
					}
					Debug.Log("player instantiated");
				}
				// Material slots 1 to 3 of the mesh child get the body, hair and scarf colours, so
				// the mesh needs at least four materials.
				player.transform.Find(OverController.playerMeshName).renderer.materials[1].color = OverController.playerColour;
				player.transform.Find(OverController.playerMeshName).renderer.materials[2].color = OverController.hairColour;
				player.transform.Find(OverController.playerMeshName).renderer.materials[3].color = OverController.scarfColour;
			} 
			else {
				if (currentSpawn) {
					GameObject.FindWithTag("Player").transform.position = currentSpawn.transform.position;
					GameObject.FindWithTag("Player").transform.rotation = currentSpawn.transform.rotation;
				}
				else {
					GameObject.FindWithTag("Player").transform.position = savedStartpos;					
				}
			}
			
			// Re-enables the Player component and the mesh renderer, except on loaded level 14,
			// where the mesh stays hidden.
			if (player) {
				player.GetComponent<Player>().enabled = true;
				player.transform.Find(OverController.playerMeshName).renderer.enabled = true;
				if(Application.loadedLevel == 14){
					player.transform.Find(OverController.playerMeshName).renderer.enabled = false;
				}
			}
		}
		
	}
	
	
	void Start () {
		DontDestroyOnLoad (this.gameObject);

		Messenger<string>.AddListener ("levelchanged", SetSpawn);
		
		// -1 matches none of the listed levels, so the first scene goes through the on-foot
		// branch.
		OnLevelWasLoaded(-1);
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	void SetSpawn (string spawnName) {
		
		newSpawn = spawnName;
		Debug.Log("New Spawn =  "+newSpawn);
	}
}
