using System.Linq;
using UnityEngine;
using Xunit;

public class UseableTests : IslandTest
{
	GameObject match, stone, torch;

	static T MakeUseable<T>(string name, int id, Vector3 at) where T : Useable
	{
		var go = new GameObject(name, typeof(MeshRenderer), typeof(BoxCollider), typeof(T)) { tag = "Useable" };
		go.transform.position = at;
		T useable = go.GetComponent<T>();
		useable.useableID = id;
		return useable;
	}

	// Firewood that a match lights: gives a torch (once), burns the stump, awards badge 3, sets flag 4, shows a hidden path.
	void Firewood()
	{
		Useable wood = MakeUseable<Useable>("Firewood", 7, new Vector3(-2, 0.5f, 2));
		wood.activateWith = wood.useWith = match.GetComponent<Item>();
		wood.spawnItem = new[] { torch };
		wood.giveToPlayer = new[] { true };
		wood.uniqueSpawn = new[] { true };
		wood.destroyNamedItem = "Stump";
		wood.badgeReward = 3;
		wood.setGlobalFlagOnComplete = 4;
		wood.flagState = 1;
		new GameObject("Stump");
		wood.activateObject = new GameObject("Path");
		wood.activateObject.active = false;
	}

	void StartWith(System.Action content)
	{
		match = ItemPrefab("Match");
		stone = ItemPrefab("Stone");
		torch = ItemPrefab("Torch");
		torch.GetComponent<Item>().itemID = 12;
		StartIsland(content);
	}

	void Equip(GameObject prefab)
	{
		Give(prefab);
		Item item = Held(prefab.name).GetComponent<Item>();
		item.useWith = item.gameObject;
		Game.GetComponent<ItemManager>().EquipItem(item);
	}

	[Fact]
	public void TheRightItemActivatesAndUsesAUseableWithAllItsResults()
	{
		StartWith(Firewood);
		Tap(GameObject.Find("Firewood"));
		Assert.True(ShowsMessage("It's a Firewood"));
		Assert.False(GameObject.Find("Firewood").GetComponent<Useable>().activated);

		Equip(match);
		Tap(GameObject.Find("Firewood"));
		Frames(2);
		Assert.True(GameObject.Find("Firewood").GetComponent<Useable>().activated);
		Assert.NotNull(Held("Torch"));
		Assert.Null(GameObject.Find("Stump"));
		Assert.NotNull(GameObject.Find("Path"));
		Assert.Equal(1, OverController.globalFlagsArray[4]);
		Assert.Equal("1", Game.GetComponent<BadgeManager>().ReturnBadgesString().Split(',')[3]);
		Assert.Equal("1", Game.GetComponent<UseableManager>().ReturnUsedUseableString().Split(',')[7]);
	}

	[Fact]
	public void AWrongItemDoesNotWorkAndAFarUseableIsOutOfReach()
	{
		StartWith(() => { Firewood(); MakeUseable<Useable>("Boulder", 8, new Vector3(-14, 0.5f, 4)); });
		Equip(stone);
		Tap(GameObject.Find("Firewood"));
		Assert.True(ShowsMessage("Stone doesn't work with Firewood"));
		Assert.False(GameObject.Find("Firewood").GetComponent<Useable>().activated);
		Tap(GameObject.Find("Boulder"));
		Assert.False(ShowsMessage("Boulder"));
	}

	[Fact]
	public void AGateOpensAndClosesOnTaps()
	{
		StartWith(() =>
		{
			Gate gate = MakeUseable<Gate>("Gate", 9, new Vector3(-2, 0.5f, 2));
			gate.activated = true;
			gate.useableTypeClass = "Gate";
			Gate locked = MakeUseable<Gate>("LockedGate", 12, new Vector3(2, 0.5f, 2));
			locked.activated = true;
			locked.useableTypeClass = "Gate";
			locked.useWith = stone.GetComponent<Item>();
			locked.badgeReward = 2;
		});
		Transform gate = GameObject.Find("Gate").transform;
		Assert.Equal(0, gate.localEulerAngles.y, 2);
		Tap(gate.gameObject);
		Assert.Equal(224, gate.localEulerAngles.y, 2);
		Tap(gate.gameObject);
		Assert.Equal(0, gate.localEulerAngles.y, 2);

		// a gate used with its item opens, gives its reward, and is open again when the level loads
		Equip(stone);
		Tap(GameObject.Find("LockedGate"));
		Assert.Equal(224, GameObject.Find("LockedGate").transform.localEulerAngles.y, 2);
		Frames(1);
		Assert.Equal("1", Game.GetComponent<BadgeManager>().ReturnBadgesString().Split(',')[2]);
		Application.LoadLevel("Level0");
		Frames(3);
		Assert.Equal(224, GameObject.Find("LockedGate").transform.localEulerAngles.y, 2);
	}

	[Fact]
	public void AFirePlaceLitWithFlintSpawnsItsFire()
	{
		GameObject flint = null;
		StartWith(() =>
		{
			flint = ItemPrefab("FlintSteel", typeof(FlintSteel));
			FirePlace fire = MakeUseable<FirePlace>("FirePlace", 10, new Vector3(-2, 0.5f, 2));
			fire.useableTypeClass = "FirePlaceLit";
			fire.activated = true;
			fire.useWith = flint.GetComponent<Item>();
			fire.fireParticles = UnityHost.Prefab(() => new GameObject("Embers"));
			fire.spawnItem = new[] { UnityHost.Prefab(() => new GameObject("Flames")) };
			fire.giveToPlayer = fire.uniqueSpawn = new[] { false };
		});
		Assert.NotNull(GameObject.Find("Embers(Clone)"));
		Equip(flint);
		Tap(GameObject.Find("FirePlace"));
		Frames(2);
		Assert.NotNull(GameObject.Find("Flames"));
	}

	[Fact]
	public void UsedAndDestroyedUseablesAreRestoredWhenTheLevelLoadsWithoutRepeatingUniqueSpawns()
	{
		StartWith(() =>
		{
			Firewood();
			Useable shed = MakeUseable<Useable>("Shed", 11, new Vector3(-3, 0.5f, 1));
			shed.activated = shed.destroySelf = shed.destroyPermentantly = true;
		});
		Equip(match);
		Tap(GameObject.Find("Firewood"));
		Frames(2);
		Game.GetComponent<ItemManager>().UnequipItem();
		Tap(GameObject.Find("Shed"));
		Frames(2);
		Assert.Null(GameObject.Find("Shed"));

		Application.LoadLevel("Level0");
		Frames(3);
		Assert.True(GameObject.Find("Firewood").GetComponent<Useable>().activated);
		Assert.Null(GameObject.Find("Stump"));
		Assert.Null(GameObject.Find("Shed"));
		Assert.Single(ItemManager.InventoryPanel, g => g && g.name == "Torch");
		Assert.Equal("1", Game.GetComponent<BadgeManager>().ReturnBadgesString().Split(',')[3]);
	}
}
