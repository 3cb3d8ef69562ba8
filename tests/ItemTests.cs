/*
 * Exercises items on the island: pickup, equipping from the inventory, crafting, timed and limited
 * use, the lantern, and removing collected items on reload. Items are built either in the scene
 * through MakeItem or as Resources prefabs through ItemPrefab. SetInventory takes item names, so a
 * prefab is registered before Give or SetInventory names it. Results are read from ItemManager's
 * static equipped item and inventory panel, the ItemButton renderer, myGUI's event text and the
 * item string.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests : IslandTest
{
	[Fact]
	public void TappingAnItemPicksItUpAndTheInventoryEquipsAndUnequipsIt()
	{
		StartIsland(() => MakeItem("Rope", 5, at: new Vector3(-2, 0.5f, 2)));
		Tap(GameObject.Find("Rope"));
		Assert.NotNull(Held("Rope"));
		Assert.True(ShowsMessage("Rope collected."));
		// The item id indexes the comma-separated item string, so entry 5 becomes 1 on pickup.
		Assert.Equal("1", Game.GetComponent<ItemManager>().ReturnItemString().Split(',')[5]);

		OpenInventory();
		Assert.True(Shows("INVENTORY"));
		// An unequipped item draws its Icon texture and an equipped one its Selected texture,
		// which is why clicking RopeSelected unequips the rope.
		ClickIcon("RopeIcon");
		Assert.Equal("Rope", ItemManager.equipedItem.itemName);
		Assert.True(GameObject.Find("ItemButton").renderer.enabled);
		ClickIcon("RopeSelected");
		Assert.Null(ItemManager.equipedItem);
		Assert.False(GameObject.Find("ItemButton").renderer.enabled);
	}

	[Fact]
	public void ItemsThatCraftTogetherMakeTheNewItemAndOthersSaySo()
	{
		StartIsland(null);
		GameObject plank = ItemPrefab("Plank"), rope = ItemPrefab("Rope"), raft = ItemPrefab("Raft"), stone = ItemPrefab("Stone");
		// Crafting is set up in both directions, so either item can be picked first and still make
		// Raft.
		foreach (var (a, b) in new[] { (plank, rope), (rope, plank) })
		{
			Item item = a.GetComponent<Item>();
			item.isCraftable = true;
			item.craftsWith = b.GetComponent<Item>();
			item.craftCreates = raft.GetComponent<Item>();
		}
		Game.GetComponent<ItemManager>().SetInventory(new[] { "Plank", "Rope", "Stone" });
		OpenInventory();
		// With Stone equipped, clicking Plank tries to combine the two; Stone is not craftable, so
		// it reports that it goes with nothing.
		ClickIcon("StoneIcon");
		ClickIcon("PlankIcon");
		Assert.Equal("Stone doesn't seem to go with anything.", Game.GetComponent<myGUI>().eventText);

		// Stone is unequipped first, then Plank is equipped and Rope clicked to combine.
		ClickIcon("StoneSelected");
		ClickIcon("PlankIcon");
		ClickIcon("RopeIcon");
		Assert.Equal("Plank and Rope combined to make Raft", Game.GetComponent<myGUI>().eventText);
		Frames(1);
		// After a frame, Plank and Rope are gone and Raft follows Stone.
		Assert.Equal(new[] { "Stone", "Raft" }, ItemManager.InventoryPanel.Where(g => g).Select(g => g.GetComponent<Item>().itemName));
	}

	[Fact]
	public void TheItemButtonShowsTheCompassAndItsUseTimeRunsOut()
	{
		StartIsland(null);
		GameObject compass = ItemPrefab("Compass", typeof(Compass));
		compass.GetComponent<Item>().useTime = 1;
		Give(compass);
		OpenInventory();
		GUIControl icon = UnityHost.Controls.First(k => k.image == "CompassIcon");
		// Finds the world point behind the compass icon; GUI rects count y from the top, so y is
		// flipped against Screen.height for the ray.
		Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(icon.rect.x + icon.rect.width / 2, Screen.height - icon.rect.y - icon.rect.height / 2, 0)), out RaycastHit behind);
		// A stone there checks that clicking the icon doesn't reach the world: it must not be
		// picked up and the player must not move.
		MakeItem("Stone", 3, at: behind.point);
		Vector3 stood = Player.transform.position;
		ClickIcon("CompassIcon");
		Click("< Resume Game");
		Seconds(1);
		Assert.Null(Held("Stone"));
		Assert.Equal(stood, Player.transform.position);
		Assert.Equal("Compass", ItemManager.equipedItem.itemName);
		Tap(GameObject.Find("ItemButton"));
		Assert.True(myGUI.compassActive);
		Assert.True(ItemManager.equipedItem.inUse);
		// With useTime 1, use has ended after 1.2 seconds and the compass is off.
		Seconds(1.2f);
		Assert.False(ItemManager.equipedItem.inUse);
		Assert.False(myGUI.compassActive);
	}

	[Fact]
	public void AnItemWithLimitedUsesIsUsedUpAndLeavesTheInventory()
	{
		StartIsland(null);
		GameObject flint = ItemPrefab("FlintSteel", typeof(FlintSteel));
		// With noofUses 1, after the second tap and a second of time, the flint is neither
		// equipped nor held.
		flint.GetComponent<Item>().noofUses = 1;
		Give(flint);
		Game.GetComponent<ItemManager>().EquipItem(Held("FlintSteel").GetComponent<Item>());
		Tap(GameObject.Find("ItemButton"));
		Assert.True(ItemManager.equipedItem.inUse);
		Vector3 stood = Player.transform.position;
		Tap(GameObject.Find("ItemButton"));
		Seconds(1);
		Assert.Null(ItemManager.equipedItem);
		Assert.Null(Held("FlintSteel"));
		Assert.Equal(stood, Player.transform.position);
	}

	[Fact]
	public void TheLanternLightsUpExceptInDaylight()
	{
		StartIsland(null);
		GameObject lantern = ItemPrefab("Lantern", typeof(Lantern));
		lantern.GetComponent<Lantern>().pointLight = UnityHost.Prefab(() => new GameObject("PointLight", typeof(Light))).GetComponent<Light>();
		lantern.GetComponent<Lantern>().helmetModelPrefab = UnityHost.Prefab(() => new GameObject("Helmet", typeof(MeshRenderer)));
		Give(lantern);
		Game.GetComponent<ItemManager>().EquipItem(Held("Lantern").GetComponent<Item>());
		Tap(GameObject.Find("ItemButton"));
		Frames(1);
		Light light = GameObject.Find("PointLight(Clone)").GetComponent<Light>();
		Assert.True(light.enabled);
		// The light sits at the player model's Bip001 HeadNub bone.
		Assert.Equal(GameObject.Find("Bip001 HeadNub").transform.position, light.transform.position);

		// With an object named Directional light present, switching the lantern off and on again
		// leaves it not in use.
		new GameObject("Directional light");
		Tap(GameObject.Find("ItemButton"));
		Tap(GameObject.Find("ItemButton"));
		Assert.False(ItemManager.equipedItem.inUse);
	}

	[Fact]
	public void ItemsAlreadyCollectedAreRemovedWhenTheLevelLoads()
	{
		StartIsland(() => { MakeItem("Rope", 5, at: new Vector3(-2, 0.5f, 2)); MakeItem("Axe", 6, at: new Vector3(-3, 0.5f, 2)); });
		// Marking id 5 collected and reloading Level0 removes Rope (id 5) but keeps Axe (id 6).
		Messenger<int>.Broadcast("item collected", 5);
		Application.LoadLevel("Level0");
		Frames(2);
		Assert.Null(GameObject.Find("Rope"));
		Assert.NotNull(GameObject.Find("Axe"));
	}
}
