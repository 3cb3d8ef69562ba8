/*
 * Lists the non-empty entries of QuestManager.storedQuestsString 30 pixels apart, starting at y
 * 80. A back button loads the level held in GameController's returnLevel.
 */
using UnityEngine;

public class LogBook : MonoBehaviour {

	void OnGUI () {
		GUI.Label(new Rect(40, 20, 400, 40), "COMPLETED QUESTS", "Heading");
		float y = 80;
		foreach (string quest in QuestManager.storedQuestsString)
		{
			if (quest != string.Empty)
			{
				GUI.Label(new Rect(40, y, 600, 30), quest, "Content");
				y += 30;
			}
		}
		if (GUI.Button(new Rect(0, 500, 90, 90), " ", "backButton"))
		{
			Application.LoadLevel(GameObject.Find("GameController(Clone)").GetComponent<GameController>().returnLevel);
		}
	}
}
