using UnityEngine;

public class Map : Item {
	
	public string levelName;
	public Texture mapTexture;
	
	/// <summary>
	/// This hides Item.Use. ItemManager reaches it by casting to Map.
	/// </summary>
	public void Use() {
		base.Use();
		
		Debug.Log("Overloaded Use function");
	}
}
