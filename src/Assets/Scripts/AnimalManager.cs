/*
 * Keeps an int array set from outside and returns it joined by commas, as in "0,1,0".
 */
using UnityEngine;

public class AnimalManager : MonoBehaviour {

	private int[] destroyedAnimals;
	
	public void SetAnimals(int[] destroyedArray)
	{
		destroyedAnimals = destroyedArray;
	}
	
	public string ReturnDestroyedAnimalsString()
	{
		return string.Join(",", destroyedAnimals);
	}
}
