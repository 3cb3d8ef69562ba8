/*
 * Draws the fishing line from the rod tip to the float as ten LineRenderer points, dropped by the
 * current slack and kept from going below the water surface. ToggleLine shows or hides the line
 * and restores full slack. TakeUpSlack is polled by Fisherman while reeling and reports true once
 * the line is taut.
 */
using UnityEngine;

public class FishingRod : MonoBehaviour {

	private LineRenderer fishingLine;
	private Transform attachPoint;
	private Transform floatPosition;

	private int noofLinSegments = 10;

	public GameObject debugSphere;

	public float slack = 1f;

	// Use this for initialization
	void Start () {
		fishingLine = GameObject.Find("attach").GetComponent<LineRenderer>();
		attachPoint = GameObject.Find("attach").transform;
		floatPosition = GameObject.Find("Float").transform;

		ToggleLine();
	}
	
	// Update is called once per frame
	void Update () {
		if(fishingLine != null){
			Vector3 diff = floatPosition.position - attachPoint.position;
			// Dividing by segments - 1 makes point 9 fall exactly on the float's horizontal
			// position.
			Vector3 step = diff/(noofLinSegments-1);
			Vector3 pos;
			int atFloor = 0;
			for(int i=0; i<noofLinSegments; i++){
				pos = attachPoint.position + step * i;

				// With slack 1, the ten points drop 0,1,2,3,4 and then 5,4,3,2,1 units, giving a
				// sag that is deepest in the middle.
				if(i < noofLinSegments/2){
					pos.y -= (i)*slack;
				}
				else {
					pos.y -= (noofLinSegments/2 - atFloor)*slack;
					atFloor ++;
				}
				if(pos.y < Float.waterLevel.position.y){
					pos.y = Float.waterLevel.position.y;
				}
				fishingLine.SetPosition(i,pos);
			}
		}
	}

	public void ToggleLine(){
		fishingLine.enabled = !fishingLine.enabled;
		slack = 1f;
	}

	public bool TakeUpSlack(){
		// Slack falls by 0.5 per second, so a full slack of 1 is taken up in about two seconds.
		slack -= Time.deltaTime * 0.5f;

		if(slack <= 0f){
			slack = 0f;
			return true;
		}
		return false;
	}
}
