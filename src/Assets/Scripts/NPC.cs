using UnityEngine;

public class NPC : MonoBehaviour {

	public string npcName = "NPC Name";
}
