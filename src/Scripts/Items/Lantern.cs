/*
 * Lantern item that, when first used, spawns a point light and a helmet model that persist across
 * loads, then shows or hides them on later uses. Each frame while equipped, UpdateItem moves the
 * helmet to the head bone and, while in use, moves the light there too. Scenes with a directional
 * light refuse the lantern.
 */
using UnityEngine;

public class Lantern : Item {
	
	public Light pointLight;
	
	private Transform headtransform;
	private Light lightInstance;
	
	public GameObject helmetModelPrefab= null;
	private GameObject helmetModelInstance = null;
	
	public void Use() {
		// A scene that has a directional light blocks the lantern: it is marked unused and no use
		// is spent.
		if(GameObject.Find("Directional light"))
		{
			inUse = false;
			return;
		}
		
		base.Use();
		
		
		// The light and helmet are created only once; later activations re-enable them.
		if(lightInstance == null)
		{
			headtransform = GameObject.Find("Bip001 HeadNub").transform;
			lightInstance = Instantiate(pointLight,Vector3.zero,Quaternion.identity) as Light;
			DontDestroyOnLoad(lightInstance);
			
			helmetModelInstance = Instantiate(helmetModelPrefab,Vector3.zero,Quaternion.identity) as GameObject;
			DontDestroyOnLoad(helmetModelInstance);
		}
		else
		{
			lightInstance.enabled = true;
			helmetModelInstance.renderer.enabled = true;
		}
		
	}
	
	void OnLevelWasLoaded(int level)
	{
		if(GameObject.Find("Directional light"))
		{
			inUse = false;
			if(lightInstance != null)
			{
				inUse = false;
				
			}
		}
	}
	
	public void UpdateItem()
	{
		base.UpdateItem();
		
		if(isEquipped)
		{
			//attach to head
			if(helmetModelInstance != null)
			{
				helmetModelInstance.transform.position = headtransform.position;
				helmetModelInstance.transform.rotation = headtransform.rotation;
			}
		}
		else
		{
			if(helmetModelInstance != null)
			{
				helmetModelInstance.renderer.enabled = false;
			}
		}
		
		// Turning off happens here rather than in Use, so the light goes dark on the first update
		// after the item leaves use.
		if(inUse)
		{
			if(lightInstance != null)
			{
				lightInstance.transform.position = headtransform.position;
			}
		}
		else
		{
			if(lightInstance != null && lightInstance.enabled)
			{
				lightInstance.enabled = false;
				
			}
		}
	}
}
