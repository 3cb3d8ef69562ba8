using UnityEngine;

public class HelpObject : MonoBehaviour {
	
	public string message;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// The object is destroyed on its first trigger contact, so the message is broadcast only once.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		Messenger<string>.Broadcast("event message",message);
		Destroy(gameObject);
	}
}
