/*
 * Runs a puzzle mini-game in which each piece cycles through numbered animation states, and
 * remembers which puzzles are solved. PuzzleClicked opens a puzzle by spawning a centered row of
 * pieces, a close button and a background in front of a dedicated camera, and it also pauses
 * player movement. Update then raycasts clicks or touches through that camera. PuzzlePieceClicked
 * advances the piece that was hit, and PuzzleCompleteTest compares every piece with the puzzle's
 * correct codes. Solving the puzzle or pressing close calls CleanUpPuzzle. The solved flags come
 * from SetPuzzles, are reapplied to puzzle objects by CheckIDS, and round-trip through a
 * comma-separated string.
 */
using UnityEngine;

public class PuzzleManager : MonoBehaviour {

	/// <summary>
	/// Static so other scripts can see whether a puzzle is open; Update ignores all input while it
	/// is false.
	/// </summary>
	public static bool puzzleActive = false;
	
	public int totalNoofPuzzles;
	/// <summary>
	/// One entry per puzzle ID, where 1 means solved. SetPuzzles supplies it, and this must happen
	/// before CheckIDS indexes it.
	/// </summary>
	private int[] completedPuzzles;
	
	public Camera puzzleCamera;
	
	private GameObject[] pieceArray;
	/// <summary>
	/// Current state of each piece, kept parallel to pieceArray. Every piece starts at 0, and the
	/// value doubles as the name of the animation clip to play.
	/// </summary>
	private int[] positionArray;
	private int currentPuzzleNoofParts;
	private int currentPuzzleNoofStates;
	
	private Puzzle currentPuzzle;
	
	private Vector3 touchPos = Vector3.zero;
	private bool clickOrtouch;
	/// <summary>
	/// Seconds since the last accepted click or touch, used to debounce input.
	/// </summary>
	private float clickTimer;
	
	public GameObject closeButtonPrefab;
	private GameObject closeButtonInstance;
	
	private GameObject puzzleBGInstance;
	
	// Use this for initialization
	void Start () {
		totalNoofPuzzles = GameObject.Find("OverController").GetComponent<OverController>().totalNoofPuzzles;
		CheckIDS();
		
		puzzleCamera.enabled = false;
	}
	
	/// <summary>
	/// Reapplies solved flags after each level load so puzzle objects in the new scene learn which
	/// of them are already solved.
	/// </summary>
	void OnLevelWasLoaded(int level)
    {
		CheckIDS();
	}
	
	// Update is called once per frame
	void Update () {
	
		if (puzzleActive)
		{
			int noofTouches = Input.touchCount;
			
			clickTimer = clickTimer + Time.deltaTime;
			// New input is read only after more than 0.15 seconds have passed since the last
			// accepted one. When several fingers touch, the last touch in the list wins.
			if (clickTimer > 0.15f)
			{
				if (noofTouches > 0)
					{
						for (int i = 0; i < noofTouches; i++)
						{
							Touch touch = Input.GetTouch(i);
						
							touchPos = touch.position;				
							clickOrtouch = true;
							clickTimer = 0;
						}
					}
					else
					{
						if (Input.GetMouseButtonDown(0))
						{
							
						
							touchPos = Input.mousePosition;
						
							clickOrtouch = true;
							clickTimer = 0;
						}
					}
			}
			
					// clickOrtouch is true only on the frame input was accepted, because it is
					// cleared at the end of every Update.
					if (clickOrtouch)
					{		
						Ray ray = puzzleCamera.ScreenPointToRay(touchPos);
						Debug.DrawRay (ray.origin, ray.direction * 1000, Color.red);
						RaycastHit hit;
					
						if (Physics.Raycast(ray, out hit ,  Mathf.Infinity))
						{
							Debug.Log("Clicked : " + hit.collider.tag);
						
							if (hit.collider.tag == "PuzzlePiece")
							{	
								PuzzlePieceClicked(hit.collider.gameObject);
								// CleanUpPuzzle leaves currentPuzzle set, so its ID can still be
								// recorded after the pieces are destroyed.
								if (PuzzleCompleteTest())
								{
									//clean up
									CleanUpPuzzle();
									
									//set completed arrays
									completedPuzzles[currentPuzzle.puzzleID] = 1;
									currentPuzzle.PuzzleCompleted(false);
									Debug.Log ("Puzzle played " + currentPuzzle.puzzleID + " = " + completedPuzzles[currentPuzzle.puzzleID]);
								}
							}
							else if (hit.collider.gameObject == closeButtonInstance)
							{
								CleanUpPuzzle();
								
							}
						}
					}
		}
		
		
		clickOrtouch = false;
	}
	
	/// <summary>
	/// Only objects tagged "Puzzle" with an ID above -1 are checked, and solved ones get
	/// PuzzleCompleted(true). A puzzle solved live in Update gets PuzzleCompleted(false) instead.
	/// </summary>
	private void CheckIDS()
	{
		GameObject[] puzzles = GameObject.FindGameObjectsWithTag("Puzzle");
		
		foreach (GameObject puzzle in puzzles)
			{
				
				Puzzle puzz =puzzle.GetComponent<Puzzle>();
				if (puzz.puzzleID > -1)
				{
					Debug.Log ("Puzzle Found ID = " + puzz.puzzleID + " puzzle array = " + completedPuzzles[puzz.puzzleID]);
					
					if (completedPuzzles[puzz.puzzleID] == 1)
					{
						puzz.PuzzleCompleted(true);
					}
				}
			}
	}
	
	public void SetPuzzles(int[] completedArray)
	{
		// Keeps the caller's array itself, so later writes here are seen by whoever passed it in.
		completedPuzzles = completedArray;
	}
	
	/// <summary>
	/// Joins the flags with commas and drops the trailing comma, so {1,0,1} gives "1,0,1". It
	/// expects at least one puzzle, since Remove is given Length - 1.
	/// </summary>
	public string ReturnCompletedPuzzleString()
	{
		string completedString = string.Empty;
		
		Debug.Log (completedPuzzles.Length);
		
		for (int index = 0; index < totalNoofPuzzles; index++)
		{
			completedString = completedString + completedPuzzles[index] + ",";
		}
		
		completedString = completedString.Remove(completedString.Length -1,1);
		return completedString;
	}
	
	/// <summary>
	/// Overwrites the existing completedPuzzles array in place, so SetPuzzles must have supplied it
	/// first. An entry that fails to parse becomes 0, because TryParse outputs 0 on failure.
	/// </summary>
	public void LoadPuzzleStrings(string puzzleString)
	{
		string[] passedArray = puzzleString.Split( new[]{','} );
		for (int index = 0; index < totalNoofPuzzles; index++)
			{
				int convertvalue;
				int.TryParse(passedArray[index],out convertvalue);
				
				completedPuzzles[index] = convertvalue;
			}
	
		
	}
	
	public void PuzzleClicked(Puzzle puzzle)
	{
		puzzleCamera.enabled = true;
		currentPuzzle = puzzle;
		puzzleActive = true;
		Player.pausePlayerMovement = true;
		Debug.Log ("Puzzle clicked = " + puzzle.name);
		
		// Centers the row on the camera: the first piece sits half a row minus half a part to one
		// side, and each later piece steps by partWidth. With partWidth 1 and 3 parts, the pieces
		// land at camera z -1, 0 and +1.
		Vector3 posCameraPos = puzzleCamera.transform.position;
		posCameraPos.y = posCameraPos.y - puzzle.positionYOffset; 
		posCameraPos.z = posCameraPos.z - ((puzzle.partWidth * puzzle.noofParts) * 0.5f) + (puzzle.partWidth * 0.5f); 
		
		pieceArray = new GameObject[puzzle.noofParts];
		positionArray = new int[puzzle.noofParts];
		
		for (int index = 0; index < puzzle.noofParts; index++)
		{
			GameObject tempPart = null;
			// With repeatPart true, each piece uses the prefab at its own index; otherwise every
			// piece is a copy of prefab 0.
			if (puzzle.repeatPart)
			{
				tempPart = Instantiate(puzzle.puzzlePartPrefabs[index],posCameraPos,Quaternion.identity) as GameObject;
			}
			else
			{
				tempPart = Instantiate(puzzle.puzzlePartPrefabs[0],posCameraPos,Quaternion.identity) as GameObject;
				Debug.Log ("Puzzle piece position = " + tempPart.transform.position);
			}
				
			pieceArray[index] = tempPart;
			positionArray[index] = 0;
			
			// Pieces start on clip "0" to match their initial state of 0.
			tempPart.animation.CrossFade("0");
			Debug.Log ("Puzzle position = " + tempPart.transform.position);
			
			posCameraPos.z = posCameraPos.z + puzzle.partWidth;
		}
		
		posCameraPos = puzzleCamera.transform.position;
		posCameraPos.y = posCameraPos.y - 2;
		posCameraPos.x = posCameraPos.x - 0.825f;
		posCameraPos.z = posCameraPos.z + 1.2f; 
		
		closeButtonInstance = Instantiate(closeButtonPrefab,posCameraPos,Quaternion.identity) as GameObject;
		
		posCameraPos = puzzleCamera.transform.position;
		posCameraPos.y = posCameraPos.y - puzzle.positionYOffset;
		posCameraPos.y = posCameraPos.y - puzzle.backgroundOffset; 
		
		puzzleBGInstance = Instantiate(puzzle.puzzleBGPrefab,posCameraPos,Quaternion.identity) as GameObject;
		
		
		
		// Cached so PuzzlePieceClicked and CleanUpPuzzle need not read the puzzle again.
		currentPuzzleNoofParts = puzzle.noofParts;
		currentPuzzleNoofStates = puzzle.noofStates;
	}
	
	/// <summary>
	/// Finds the hit piece by reference, adds one to its state and wraps it to 0 when needed. A
	/// click on an object not in pieceArray leaves positionIndex at -1, and the method returns
	/// early.
	/// </summary>
	public void PuzzlePieceClicked(GameObject clickedPiece)
	{
		
		int positionIndex = -1;
		
		for (int index = 0; index < currentPuzzleNoofParts; index++)
		{
			if (clickedPiece == pieceArray[index])
			{
				positionIndex = index;
			}
		}
		
		Debug.Log ("Position array  " + positionIndex);
		
		if ((positionIndex < 0) || (positionIndex > pieceArray.Length))
		{
			//cancel   No puzzle object
			return;
		}
		
		positionArray[positionIndex]++;
		
		// A noofStates of -1 means each piece has its own state count in statesArray; otherwise
		// all pieces share noofStates. With 4 states, a piece in state 3 goes to 4 and wraps to 0.
		if (currentPuzzleNoofStates == -1)
		{
			if (positionArray[positionIndex] >= currentPuzzle.statesArray[positionIndex])
			{
				positionArray[positionIndex]=0;
			}
		}
		else if (positionArray[positionIndex] >= currentPuzzleNoofStates)
		{
			positionArray[positionIndex]=0;
		}
		
		Debug.Log ("Position array  " + positionArray[positionIndex] + " Animation =" + positionArray[positionIndex].ToString());
		// Plays the clip named after the new state at five times normal speed.
		pieceArray[positionIndex].animation[positionArray[positionIndex].ToString()].speed = 5f;
		pieceArray[positionIndex].animation.Play(positionArray[positionIndex].ToString());
	}
	
	/// <summary>
	/// Returns true only when every piece's state equals the matching entry of correctCodes.
	/// </summary>
	private bool PuzzleCompleteTest()
	{
		for (int index = 0; index < positionArray.Length; index++)
		{
			if (positionArray[index] != currentPuzzle.correctCodes[index])
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Turns off the puzzle camera, clears puzzleActive, lets the player move again and destroys
	/// every object PuzzleClicked spawned.
	/// </summary>
	private void CleanUpPuzzle()
	{
		
		puzzleCamera.enabled = false;
		puzzleActive = false;
		Player.pausePlayerMovement = false;
		
		for (int index = 0; index < currentPuzzleNoofParts; index++)
		{
			Destroy(pieceArray[index]);
		}
		
		pieceArray = null;
		Destroy(closeButtonInstance);
		Destroy(puzzleBGInstance);
		
		
	}
}
