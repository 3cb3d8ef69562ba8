/*
 * Shows a cutscene as picture pages on a quad held just in front of the main camera. StartCutscene
 * builds the quad, loads each asset under Resources path Cutscenes/ plus cutSceneNumber as a page
 * and shows the first one. CutsceneClicked advances the pages and calls EndCutscene after the last
 * page; EndCutscene hands out rewards, runs the spawn and destroy lists, and then destroys or
 * hides the object. The static isPlaying is shared by all cutscenes, while thisPlaying makes only
 * this one follow the camera.
 */
using UnityEngine;

public class Cutscene : MonoBehaviour 
{
	public static bool isPlaying = false;
	
	public int cutSceneNumber; //to match up textures with the scene
	
	public int cutsceneID = -1;
	private float width = 0.02f;
	private float height = 0.02f;

	public float zOffset = -0.105f;
	public float xSize = 1f;
	public float ySize = 1f;
	public bool square = true;

	public int badgeReward = -1;
	public bool played;
	public bool neverDestroy;
	
	public string videoToPlay = string.Empty;
	
	private bool thisPlaying;
	private int currentPage;
	private int totalNoofPages; //number of planes in thise scene
	private Texture[] pageTextures;
	private float xOffset;
	private float yOffset;
	public float xPos;
	public float yPos;
	
	private Vector3[] verts;
	private Vector3[] normals;
	private Vector2[] uv;
	private int[] tri;
	
	private MeshFilter mf;
	private MeshCollider mc;
	private MeshRenderer mr;
	
	private Transform mainCamTransform;
	private Transform thisTransform;
	
	private GameObject cutsceneTrigger;
	
	public GameObject[] endDestroyObjects;
	public GameObject[] endSpawnObjects;
	public Vector3[] spawnOffsets; //offset from trigger that object should spawn
	public GameObject giveToPlayer;
	public bool endGame;
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(thisPlaying)
		{
			// Subtracting forward times zOffset puts the quad ahead of the camera when zOffset is
			// negative; the default of -0.105 places it 0.105 units ahead, and copying the
			// rotation keeps it facing the view.
			thisTransform.position = mainCamTransform.position - (mainCamTransform.forward * zOffset);
			thisTransform.rotation = mainCamTransform.rotation;
		}
	}
	
	void BuildPolys()
	{	
		mainCamTransform = Camera.main.transform;
		thisTransform = gameObject.transform;
		float sWidth = Screen.width;
		float sHeight = Screen.height;
		
		// The viewport corners at depth zOffset give the world-space width and height of the view
		// at that depth, and these set the size of the quad.
		Vector3 topLeft = Camera.main.ViewportToWorldPoint(new Vector3(0,0,zOffset));
		Vector3 bottomRight = Camera.main.ViewportToWorldPoint(new Vector3(1,1,zOffset));
		Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0,1,zOffset));
		Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1,0,zOffset));
		
		Debug.Log("Camera points = " + topLeft + " - " + bottomRight);
		sWidth = (topRight - topLeft).magnitude;
		sHeight = (bottomLeft - topLeft).magnitude;
		
		// Size is a fraction of the view, and position is centred and then shifted by a fraction
		// of it: with a view 2 units wide, xSize 0.5 and xPos 0.25, xOffset is -1 + 0.5 = -0.5, so
		// the quad spans x from -0.5 to 0.
		width = sWidth * xSize;
		height = sHeight * ySize;
		xOffset = -(sWidth / 2);
		yOffset = -(sHeight / 2);
		
		xOffset += sWidth * xPos;
		yOffset += sHeight * yPos;
		
		verts = new Vector3[4];
		normals = new Vector3[4];
		uv = new Vector2[4];
		tri = new int[6];
		
		// The object needs a MeshFilter, a MeshCollider and a MeshRenderer; the same mesh goes to
		// both the filter and the collider.
		mf = gameObject.GetComponent<MeshFilter>();
		mc = gameObject.GetComponent<MeshCollider>();
		mr = gameObject.GetComponent<MeshRenderer>();
		
		verts[0] = new Vector3(xOffset,yOffset,0);
		verts[1] = new Vector3(xOffset+width,yOffset,0);
		verts[2] = new Vector3(xOffset,height+yOffset,0);
		verts[3] = new Vector3(xOffset+width,height+yOffset,0);
		
		for (int i = 0; i < normals.Length; i++)
		{
			normals[i] = Vector3.up;
		}
		
		uv[0] = new Vector2(0,0);
		uv[1] = new Vector2(1,0);
		uv[2] = new Vector2(0,1);
		uv[3] = new Vector2(1,1);
		
		tri[0] = 0;
		tri[1] = 2;
		tri[2] = 3;
		
		tri[3] = 0;
		tri[4] = 3;
		tri[5] = 1;
		
		Mesh mesh = new Mesh();
		mesh.vertices = verts;
		mesh.triangles = tri;
		mesh.uv = uv;
		mesh.normals = normals;
		
		mf.mesh = mesh;
		mc.sharedMesh = mesh;
	}
	
	void BuildPolysOLD()
	{	
		mainCamTransform = Camera.main.transform;
		thisTransform = gameObject.transform;
		float sWidth = Screen.width;
		float sHeight = Screen.height;
		
		// This variant measures the view from two corners only, taking the width from their x
		// difference and the height from their z difference.
		Vector3 topLeft = Camera.main.ViewportToWorldPoint(new Vector3(0,0,zOffset));
		
		Vector3 bottomRight = Camera.main.ViewportToWorldPoint(new Vector3(1,1,zOffset));
		
		Debug.Log("Camera points = " + topLeft + " - " + bottomRight);
		sWidth = bottomRight[0] - topLeft[0];
		sHeight = bottomRight[2] - topLeft[2];
		
		width = sWidth * xSize;
		height = sHeight * ySize;
		xOffset = -(sWidth / 2);
		yOffset = -(sHeight / 2);
		
		xOffset += sWidth * xPos;
		yOffset += sHeight * yPos;
		
		verts = new Vector3[4];
		normals = new Vector3[4];
		uv = new Vector2[4];
		tri = new int[6];
		
		mf = gameObject.GetComponent<MeshFilter>();
		mc = gameObject.GetComponent<MeshCollider>();
		mr = gameObject.GetComponent<MeshRenderer>();
		
		verts[0] = new Vector3(xOffset,yOffset,0);
		verts[1] = new Vector3(xOffset+width,yOffset,0);
		verts[2] = new Vector3(xOffset,height+yOffset,0);
		verts[3] = new Vector3(xOffset+width,height+yOffset,0);
		
		for (int i = 0; i < normals.Length; i++)
		{
			normals[i] = Vector3.up;
		}
		
		uv[0] = new Vector2(0,0);
		uv[1] = new Vector2(1,0);
		uv[2] = new Vector2(0,1);
		uv[3] = new Vector2(1,1);
		
		tri[0] = 0;
		tri[1] = 2;
		tri[2] = 3;
		
		tri[3] = 0;
		tri[4] = 3;
		tri[5] = 1;
		
		Mesh mesh = new Mesh();
		mesh.vertices = verts;
		mesh.triangles = tri;
		mesh.uv = uv;
		mesh.normals = normals;
		
		mf.mesh = mesh;
		mc.sharedMesh = mesh;
	}
	
	public void StartCutscene()
	{
		// The page index is reset before the early return, so a second call while playing only
		// rewinds the counter and reloads nothing.
		currentPage = 0;
		if (thisPlaying)
		{
			return;
		}
		// A first showing builds the quad; a replay reuses it, builds it only if the renderer
		// reference was never set, and re-enables the renderer and collider that Deactivate turned
		// off.
		if (!played)
		{
			BuildPolys();
		}
		else
		{
			if (mr == null) BuildPolys();
			Activate();
		}
		isPlaying = true;
		
		thisPlaying = true;
		
		Object[] allTextures = Resources.LoadAll("Cutscenes/" + cutSceneNumber);
		
		pageTextures = new Texture[allTextures.Length];
		
		for (int i = 0; i < allTextures.Length; i++) 
		{
			// Assets that are not textures become null entries, and the null checks here and in
			// CutsceneClicked leave the previous page showing for them.
			pageTextures[i] = allTextures[i] as Texture;
			Debug.Log("Page Loaded " + i);
		}
		totalNoofPages = pageTextures.Length;
		
		Debug.Log("Page = " + currentPage);
		
		if (currentPage < totalNoofPages && pageTextures[currentPage] != null)
		{
			mr.material.mainTexture = pageTextures[currentPage];
		}
		
		Messenger<bool>.Broadcast("button pressed",true);//switch input tp control scene
		
		if(videoToPlay != string.Empty)
		{
			Debug.Log("Video to play");
			Debug.Log ("Video should be playing");
			iPhoneUtils.PlayMovie(videoToPlay, Color.black, iPhoneMovieControlMode.CancelOnInput, iPhoneMovieScalingMode.Fill);
		}
		if(ItemManager.equipedItem != null){
			if(ItemManager.equipedItem.inUse == true){
				ItemManager.equipedItem.Deactivate();
			}
		}
	}
	
	public void EndCutscene(bool loading)
	{	
		if (cutsceneTrigger != null)
		{
			Destroy(cutsceneTrigger);
		}
		
		// CutsceneManager passes loading as true for scenes already seen; in that case the gift,
		// the badge and the finished broadcast are skipped, but the spawn and destroy lists still
		// run so the world matches a played scene.
		isPlaying = false;
		thisPlaying = false;
		played = true;
		
		//if we need to give a gift to the player and we are not loading a game
		if(!loading)
		{
			if(giveToPlayer != null){
				// The gift appears at the cutscene's position and must carry an Item component,
				// which gets a collider and is picked up at once.
				GameObject givenObject = Instantiate(giveToPlayer,transform.position, giveToPlayer.transform.rotation)as GameObject;
				givenObject.GetComponent<Item>().AddCollider();
				givenObject.GetComponent<Item>().Pickup();
			}
			
			if (badgeReward > -1)
			{
				Messenger<int>.Broadcast("badge awarded",badgeReward);
			}
		}
		
		//spawn new objects from scratch
		if(endSpawnObjects != null){
			// Spawn points are offsets from the trigger's position, or from the world origin when
			// no trigger was set; spawnOffsets needs at least as many entries as endSpawnObjects,
			// matched by index.
			Vector3 triggerPos = Vector3.zero;
			
			if(cutsceneTrigger != null)
			{
				triggerPos = cutsceneTrigger.transform.position;
			}
			
			for (int i=0; i< endSpawnObjects.Length; i++){
				Instantiate(endSpawnObjects[i],triggerPos + spawnOffsets[i], endSpawnObjects[i].transform.rotation);
			}
		}
		
		//destroy objects
		if(endDestroyObjects != null){
			for (int i = 0; i < endDestroyObjects.Length; i++){
				Destroy(endDestroyObjects[i]);
			}
		}
		
		//only send event out when the scene has been seen not when there are seen 
		//already ie when loading
		if(!loading)
		{
			if(!neverDestroy)
			{
				//sedn out the event
				Messenger<int>.Broadcast("cutscene finished",cutsceneID);
			}
			else 
			{
				currentPage = 0;
			}
		}
		
		if(endGame)
		{
			GameObject.Find("OverController").GetComponent<OvercontrollerGUI>().menuMode = OvercontrollerGUI.MENU_MODE_CREDITS;
			//go back to main menu
			Application.LoadLevel("MainMenu");
		}
		
		// A neverDestroy cutscene is only hidden, so it keeps its built quad for a replay.
		if(!neverDestroy)
		{
			//destroy this gameobject
			Destroy(gameObject);
		}
		else
		{
			Deactivate();
		}
	}
	
	public void CutsceneClicked()
	{
		// The index is advanced before the check, so with three pages the first two clicks show
		// pages 1 and 2 and the third ends the cutscene; with no pages the first click ends it.
		currentPage +=1;
		if (currentPage < totalNoofPages)
		{
			
		}
		else 
		{
			EndCutscene(false);
			return;	
		}
		
		if (pageTextures[currentPage] != null)
		{
			mr.material.mainTexture = pageTextures[currentPage];
		}
	}
	
	public void SetTrigger(GameObject trigger)
	{
		cutsceneTrigger = trigger;
	}
	
	public void Activate()
	{
		Debug.Log("cutscene Activated" + name);
		
		gameObject.GetComponent<MeshRenderer>().enabled = true;
		gameObject.GetComponent<MeshCollider>().enabled = true;
	}
	
	public void Deactivate()
	{
		Debug.Log("cutscene Deatcivated" + name);
		
		gameObject.GetComponent<MeshCollider>().enabled = false;
		gameObject.GetComponent<MeshRenderer>().enabled = false;
	}
}
