using UnityEngine;

/// <summary>
/// Destroys its own object once the accumulated time exceeds fireLifeSpan seconds; with the default
/// 5 that is about 5 s after it starts.
/// </summary>
public class FireScript : MonoBehaviour {
	
	private float fireTimer;
	public float fireLifeSpan = 5;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		fireTimer += Time.deltaTime;
		
		if(fireTimer > fireLifeSpan){
			Destroy(gameObject);
		}
	}
}
