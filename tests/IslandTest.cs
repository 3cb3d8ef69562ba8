using System.Linq;
using UnityEngine;
using Xunit;

// A new game (behind the licence check) in Level0, with the scene content each test builds.
public abstract class IslandTest : GameTest
{
	protected static GameObject Player => GameObject.FindWithTag("Player");
	protected static GameObject Game => GameObject.Find("GameController(Clone)");

	protected void StartIsland(System.Action content, string level = "Level0")
	{
		Scenes.Island(level, content);
		OverController.playerName = "Alex";
		// An empty levelSkip starts in Level0; any other level is skipped to.
		OverController.levelSkip = level == "Level0" ? string.Empty : level;
		overController.NewGameClicked(1);
		Frames(4);
	}

	// An item as a scene or asset object: renderer, collider, the Item script (or a subclass), an icon.
	protected static GameObject MakeItem(string name, int id, System.Type type = null, Vector3? at = null)
	{
		var go = new GameObject(name, typeof(MeshRenderer), typeof(BoxCollider), type ?? typeof(Item)) { tag = "Item" };
		Item item = go.GetComponent<Item>();
		item.itemName = name;
		item.itemID = id;
		item.itemTypeClass = name;
		// Icon names come from the item name ("Rope" gives "RopeIcon" and "RopeSelected"), which
		// ClickIcon looks up.
		item.iconTexture = new Texture { name = name + "Icon" };
		item.iconTextureSelected = new Texture { name = name + "Selected" };
		go.transform.position = at ?? Vector3.zero;
		return go;
	}
	// An item prefab, registered in Resources under its name as the project's item assets are.
	protected static GameObject ItemPrefab(string name, System.Type type = null)
	{
		GameObject prefab = UnityHost.Prefab(() => MakeItem(name, -1, type));
		// Registered under its bare name, the same name Give passes to SetInventory.
		UnityHost.AddResource(name, prefab);
		return prefab;
	}

	/// <summary>
	/// The g &amp;&amp; test skips empty or destroyed inventory slots.
	/// </summary>
	protected static GameObject Held(string name) => ItemManager.InventoryPanel.FirstOrDefault(g => g && g.GetComponent<Item>().itemName == name);

	protected void Give(GameObject prefab)
	{
		Game.GetComponent<ItemManager>().SetInventory(new[] { prefab.name });
	}

	protected static void OpenInventory() => Tap(GameObject.Find("InventoryButton"));
	protected static void ClickIcon(string textureName)
	{
		// First throws when no drawn control has this icon.
		GUIControl c = UnityHost.Controls.First(k => k.image == textureName);
		ClickAt(c.rect.x + c.rect.width / 2, c.rect.y + c.rect.height / 2);
	}
	protected static bool ShowsMessage(string text) => UnityHost.Controls.Any(c => c.text.Contains(text));
}
