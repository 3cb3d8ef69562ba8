/*
 * Moves the player toward tapped ground and passes taps on items, useables, quests, puzzles and
 * cutscenes to their handlers, tried in a fixed order by Tap. The position is copied into the
 * static playerPosition every frame. The object persists across level loads and destroys itself on
 * levels 1 and 13.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public static bool pausePlayerMovement = false;
	public static Vector3 playerPosition;
	
	public float walkSpeed = 4;
	private Vector3 destination;
	private bool walking;
	private bool pressed;
	private bool buttonPressed;
	private bool pausedLastFrame;
	
	void Start () {
		DontDestroyOnLoad(gameObject);
		Messenger<bool>.AddListener("button pressed", ButtonPressed);
	}
	
	void ButtonPressed(bool pressed)
	{
		// The flag is kept only while the left button is held, so a broadcast outside a press
		// cannot cancel a later tap.
		buttonPressed = pressed && Input.GetMouseButton(0);
	}
	
	void Update () {
		//a tap reaches the world when it is let go and no gui control or button took its press; a press while paused (the puzzle's close button) is none
		if (Input.GetMouseButtonDown(0))
		{
			// pausedLastFrame also rejects a press made in the first frame after unpausing.
			pressed = !pausePlayerMovement && !pausedLastFrame;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			if (pressed && !buttonPressed && GUIUtility.hotControl == 0)
			{
				Tap(Input.mousePosition);
			}
			pressed = buttonPressed = false;
		}
		
		if (walking && !pausePlayerMovement)
		{
			transform.LookAt(destination);
			transform.position = Vector3.MoveTowards(transform.position, destination, walkSpeed * Time.deltaTime);
			// Vector3 != compares with a small tolerance, so walking ends once MoveTowards returns
			// the destination.
			walking = transform.position != destination;
		}
		playerPosition = transform.position;
		pausedLastFrame = pausePlayerMovement;
	}
	
	void OnLevelWasLoaded(int level)
	{
		walking = false;
		if (level == 1 || level == 13)
		{
			Destroy(gameObject);
		}
	}
	
	void Tap(Vector3 screenPos)
	{
		RaycastHit hit;
		if (!Physics.Raycast(Camera.main.ScreenPointToRay(screenPos), out hit) || hit.collider.tag == "Button")
		{
			return;
		}
		GameObject tapped = hit.collider.gameObject;
		GameObject gameController = GameObject.Find("GameController(Clone)");
		
		// During a cutscene nothing below is reached, whatever other components the object
		// carries.
		if (Cutscene.isPlaying)
		{
			if (tapped.GetComponent<Cutscene>())
			{
				tapped.GetComponent<Cutscene>().CutsceneClicked();
			}
			return;
		}
		if (pausePlayerMovement)
		{
			return;
		}
		
		Item item = tapped.GetComponent<Item>();
		Useable useable = tapped.GetComponent<Useable>();
		Quest quest = tapped.GetComponent<Quest>();
		Puzzle puzzle = tapped.GetComponent<Puzzle>();
		
		// A disabled or already picked-up item fails this test and falls through to the later
		// checks; if none of them match, the player walks to it.
		if (item && item.enabled && !item.pickedUp)
		{
			item.Pickup();
		}
		else if (useable)
		{
			// Outside clickRange the tap does nothing at all, not even a walk.
			if (!useable.noTouching && Vector3.Distance(transform.position, useable.transform.position) <= useable.clickRange)
			{
				gameController.GetComponent<UseableManager>().UseableClicked(useable);
			}
		}
		else if (quest)
		{
			quest.QuestClicked();
		}
		else if (puzzle)
		{
			if (!puzzle.solved)
			{
				gameController.GetComponent<PuzzleManager>().PuzzleClicked(puzzle);
			}
		}
		else
		{
			// The height stays the player's own. A hit at (3, 0, 5) with the player at y 1 gives a
			// destination of (3, 1, 5).
			destination = new Vector3(hit.point.x, transform.position.y, hit.point.z);
			walking = true;
			WaypointScript waypoint = (WaypointScript)FindObjectOfType(typeof(WaypointScript));
			if (waypoint)
			{
				waypoint.transform.position = hit.point;
				waypoint.Placed();
			}
		}
	}
	
	public void HidePlayer()
	{
		walking = false;
		transform.Find(OverController.playerMeshName).renderer.enabled = false;
		enabled = false;
	}
}
