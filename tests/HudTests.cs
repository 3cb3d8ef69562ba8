/*
 * Checks the island HUD in Level0: the map button, timed event messages and tutorials, the quit
 * dialog, the logbook round trip and badge counting. Each test starts a new island game through
 * StartIsland. It then taps scene buttons, clicks GUI controls or broadcasts Messenger events, and
 * reads back the drawn controls, the pause flag, the position and saved strings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests : IslandTest
{
	[Fact]
	public void TheMapButtonTogglesTheLevelsMapFromResources()
	{
		// A texture under Maps/Level0 in Resources gives the level a map; without one, the next
		// test expects the button hidden and its collider off.
		UnityHost.AddResource("Maps/Level0", new Texture2D(8, 8) { name = "Level0Map" });
		StartIsland(null);
		GameObject mapButton = GameObject.Find("MapButton");
		Assert.True(mapButton.renderer.enabled);
		Tap(mapButton);
		Assert.Contains(UnityHost.Controls, c => c.image == "Level0Map");
		// Player movement stays paused while the map is open.
		Assert.True(global::Player.pausePlayerMovement);
		Tap(mapButton);
		Assert.DoesNotContain(UnityHost.Controls, c => c.image == "Level0Map");
	}

	[Fact]
	public void ALevelWithoutAMapHidesTheMapButton()
	{
		StartIsland(null);
		Assert.False(GameObject.Find("MapButton").renderer.enabled);
		Assert.False(GameObject.Find("MapButton").collider.enabled);
	}

	[Fact]
	public void MessagesTimeOutAndTutorialsWaitForNext()
	{
		StartIsland(null);
		Messenger<string>.Broadcast("event message", "Short news");
		Frames(1);
		Assert.True(Shows("Short news"));
		// The short message must be gone after 5.2 seconds, while the longer tutorial text is
		// still up after 6 and closes only on NEXT >.
		Seconds(5.2f);
		Assert.False(Shows("Short news"));

		string tutorial = "Tap anywhere on the ground to walk there, tap things to look at them, and open the inventory.";
		Messenger<string>.Broadcast("event message", tutorial);
		Seconds(6);
		Assert.True(Shows("Tutorial") && Shows(tutorial));
		Click("NEXT >");
		Assert.False(Shows(tutorial));
	}

	[Fact]
	public void TheQuitDialogResumes()
	{
		StartIsland(null);
		Vector3 stood = Player.transform.position;
		Tap(GameObject.Find("Quit"));
		Assert.True(Shows("Are You Sure?"));
		Assert.True(global::Player.pausePlayerMovement);
		Click("< RESUME");
		Assert.False(Shows("Are You Sure?"));
		Assert.False(global::Player.pausePlayerMovement);
		Seconds(1);
		// Resuming must not walk the player anywhere: the position a second later equals the one
		// before the tap.
		Assert.Equal(stood, Player.transform.position);
		Assert.Equal("Level0", Application.loadedLevelName);
	}

	[Fact]
	public void TheLogbookShowsCompletedQuestsAndReturnsToTheSamePlace()
	{
		UnityHost.SetLevelContent("Log_Book", () => new GameObject("LogBook", typeof(LogBook)));
		StartIsland(null);
		Messenger<int, string>.Broadcast("quest completed", 1, "Build a shelter");
		// A spot away from the spawn, to check that the logbook brings the player back to it.
		Player.transform.position = new Vector3(4, 1, -2);
		OpenInventory();
		Click("Logbook >");
		Frames(2);
		Assert.Equal("Log_Book", Application.loadedLevelName);
		Assert.True(Shows("COMPLETED QUESTS") && Shows("Build a shelter"));
		// The same point the menu tests click to go back.
		ClickAt(45, 545);
		Frames(2);
		Assert.Equal("Level0", Application.loadedLevelName);
		Assert.Equal(new Vector3(4, 1, -2), Player.transform.position);
		Seconds(1);
		// Checked again after a second, so nothing moves the player off the restored spot.
		Assert.Equal(new Vector3(4, 1, -2), Player.transform.position);
	}

	[Fact]
	public void BadgesAreCountedEachTimeTheyAreAwarded()
	{
		StartIsland(null);
		// Two broadcasts of badge 12 must count as 2 in entry 12 of the badge string.
		Messenger<int>.Broadcast("badge awarded", 12);
		Messenger<int>.Broadcast("badge awarded", 12);
		Assert.Equal("2", Game.GetComponent<BadgeManager>().ReturnBadgesString().Split(',')[12]);
	}
}
