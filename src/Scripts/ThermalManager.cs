/*
 * Scatters noofThermals thermal prefabs at random x and z inside thermalBounds' collider, then
 * spawns a landing pad if none is assigned. Instances start at y = 500, and Thermal's Start drops
 * each one onto the ground below.
 */
using UnityEngine;
using System.Collections;
using System;
public class ThermalManager : MonoBehaviour {
	private ArrayList thermalList;
	
	public int noofThermals;
	public GameObject thermalPrefab;
	public GameObject thermalBounds;

	public GameObject landingPadPrefab;
	public GameObject landingPadInstance;

	// Use this for initialization
	void Start () {
		
		thermalList = new ArrayList();
		
		GameObject thermalInstance ;

		float randZ= thermalBounds.collider.bounds.min.z;
		// y is height for spawning;
		for (int i =0; i < noofThermals ; i++) 
		{ 
			float randX = UnityEngine.Random.Range(thermalBounds.collider.bounds.min.x, thermalBounds.collider.bounds.max.x);

			randZ=  UnityEngine.Random.Range(thermalBounds.collider.bounds.min.z, thermalBounds.collider.bounds.max.z);
			Vector3 randPos = new Vector3(randX, 500.0f,randZ);
			thermalInstance = GameObject.Instantiate(thermalPrefab,randPos,Quaternion.identity) as GameObject;
			
			thermalList.Add(thermalInstance);
		}
		
		if(landingPadInstance == null)
		{

			Vector3 randPos;
			// An object named End fixes the pad's position; without it the pad goes somewhere
			// random.
			if(GameObject.Find("End"))
			{
				randPos = GameObject.Find ("End").transform.position;
			}
			else
			{
				// Limits the pad to the middle half of the bounds: x from 0 to 100 (extents 50)
				// gives 25 to 75.
				float randX = UnityEngine.Random.Range(thermalBounds.collider.bounds.min.x+(thermalBounds.collider.bounds.extents.x*0.5f), thermalBounds.collider.bounds.max.x- (thermalBounds.collider.bounds.extents.x*0.5f));
				float randZs = UnityEngine.Random.Range(thermalBounds.collider.bounds.min.z+(thermalBounds.collider.bounds.extents.z*0.5f), thermalBounds.collider.bounds.max.z-(thermalBounds.collider.bounds.extents.z*0.5f));
				 randPos = new Vector3(randX, 500.0f,randZs);
			}

			landingPadInstance = GameObject.Instantiate(landingPadPrefab,randPos,Quaternion.identity) as GameObject;
		}


	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
}
