/*
 * Positions the main camera for whichever scene is loaded and also calls ManualUpdate on scene
 * buttons. Start collects the buttons and CameraPoint objects, picks the nearest point, then runs
 * the per-scene setup that OnLevelWasLoaded also runs on later loads. That setup chooses what to
 * follow from the level index and decides whether the camera is static. FixedUpdate then either
 * follows the target in a style set by GameController.gameMode, or holds at the nearest static
 * point, easing the field of view and re-picking the point every half second.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {

	public Transform playerTransform;
	
	public float cameraHeight = 1;
	public float cameraZOffset = 1;
	public float cameraXOffset =1;
	
	private bool cameraStatic;
	private Vector3 cameraPosition;
	private GameObject[] staticCameraPoints;
	private float cameraUpdateTimer = 0f;
	private float targetFOV;
	private float zoomSpeed;
	
	private GameObject cameraTarget;
	
	public GameObject[] buttons;
	/// <summary>
	/// Parallel to buttons; FixedUpdate indexes both arrays with the same i.
	/// </summary>
	private Button[] buttonScripts;
	private bool boxremoved = false;   
	
	private Vector3 lookAtPoint;
	
	private void Start () {
		
		buttons = GameObject.FindGameObjectsWithTag("Button");
		buttonScripts = new Button[buttons.Length];
		for(int i=0; i<buttons.Length; i++){
			buttonScripts[i] = buttons[i].GetComponent<Button>();
		}
		Debug.Log("Buttons Found "+buttons.Length);

		Debug.Log("CAMERA START=======================");
		Camera.main.farClipPlane = 2000;
		playerTransform = GameObject.FindWithTag("Player").transform;
		
		staticCameraPoints = GameObject.FindGameObjectsWithTag("CameraPoint");
		Debug.Log("Camera points found : "+staticCameraPoints.Length);
		if(staticCameraPoints.Length > 0) {
			// Only points closer than 1000 units can be chosen; when more than one qualifies, the
			// last closer one found wins.
			float closest = 1000f;
			foreach( GameObject scp in staticCameraPoints){
				float dist = Vector3.Distance(playerTransform.position, scp.transform.position);
				 if(dist < closest){
					closest = dist;
					cameraPosition = (scp.transform.position);
					transform.position = cameraPosition;
					cameraStatic = true;
				targetFOV = scp.GetComponent<StaticCameraPoint>().fieldOfView;
				zoomSpeed = scp.GetComponent<StaticCameraPoint>().zoomSpeed;
				}
			}
		}else {
			cameraStatic = false;
		}

		// Called directly so the scene-specific setup also runs for the scene this object starts
		// in.
		OnLevelWasLoaded(Application.loadedLevel);
	}
	

	
	private void OnLevelWasLoaded(int level) {
		for(int i=0; i<buttons.Length; i++){
			if(buttons[i].name != "Bar(Clone)"){
			buttons[i].GetComponent<Button>().OnLevelWasLoaded(level);
			}
		}
		Debug.Log("On level loaded Camera "+level);
		// For these indices the camera destroys itself and skips the rest of the setup.
		if(level == 1 || level == 13) {
			Debug.Log("Killing Camera");
			Destroy(gameObject);
			return;
		}
		else if(level == 4 || level == 5|| level == 31 || level == 32) {
			playerTransform = GameObject.Find("Glider").transform;
			transform.position = playerTransform.position;
			cameraPosition = playerTransform.position;
			Debug.Log("Glider Cam Initialised");
			staticCameraPoints = GameObject.FindGameObjectsWithTag("CameraPoint");
		}
		else if(level == 6 || level == 28 || level == 29) {
			playerTransform = GameObject.Find("Kayak").transform;
			transform.position = playerTransform.position;
			cameraPosition = playerTransform.position;
			staticCameraPoints = GameObject.FindGameObjectsWithTag("CameraPoint");
		}
		else if(level == 7 || level == 30 || level == 33) {
			playerTransform = GameObject.Find("Board").transform;
			transform.position = playerTransform.position;
			cameraPosition = playerTransform.position;
			staticCameraPoints = GameObject.FindGameObjectsWithTag("CameraPoint");
		}

		else if(level == 8) {
			playerTransform = GameObject.Find("FishingCam").transform;
			transform.position = playerTransform.position;
			cameraPosition = playerTransform.position;
			cameraTarget = GameObject.Find("Float");
		}
		else if(level == 14) {
			Debug.Log("Camera Transition Level");
			playerTransform = GameObject.Find("BlackScreen").transform;
			cameraPosition = playerTransform.position;
			cameraPosition.z -= 1f;
			cameraTarget = GameObject.Find("BlackScreen");
			transform.position = cameraPosition;
		}
		
		else {
			playerTransform = GameObject.FindWithTag("Player").transform;
			staticCameraPoints = GameObject.FindGameObjectsWithTag("CameraPoint");
		}
		// An object named StaticCameraPoint pins the camera there. Without one, cameraStatic is
		// reset to false even if Start picked a CameraPoint.
		if(GameObject.Find("StaticCameraPoint")) {
			cameraPosition = GameObject.Find("StaticCameraPoint").transform.position;
			transform.position = cameraPosition;
		cameraStatic = true;
		}
		else {
			cameraStatic = false;
		}
	}
	
	private void FixedUpdate () {
		
		if(!cameraStatic){
			// In level 14 a dynamic camera stays where setup placed it.
			if(Application.loadedLevel == 14){
				return;
			}
			if(GameController.gameMode == GameController.GAME_MODE_NORMAL){
				
				cameraPosition = playerTransform.position;
				// Fixed offset from the target; with the default offsets of 1, the camera sits 3
				// units above it and 3 along each of x and z.
				cameraPosition.y += cameraHeight*3; 
				cameraPosition.x += cameraXOffset*3; 
				cameraPosition.z += cameraZOffset*3;
				transform.position = cameraPosition;
				transform.LookAt(playerTransform.position);
			}else if(GameController.gameMode == GameController.GAME_MODE_GLIDER){
				
				cameraPosition = playerTransform.position;
				// The camera trails 35 units behind the glider, closing 3 × deltaTime of the gap
				// each step; e.g. 0.06 of it at 0.02 s.
				cameraPosition -= playerTransform.forward*35;
				float speed = 3;
				speed *= Time.smoothDeltaTime;
				transform.position = Vector3.Lerp(transform.position,cameraPosition , speed);
				transform.LookAt(playerTransform.position);
			}
			else if(GameController.gameMode == GameController.GAME_MODE_KAYAK){
				
				cameraPosition = playerTransform.position;
				cameraPosition -= playerTransform.forward*(cameraZOffset*3);
				cameraPosition.y = playerTransform.position.y + cameraHeight*1;
				
				// A constant 0.05 blend per physics step, independent of frame time.
				transform.position = Vector3.Lerp(transform.position,cameraPosition , 0.05f);
				transform.LookAt(playerTransform.position);
			}
			else if(GameController.gameMode == GameController.GAME_MODE_BOARDING){
				
				float speed = 4;
				speed *= Time.smoothDeltaTime;

				cameraPosition = playerTransform.position;
				cameraPosition -= playerTransform.forward*(cameraZOffset*2);
				cameraPosition.y = playerTransform.position.y + cameraHeight*1.2f;
				
				transform.position = Vector3.Lerp(transform.position,cameraPosition , speed);
				// The aim point moves halfway to the board each step, which smooths the camera's
				// turning.
				lookAtPoint = Vector3.Lerp(lookAtPoint, playerTransform.position, 0.5f);
				transform.LookAt(lookAtPoint);
			}
			else if(GameController.gameMode == GameController.GAME_MODE_FISHING){
				
				cameraPosition = playerTransform.position;
				
				transform.position = cameraPosition;
				// The camera sits on its anchor object and always faces the float.
				transform.LookAt(cameraTarget.transform.position);
			}
		}
		else {
			// The field of view moves toward targetFOV at zoomSpeed degrees per second and is
			// clamped so it does not overshoot.
			if(Camera.main.fieldOfView < targetFOV){
				Camera.main.fieldOfView += zoomSpeed*Time.smoothDeltaTime;
				if(Camera.main.fieldOfView > targetFOV){
					Camera.main.fieldOfView = targetFOV;
				}
			}
			else if(Camera.main.fieldOfView > targetFOV){
				Camera.main.fieldOfView -= zoomSpeed*Time.smoothDeltaTime;
				if(Camera.main.fieldOfView < targetFOV){
					Camera.main.fieldOfView = targetFOV;
				}
			}
			// With several points, the nearest one is re-picked every 0.5 s; its field of view and
			// zoom speed then become the new targets.
			if(staticCameraPoints.Length > 1) {
				cameraUpdateTimer += Time.deltaTime;
				if(cameraUpdateTimer > 0.5f) {
					cameraUpdateTimer = 0f;
					float closest = 1000f;
					foreach( GameObject scp in staticCameraPoints){
						float dist = Vector3.Distance(playerTransform.position, scp.transform.position);
						if(dist < closest){
							closest = dist;
							cameraPosition = (scp.transform.position);
							transform.position = cameraPosition;
							cameraStatic = true;
							targetFOV = scp.GetComponent<StaticCameraPoint>().fieldOfView;
							zoomSpeed = scp.GetComponent<StaticCameraPoint>().zoomSpeed;
						}
					}
				}
			}
			transform.LookAt(playerTransform.position);
		}
		
		// Buttons are driven from here. Null or disabled scripts and objects named Bar(Clone) are
		// skipped.
		for(int i=0; i<buttons.Length; i++){
			if(buttonScripts[i] != null && buttonScripts[i].enabled){
				if(buttons[i].name != "Bar(Clone)"){
					buttonScripts[i].ManualUpdate();
				}
			}
		}
	}
	
	private void LateUpdate () {
		// Runs once, on the first LateUpdate.
		if(!boxremoved){
			Destroy(GameObject.Find("cameraBox"));
			boxremoved = true;
		}
	}
	
	/// <summary>
	/// Replaces the transform the camera follows and looks at.
	/// </summary>
	public void SetTarget(Transform target){
		
		playerTransform = target;
	}
}
