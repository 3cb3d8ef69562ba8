using UnityEngine;

/// <summary>
/// Counts itself once when the board or kayak first passes through.
/// </summary>
public class BoardingGate : MonoBehaviour {

    bool gateHit = false;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //Trigger for a Hit. Trigger on the Player collider
    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.name);
        if (other.name == "Board" || other.name == "Kayak")
        {
            // gateHit keeps repeated entries from counting this gate twice.
            if (gateHit == false)
            {
                gateHit = true;
                Messenger<int>.Broadcast("gate hit", 1);
            }
        }
    }
}
