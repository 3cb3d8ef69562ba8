/*
 * Data for one puzzle, read by other code: part and state counts, correct codes, part prefabs and
 * layout offsets. PuzzleCompleted only sets solved and logs, and the loading flag goes only into
 * the log.
 */
using UnityEngine;

public class Puzzle : MonoBehaviour {

	public int puzzleID = -1;
	public int noofParts = 1;
	public int noofStates = -1;
	public int[] statesArray;
	public int[] correctCodes;
	public float partWidth = 1;
	public float positionYOffset;
	public float backgroundOffset;
	public bool repeatPart;
	public GameObject[] puzzlePartPrefabs;
	public GameObject puzzleBGPrefab;
	public bool solved;
	
	//solved puzzles are not opened again
	public void PuzzleCompleted(bool loading)
	{
		solved = true;
		Debug.Log("Puzzle completed " + puzzleID + " loading = " + loading);
	}
}
