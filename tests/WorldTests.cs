/*
 * Starts an island scene with trigger objects placed around the player, walks the player into them
 * by tapping, and checks the outcome. The cases cover doors that load a level and place the player
 * at a named spawn, doors held shut by item or inventory requirements, objects shown or removed by
 * global flag state, and messages from a global trigger and a help object that appear only once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : IslandTest
{
	/// <summary>
	/// Creates a named object with a trigger BoxCollider and the given component at a position. It
	/// returns that component so the test can set its fields.
	/// </summary>
	static T Trigger<T>(string name, Vector3 at) where T : Component
	{
		var go = new GameObject(name, typeof(BoxCollider), typeof(T));
		go.transform.position = at;
		go.GetComponent<BoxCollider>().isTrigger = true;
		return go.GetComponent<T>();
	}

	/// <summary>
	/// Taps the named object, then waits 1.2 seconds for the walk and the trigger to play out.
	/// </summary>
	static void WalkInto(string name)
	{
		Tap(GameObject.Find(name));
		Seconds(1.2f);
	}

	[Fact]
	public void ADoorLoadsItsLevelWithThePlayerAtItsSpawn()
	{
		// Level1_1's content adds the spawn point the door names. Its position, 10,1,10, is where
		// the player must arrive.
		Scenes.Island("Level1_1", () =>
		{
			var spawn = new GameObject("CaveSpawn");
			spawn.transform.position = new Vector3(10, 1, 10);
			spawn.transform.eulerAngles = new Vector3(0, 40, 0);
		});
		StartIsland(() =>
		{
			DoorScript door = Trigger<DoorScript>("CaveDoor", new Vector3(-3, 1, 0));
			door.levelToLoad = "Level1_1";
			door.destinationSpawn = "CaveSpawn";
		});
		WalkInto("CaveDoor");
		Frames(3);
		Assert.Equal("Level1_1", Application.loadedLevelName);
		Assert.Equal(new Vector3(10, 1, 10), Player.transform.position);
		// With the compass on, the next frame must log the player's yaw, and the value must match
		// the transform.
		myGUI.compassActive = true;
		Frames(1);
		Assert.Equal("Player Angle = " + Player.transform.eulerAngles.y, UnityHost.Log.Last(l => l.StartsWith("Player Angle")));
	}

	[Fact]
	public void LockedDoorsStayShutAndFlagGatedObjectsShowOnlyInTheirState()
	{
		GameObject key = ItemPrefab("Key"), rope = ItemPrefab("Rope");
		StartIsland(() =>
		{
			DoorScript gate = Trigger<DoorScript>("Gate", new Vector3(-3, 1, 0));
			gate.levelToLoad = "Level1_1";
			gate.itemRequirment = key.GetComponent<Item>();
			gate.lockedString = "Hold the key";
			DoorScript bridge = Trigger<DoorScript>("Bridge", new Vector3(0, 1, -3));
			bridge.levelToLoad = "Level1_1";
			bridge.inventoryRequirment = rope.GetComponent<Item>();
			bridge.inveReqObjectInScene = "Troll";
			bridge.lockedString = "The troll wants rope";
			new GameObject("Troll");
			// The tunnel carries global flag 3, and the sign has flag 3 with state 0. The test
			// expects the tunnel to be gone at start while the sign stays.
			Trigger<DoorScript>("Tunnel", new Vector3(3, 1, 0)).globalFlag = 3;
			var sign = new GameObject("Sign", typeof(GlobalFlagActivation));
			sign.GetComponent<GlobalFlagActivation>().globalFlag = 3;
			sign.GetComponent<GlobalFlagActivation>().globalFlagState = 0;
		});
		Assert.Null(GameObject.Find("Tunnel"));
		Assert.NotNull(GameObject.Find("Sign"));
		WalkInto("Gate");
		Assert.True(ShowsMessage("Hold the key"));
		WalkInto("Bridge");
		Assert.True(ShowsMessage("The troll wants rope"));
		// Neither locked door loads its level: three frames later the island, Level0, is still the
		// loaded level.
		Frames(3);
		Assert.Equal("Level0", Application.loadedLevelName);
	}

	[Fact]
	public void AGlobalTriggerSpeaksAndSetsItsFlagOnceAndAHelpObjectOnce()
	{
		StartIsland(() =>
		{
			GlobalTriggerEvent bell = Trigger<GlobalTriggerEvent>("Bell", new Vector3(-3, 1, 0));
			bell.gameObject.AddComponent<AudioSource>();
			bell.globalFlagID = 2;
			bell.triggerState = 0;
			bell.triggerMessage = "The bell rings";
			// Triggering while flag 2 is in state 0 moves the flag to 1.
			bell.setStateOnTrigger = 1;
			Trigger<HelpObject>("Hint", new Vector3(0, 1, -3)).message = "Tap to walk";
		});
		WalkInto("Bell");
		Assert.True(ShowsMessage("The bell rings"));
		Assert.Equal(1, OverController.globalFlagsArray[2]);
		WalkInto("Hint");
		Assert.True(ShowsMessage("Tap to walk"));
		// The help object is expected to be destroyed once it has shown its message.
		Assert.Null(GameObject.Find("Hint"));
		// Flag 2 is now 1 rather than the trigger's state 0, so a second walk-in is expected to
		// show nothing.
		WalkInto("Bell");
		Assert.False(ShowsMessage("The bell rings"));
	}
}
