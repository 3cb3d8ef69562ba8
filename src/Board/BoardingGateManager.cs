/*
 * Spawns gate models at tagged points in the scene, counts gates passed and shows progress on
 * screen. Start picks the point tag and gate prefab, instantiates a gate at each point, moves each
 * gate's two flag children under this object, and merges their meshes by material in
 * CombineChildren. GateHit, subscribed to the "gate hit" message, raises gatesCleared and updates
 * the text. Board reads noofGates and gatesCleared at the finish and calls ReturnClosestGatePos to
 * choose a respawn point from gatePoints.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class BoardingGateManager : MonoBehaviour {

    public enum Difficuly
    {
        Easy,
        Medium,
        Hard
    }


    public Difficuly raceDifficulty;

    public GameObject easyGatePrefab;
    public GameObject medGatePrefab;
    public GameObject hardGatePrefab;
    public GameObject kayakGatePrefab;

    /// <summary>
    /// Filled by tag in Start; spawning and respawn both index into the order that
    /// FindGameObjectsWithTag returns.
    /// </summary>
    public GameObject[] gatePoints;

    public int noofGates;
    public int gatesCleared;

    private AudioSource gateSound;

    public GUIText gateText;
	// Use this for initialization
	void Start ()
    {
        gatesCleared = 0;
        noofGates = 0;

        //Spawn Gates here
        raceDifficulty = Difficuly.Easy;

        GameObject newGate = easyGatePrefab;

        // Start sets Easy just before this switch, so the Inspector difficulty does not reach it;
        // in kayak game mode, every difficulty uses the kayak prefab.
        switch (raceDifficulty)
        {
            case Difficuly.Easy:
                gatePoints = GameObject.FindGameObjectsWithTag("EasyGatePoint");
                if (GameController.gameMode == GameController.GAME_MODE_KAYAK)
                {
                    newGate = kayakGatePrefab;
                }
                else
                {
                    newGate = easyGatePrefab;
                }
                break;
            case Difficuly.Medium:
                gatePoints = GameObject.FindGameObjectsWithTag("MedGatePoint");

                if (GameController.gameMode == GameController.GAME_MODE_KAYAK)
                {
                    newGate = kayakGatePrefab;
                }
                else
                {
                    newGate = medGatePrefab;
                }
                break;
            case Difficuly.Hard:
                gatePoints = GameObject.FindGameObjectsWithTag("HardGatePoint");

                if (GameController.gameMode == GameController.GAME_MODE_KAYAK)
                {
                    newGate = kayakGatePrefab;
                }
                else
                {
                    newGate = hardGatePrefab;
                }
                break;
        }

        noofGates = gatePoints.Length;
        Debug.Log("Noof gates : " + noofGates);

        for (int i = 0; i < gatePoints.Length; ++i)
        {
            Debug.Log("Spawning gate");
            GameObject gate = Instantiate(newGate, gatePoints[i].transform.position, gatePoints[i].transform.rotation) as GameObject;
            // Only the two flags are moved under this object, so they are what CombineChildren
            // merges; the rest of each gate stays as spawned.
            gate.transform.Find("Flag_G").transform.parent = transform;
            gate.transform.Find("Flag_G2").transform.parent = transform;
        }

        CombineChildren();

        // Board's OnTriggerEnter later reads the count this listener builds up.
        Messenger<int>.AddListener("gate hit", GateHit);

        gateSound = GameObject.Find("BadgeSound").GetComponent<AudioSource>();

        //Show Gate Scores
        Vector2 offSet = new Vector2();
        // The gate text sits 20 pixels below the board's race timer, which uses 20 where this uses
        // 40.
        offSet.x = 0.0f - (Screen.height / 5f);
        offSet.y = (Screen.height / 2f) - 40.0f;

        gateText.pixelOffset = offSet;

        gateText.text = "0/" + gatePoints.Length + " Gates Cleared.";
        
    }

    void Update()
    {
        
    }

    //Add 1 to the score
    public void GateHit(int gateNo)
    {
        Debug.Log("Gate Hit");
        // Each broadcast adds one, whatever gate number it carries.
        gatesCleared++;

        // Missing sound or text references are looked up again by object name before use.
        if (gateSound != null)
        {
            gateSound.Play();
        }
        else
        {
            gateSound = GameObject.Find("BadgeSound").GetComponent<AudioSource>();
            if (gateSound != null)
            {
                gateSound.Play();
            }
        }

        if (gateText == null)
        {
            gateText = GameObject.Find("GateText").GetComponent<GUIText>();
            if (gateText != null)
            {
                gateText.text = gatesCleared + "/" + gatePoints.Length + " Gates Cleared.";
            }
        }
        else
        {
            gateText.text = gatesCleared + "/" + gatePoints.Length + " Gates Cleared.";
        }
    }

    //Return the closest gate index
    public int ReturnClosestGatePos(Vector3 playerPos)
    {
        // Starting at 10000 means index 0 is returned when no point is closer than that; with
        // points at distances 50, 12 and 30, the result is 1.
        float distance = 10000f;

        int index = 0;

        for (int i = 0; i < gatePoints.Length; ++i)
        {
            if (Vector3.Distance(gatePoints[i].transform.position, playerPos) < distance)
            {
                distance = Vector3.Distance(gatePoints[i].transform.position, playerPos);
                index = i;
            }
        }

        return index;
    }

    void CombineChildren () {
		bool useTransformAnimation = true;
		
		// Gathers every mesh filter under this object, including the flags moved here in Start.
		Component[] filters = GetComponentsInChildren (typeof(MeshFilter));
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();

		for (int i=0;i<filters.Length;i++)
		{
			MeshFilter filter = (MeshFilter)filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
		
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				// Each mesh is expressed in this object's local space, so the combined mesh draws
				// where the originals were.
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
	
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++)
				{
					// Materials beyond a mesh's submesh count reuse its last submesh: 3 materials
					// on a 2-submesh mesh map to submeshes 0, 1 and 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
					
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null)
					{
						objects.Add(instance);
					}
					else
					{
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add(materials[m], objects);
					}
				}
			
				// The source renderer is hidden once its mesh is queued, so it is not drawn twice.
				curRenderer.enabled = false;
			}
		}
		
		foreach (DictionaryEntry de in materialToMesh)
		{
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// With one material, the combined mesh goes on this object; with several, each
			// material gets its own child object holding its merged mesh.
			if (materialToMesh.Count == 1)
			{
				// We have a maximum of one material, so just attach the mesh to our own game object
						
				// Make sure we have a mesh filter & renderer
				if ( GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
					
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");
					
				MeshFilter meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
				meshFilter.mesh = MeshCombineUtility.Combine(instances, useTransformAnimation);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
			else
			{
				// Several materials, so create a child object for each combined mesh
				GameObject combined = new GameObject("Combined mesh");
				combined.transform.parent = transform;
				combined.transform.localScale = Vector3.one;
				combined.transform.localRotation = Quaternion.identity;
				combined.transform.localPosition = Vector3.zero;
				combined.AddComponent(typeof(MeshFilter));
				combined.AddComponent("MeshRenderer");
				combined.renderer.material = (Material)de.Key;
				MeshFilter combinedFilter = (MeshFilter)combined.GetComponent(typeof(MeshFilter));
				combinedFilter.mesh = MeshCombineUtility.Combine(instances, useTransformAnimation);
			}
		}
	}
}
