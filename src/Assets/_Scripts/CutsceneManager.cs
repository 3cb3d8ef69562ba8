/*
 * Keeps a static record of seen cutscenes indexed by cutsceneID, where 1 means seen, and marks
 * entries when any cutscene broadcasts cutscene finished. On start and after every level load, it
 * ends and removes each tagged cutscene that was already seen. The record round-trips through a
 * comma-separated string for saving, and it must be assigned, as SetCutscenes does, with at least
 * totalNoofCutscenes entries before these run.
 */
using UnityEngine;

public class CutsceneManager : MonoBehaviour 
{
	public static int [] playedCutscenes;
	
	public int totalNoofCutscenes;
	// Use this for initialization
	void Start () 
	{
		totalNoofCutscenes = GameObject.Find("OverController").GetComponent<OverController>().totalNoofCutscenes;
		
		Messenger<int>.AddListener("cutscene finished", CutscenePlayed);
		
		CheckIDS();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnLevelWasLoaded(int level)
	{
		CheckIDS();
	}
	
	public void SetCutscenes(int [] playedArray)
	{
		playedCutscenes = playedArray;
		Debug.Log("Array set : " + playedCutscenes[1]);
	}
	
	public string ReturnPlayedCutsceneString()
	{
		string cutsceneString = string.Empty;
		
		Debug.Log (playedCutscenes.Length);
		
		// For the record {1,0,1} this builds "1,0,1," and the trailing comma is then removed.
		for (int i = 0; i < totalNoofCutscenes; i++)
		{
			cutsceneString += playedCutscenes[i] + ",";
		}
		
		if (cutsceneString.Length > 0)
		{
			cutsceneString = cutsceneString.Remove(cutsceneString.Length-1,1);
		}
		
		return cutsceneString;
	}
	
	public void LoadCutsceneStrings(string playedCutsceneString)
	{
		string [] playedCutsceneStrings = playedCutsceneString.Split(new char[1] {','});
		
		for (int i=0; i<totalNoofCutscenes; i++)
		{
			// A field that fails to parse stores 0; the string needs at least totalNoofCutscenes
			// fields.
			int.TryParse(playedCutsceneStrings[i],out playedCutscenes[i]);
		}
	}
	
	void CheckIDS()
	{
		GameObject [] cutscenes = GameObject.FindGameObjectsWithTag("Cutscene");
		foreach (GameObject cutscene in cutscenes)
		{
			Cutscene cs = cutscene.GetComponent<Cutscene>();
			
			if(cs.cutsceneID > -1 && playedCutscenes[cs.cutsceneID] == 1)
			{
				cs.EndCutscene(true);
				Destroy(cs.gameObject);
			}
		}
	}
	
	void CutscenePlayed(int cutsceneID)
	{
		playedCutscenes[cutsceneID] = 1;
		Debug.Log ("cutscene played " + cutsceneID + " = " + playedCutscenes[cutsceneID]);
	}
}
