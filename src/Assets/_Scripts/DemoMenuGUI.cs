/*
 * Draws a full-screen demo menu whose two buttons have fixed pixel positions and empty labels, so
 * their look comes from demoSkin. One button starts the main game with the player named Scout, and
 * the other starts the level_skate1 mini game. The menu also shows the saved lastTime value, which
 * reads 0 when it was never stored.
 */
using UnityEngine;

public class DemoMenuGUI : MonoBehaviour 
{ 
	private const int DEMO_WINDOW_ID = 3;
	public GUISkin demoSkin;
	
	private Rect demoWindowRect = new Rect(0,0,Screen.width,Screen.height);	
	
	private OverController overController;
	
	// Use this for initialization
	void Start () 
	{
		overController = GameObject.Find("OverController").GetComponent<OverController>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnGUI()
	{
          	GUI.skin = demoSkin;
			
			demoWindowRect = GUI.Window(DEMO_WINDOW_ID, demoWindowRect, DemoWindow, string.Empty);
	}
	
	public void DemoWindow(int id)
	{
		if(GUI.Button(new Rect(100, 430, 500, 300), string.Empty))
		{
			OverController.playerName = "Scout";
			overController.NewGameClicked(1);
		}
		
		if(GUI.Button(new Rect(680, 460, 260, 170), string.Empty))
		{
			overController.NewMiniGameClicked("level_skate1");
		}
		
		string sectime = "Last Time: " + PlayerPrefs.GetFloat("lastTime") + " seconds";
		
		GUI.Label(new Rect(460,640,400,120),sectime);
	}
}
