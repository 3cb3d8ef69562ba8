/*
 * Returns the water flow at the flow point nearest the player, a direction times a strength,
 * searching again only every few calls and caching the result.
 */
using UnityEngine;

public class FlowManager : MonoBehaviour {
	
	public GameObject[] flowPoints;
	private int noofFlowPoints;
	private int intervalCounter = 0;
	public int flowUpdateInterval = 5;
	private Vector3 flow = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		flowPoints = GameObject.FindGameObjectsWithTag("FlowPoint"); 
		noofFlowPoints = flowPoints.Length;
	}
	
	void Update() 
	{

	}
	
	
	
	public Vector3 ReturnFlow(Vector3 playerPos)
	{
		// Points 10000 or more away are never chosen; if none is closer, point 0 is used.
		float distanceFromPlayer = 10000;
		int currentFlowPoint = 0;
		
		intervalCounter++;
		// With interval 5 the counter reaches 6 on every sixth call, so flow stays zero for the
		// first five calls.
		if(intervalCounter > flowUpdateInterval)
		{
			intervalCounter = 0;
			for(int i = 0; i < noofFlowPoints;i++)
			{
				if (Vector3.Distance(flowPoints[i].transform.position,playerPos) < distanceFromPlayer)
				{
					distanceFromPlayer = Vector3.Distance(flowPoints[i].transform.position,playerPos);
					currentFlowPoint = i;
				}
			}
			
			FlowPoint flowPoint = flowPoints[currentFlowPoint].GetComponent<FlowPoint>();
			flow = flowPoint.transform.forward * flowPoint.flowStrength;
		}
		
		return flow;
	}
}
