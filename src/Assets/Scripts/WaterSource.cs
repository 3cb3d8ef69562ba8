using UnityEngine;

/// <summary>
/// Builds a water ribbon mesh along a channel by raycasting to its walls; each river point
/// contributes a left and right vertex.
/// </summary>
public class WaterSource : MonoBehaviour {

	public GameObject riverProbe;

	Mesh mesh;

	Mesh collisionMesh;

	public Material material;
	Material instanceMaterial;

	public Vector3[] newVertices;
	public Vector3[] newNormals;
	public Vector2[] newUV;
	public int[] newTriangles;
	public int[] reversedTriangles;
	Color[] meshColors;

	public GameObject marker;

	public GameObject markerRed;

	Vector3[] riverPoints;
	float riverDepth;

	float segmentLength = 10f;

	/// <summary>
	/// Caps the river length; all mesh arrays are sized from it: two vertices per point and six
	/// triangle indices per segment.
	/// </summary>
	int maxSegments = 60;
	int noofPoints = 0;
	int colourCount = 0; 







	void Start () {

		markerRed.renderer.material.color = Color.red;

		riverPoints = new Vector3[maxSegments];

		newVertices = new Vector3[maxSegments*2];
		newTriangles = new int[maxSegments*6];
		reversedTriangles = new int[maxSegments*6];
		newUV = new Vector2[maxSegments*2];
		newNormals = new Vector3[maxSegments*2];
		meshColors = new Color[maxSegments*2];


		// Must run before the loops below, since it fills the vertices and sets noofPoints.
		SetupRiver2();


		//Initially setting up the triangles between points. Each section of the river consisting of two triangles
		for(int i = 1; i < noofPoints; i++){
			
			// Points i-1 and i own vertices tri-2, tri-1 and tri, tri+1. For i = 1: segNo 0, tri
			// 2, giving triangles (0,1,3) and (2,0,3).
			int segNo = (i-1)*6;
			int tri = i*2;

			newTriangles[segNo] = tri - 2; 
			newTriangles[segNo + 1] = tri - 1;
			newTriangles[segNo + 2] = tri + 1;
			
			newTriangles[segNo + 3] = tri;
			newTriangles[segNo + 4] = tri - 2;
			newTriangles[segNo + 5] = tri + 1;



			//Reverse triangles
			reversedTriangles[segNo] = tri - 1; 
			reversedTriangles[segNo + 1] = tri - 2;
			reversedTriangles[segNo + 2] = tri ;
			
			reversedTriangles[segNo + 3] = tri;
			reversedTriangles[segNo + 4] = tri + 1;
			reversedTriangles[segNo + 5] = tri - 1;

			
		}

		//Setting up the uvs for the textures?
		for(int i = 0; i < noofPoints; i++){

			// The divisions by 10 cancel, leaving i / noofPoints. For example, i = 30 of 60 gives
			// 0.5; the last point gets (n-1)/n, never 1.
			float uvPointY = ((float)i / 10) / ( (float)noofPoints / 10); //Should be between 0 and 1 for setting texture.

			newUV[i*2]     = new Vector2(0f,uvPointY);
			newUV[i*2 +1] =  new Vector2(1f,uvPointY);

			if(colourCount == 0){
				meshColors[i*2] = Color.green;
				meshColors[i*2+1] = Color.green;
			}else if(colourCount == 1){
				meshColors[i*2] = Color.red;
				meshColors[i*2+1]  = Color.red;
			}else if(colourCount == 2){
				meshColors[i*2] = Color.blue;
				meshColors[i*2+1] = Color.blue;
			}else if(colourCount == 3){
				meshColors[i*2] = Color.yellow;
				meshColors[i*2+1] = Color.yellow;
			}else if(colourCount == 4){
				meshColors[i*2] = Color.white;
				meshColors[i*2+1] = Color.white;
			}
			// Cycles 0 to 4, so successive point pairs are coloured green, red, blue, yellow,
			// white in turn.
			colourCount ++;
			if(colourCount > 4){
				colourCount = 0;
			}
		}

		// One marker per array slot, so always maxSegments*2 markers regardless of noofPoints.
		foreach(Vector3 v in newVertices){
				Instantiate(marker, v, Quaternion.identity);
			}

		mesh = ((MeshFilter)gameObject.AddComponent(typeof(MeshFilter))).mesh;
		collisionMesh = new Mesh();
		gameObject.AddComponent(typeof(MeshRenderer));
		gameObject.AddComponent(typeof(MeshCollider));



		instanceMaterial = new Material(material);
		renderer.material = instanceMaterial;


		//Assigning all the new Mesh Values
		mesh.vertices = newVertices;
		// Vertices are assigned first because Unity rejects triangle indices beyond the current
		// vertex count.
		mesh.uv  = newUV;
		mesh.triangles = newTriangles; 
		mesh.normals = newNormals; 
		mesh.colors = meshColors;


		collisionMesh.vertices = newVertices;
		collisionMesh.uv  = newUV;
		collisionMesh.triangles = newTriangles; 
		collisionMesh.normals = newNormals; 
		collisionMesh.colors = meshColors;

		// Clearing then reassigning the shared mesh makes the collider rebuild from the new data.
		GetComponent<MeshCollider>().sharedMesh = null;
		GetComponent<MeshCollider>().sharedMesh = collisionMesh;
		GetComponent<MeshCollider>().isTrigger = true;

		GetComponent<MeshCollider>().enabled = false;
		GetComponent<MeshCollider>().enabled = true;

		// Vertices are world-space hit points, so the object is reset to the origin after the
		// raycasts for the mesh to line up with the walls.
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;


	}
	
	void SetupRiver(){

		RaycastHit hit;
		Vector3 faceVec = Vector3.zero; //direction vector variable

		riverPoints[0] = transform.position;
		
		//Get the place of the first vertices.
		if (Physics.Raycast (transform.position, transform.right, out hit)) {

			newVertices[1] = hit.point;
			newNormals[1] = hit.normal;

		}

		//Second Ray as a test
		if (Physics.Raycast (transform.position, -transform.right, out hit)) {

			newVertices[0] = hit.point;
			newNormals[0] = hit.normal;

		}

		//Setting the riverDepth (remains consistent) down to give sense for the ground level
		if (Physics.Raycast (transform.position, -transform.up, out hit)) {
			
			// Height of the source above the ground; every later point is held this high above the
			// terrain below it.
			riverDepth = transform.position.y - hit.point.y;


		}

		for(int i = 1; i < maxSegments; i++){

			Vector3 raySide = -transform.right;
			Vector3 rayOtherSide = transform.right;

			if(i >= 2){

				faceVec = (riverPoints[i-1] - riverPoints[i-2]);
				faceVec.Normalize();
				faceVec = faceVec * segmentLength;
				riverPoints[i] = riverPoints[i-1] + faceVec;

				//Simple Wall/Corner Collision

				if(Physics.Raycast (riverPoints[i-1], faceVec, out hit, segmentLength)){
					
					riverPoints[i] = hit.point;
					riverPoints[i].y = riverPoints[i].y + riverDepth;

				}

				// Horizontal perpendiculars to the flow direction, one toward each bank.
				raySide = Vector3.Cross(Vector3.up, faceVec);
				rayOtherSide = Vector3.Cross(Vector3.down, faceVec);

			}else{

				riverPoints[i] = riverPoints[i-1] + transform.forward * segmentLength;

			}


			//River DEPTH
			if(Physics.Raycast (riverPoints[i], -transform.up, out hit)){
				
				riverPoints[i].y = hit.point.y + riverDepth;

			}else{

				// Points with no ground below are skipped and not counted.
				continue;

			}


			if (Physics.Raycast (riverPoints[i], raySide, out hit)) {

				newVertices[i*2] = hit.point;
				newNormals[i*2] = Vector3.Cross(raySide, faceVec);

			}

			if (Physics.Raycast (riverPoints[i], rayOtherSide, out hit)) {
				newVertices[i*2+1] =  hit.point;
				newNormals[i*2+1] =  Vector3.Cross(raySide, faceVec);
			}

			//Centre the river point's x and z between the two banks.
			Vector3 avgCoord = (newVertices[i*2] + newVertices[i*2+1])/2;
			riverPoints[i].x = avgCoord.x;
			riverPoints[i].z = avgCoord.z;

			Instantiate(markerRed, riverPoints[i], Quaternion.identity);

			noofPoints ++;   //Number of points in the river as of yet
		}
	}

	void SetupRiver2(){
		RaycastHit hit;

		Vector3 faceVec = Vector3.zero; //direction vector variable
		Vector3 directionVec = Vector3.zero; //right or left vector
		Vector3 groundFacingVec = Vector3.zero; //normal of the point hit

		// Large start value so the width check cannot trigger on the first segment.
		float prevSize = 1000f;

		riverProbe.transform.position = transform.position;
		riverProbe.transform.rotation = transform.rotation;
		Instantiate(markerRed, transform.position, transform.rotation);


		//Setting the riverDepth (remains consistent) down to give sense for the ground level
		if (Physics.Raycast (transform.position, -transform.up, out hit)) {
			riverDepth = transform.position.y - hit.point.y;
		}


		for(int i=0; i<maxSegments; i++){

			//Extend Probe
			riverPoints[i] = riverProbe.transform.position;




			//Get Wall Side points of current Probe Location/Rotation
			if( Physics.Raycast(riverProbe.transform.position, riverProbe.transform.right, out hit) ){

				//Set up new right vertice
				newVertices[i*2] = hit.point;
				newNormals[i*2] =  Vector3.Cross(-riverProbe.transform.right, riverProbe.transform.forward);

				//Find the normal of this point
				groundFacingVec = hit.normal;
				// The wall normal is flattened, and the second ray starts one unit off the wall so
				// it crosses the channel instead of starting inside the wall.
				groundFacingVec.y = 0;
				directionVec = hit.point + groundFacingVec;
				

			}


			//Simple, first wall check
			//Get Wall other side points of current Probe Location/Rotation
			if( Physics.Raycast(directionVec, groundFacingVec, out hit) ){

				Debug.Log("Second Ray Hit");

				//Set up new left vertice
				newVertices[i*2+1] = hit.point;
				newNormals[i*2+1] = Vector3.Cross(-riverProbe.transform.right, riverProbe.transform.forward);

			}
			

			Vector3 distVec = newVertices[i*2] - newVertices[i*2+1];
			// A width more than double the previous one means the cross ray missed the opposite
			// wall, so the left side is cast again from the probe.
			if(distVec.magnitude > (prevSize*2)){ //Making the river not super wide


				Debug.Log("Long Corner");

				//re-calculate location, by making ray from the original probe

				if( Physics.Raycast(riverProbe.transform.position, -riverProbe.transform.right, out hit) ){
					
					//Set up new left vertice
					newVertices[i*2+1] = hit.point;
					newNormals[i*2+1] = Vector3.Cross(-riverProbe.transform.right, riverProbe.transform.forward);
					
					//Find the normal of this point
					groundFacingVec = hit.normal;
					groundFacingVec.y = 0;
					directionVec = hit.point + groundFacingVec;
					
					
				}

				if( Physics.Raycast(directionVec, groundFacingVec, out hit) ){
					
					Debug.Log("Second Ray Hit");
					
					//Set up new left vertice
					newVertices[i*2+1] = hit.point;
					newNormals[i*2+1] = Vector3.Cross(-riverProbe.transform.right, riverProbe.transform.forward);
					
				}
			}


			distVec = newVertices[i*2] - newVertices[i*2+1];
			prevSize = distVec.magnitude;


			//Setup the river probe at the correct location and position for the proper next spot. - Set at the midpoint of the two circle hits.
			Vector3 newPosition = (newVertices[i*2] + newVertices[i*2+1])/2;

			riverProbe.transform.position = newPosition;
			riverProbe.transform.LookAt(newVertices[i*2]);
			
			//facevec = line between hit points, not suitable for simple forwards, use normal of any of the hits :)
			Vector3 faceLine = Vector3.Cross(Vector3.up, groundFacingVec);

			//Extend a vector from the river probe and see if it has hit anything. It should be a bit ahead.
			//return the position of the river probe after it has raycast the distance 
			Vector3 extVec = riverProbe.transform.position + faceLine*segmentLength;


			//Keep the probe on the terrain
			if(Physics.Raycast(extVec, -transform.up, out hit)){
				// Keeps the next probe position riverDepth above the terrain.
				extVec.y = hit.point.y + riverDepth;
			}

			//travel River to where the hit is, and face it.
			//MarkerRed - just for making that trail visually. 
			riverProbe.transform.LookAt(extVec);
			Instantiate(markerRed, extVec, riverProbe.transform.rotation);

			riverProbe.transform.position = extVec;

			// Incremented on every iteration, so this ends equal to maxSegments.
			noofPoints ++;   //Number of points in the river as of yet
		}

	}



	//Just as a way to view the normals
	void Update(){
		// Draws each vertex normal every frame as a debug ray.
		Mesh m = GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = m.vertices;

		Vector3[] normals = m.normals;
		for (var i = 0; i < vertices.Length; i++)
			Debug.DrawRay(vertices[i], normals[i]);
	}
}
