/*
 * Covers the main menu at boot: the licence gate on PLAY GAME, the console host's command parsing,
 * the Scouts and credits pages, profile slots named from saves, the play and course menus,
 * customisation and the empty-name guard. Menus are reached either by clicking labels or by
 * setting menu.menuMode directly to the mode numbers below. PlayerPrefs keys written before a
 * click are what the menus read back, and ClickAt(45, 545) returns from each sub page.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// menuMode values that open these screens directly.
	/// </summary>
	const int ProfileSelect = 6, Play = 5, ProfileEdit = 10;

	[Fact]
	public void BootShowsTheMainMenuAndTheLicenceRefusalKeepsPlayClosed()
	{
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(Shows("SCOUTS") && Shows("CREDITS") && Shows("UNLICENSED"));
		Click("PLAY GAME");
		// Unlicensed, PLAY GAME leaves the profile list closed.
		Assert.False(Shows("CHOOSE PROFILE"));
		Assert.True(Shows("UNLICENSED"));
	}

	[Fact]
	public void TheHostAnswersACommandWithABadNumberWithItsCommandsAndGoesOn()
	{
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		// Two lines with non-number arguments, each answered with the command list, then a click
		// and quit that still run.
		Console.SetIn(new StringReader("axis Horizontal left\nwait soon\nclick CREDITS\nquit\n"));
		try { Program.Main(); }
		finally { Console.SetOut(console); }
		Assert.Equal(2, output.ToString().Split("? commands").Length - 1);
		Assert.Contains("Label \"CREDITS\"", output.ToString());
	}

	[Fact]
	public void ScoutsPageOpensItsFourLinksAndGoesBack()
	{
		Click("SCOUTS");
		// Each link click logs one OpenURL line, four in all.
		foreach (string link in new[] { "JOIN THE ADVENTURE.", "VOLUNTEER", "DONATE", "THINK YOU KNOW SCOUTING?" }) Click(link);
		string[] opened = UnityHost.Log.Where(l => l.StartsWith("OpenURL: ")).ToArray();
		Assert.Equal(4, opened.Length);
		Assert.Contains("OpenURL: https://members.pinecrest-youth.example/donate/", opened);
		ClickAt(45, 545);
		Assert.True(Shows("SCOUTS") && Shows("CREDITS"));
	}

	[Fact]
	public void CreditsPageShowsTheCreditsAndBack()
	{
		Click("CREDITS");
		Assert.True(Shows("SECRET ISLAND ADVENTURE"));
		Assert.False(Shows("SCOUTS"));
		ClickAt(45, 545);
		Assert.True(Shows("SCOUTS"));
	}

	[Fact]
	public void ProfileSelectNamesSlotsFromSavesAndLoadsTheSavedOne()
	{
		PlayerPrefs.SetString("playerName2", "Robin");
		// Only slot 2 has a saved name, so slots 1 and 3 keep their PROFILE n labels.
		PlayerPrefs.SetString("level2", "Level1_1");
		menu.menuMode = ProfileSelect;
		Frames(1);
		Assert.True(Shows("PROFILE 1 >") && Shows("Robin >") && Shows("PROFILE 3 >"));
		Click("Robin >");
		Assert.Equal(2, OverController.currentSaveSlot);
		Assert.Equal("Robin", overController.loadedPlayerName);
		Assert.True(Shows("MAIN GAME >"));
	}

	[Fact]
	public void PlayMenuOpensCustomisationAndCourseMenusWithLastTimes()
	{
		OverController.currentSaveSlot = 1;
		// Slot 1's board time must show with two decimals, as Last Time: 42.50.
		PlayerPrefs.SetFloat("boardTime1", 42.5f);
		menu.menuMode = Play;
		Frames(1);
		Click("MOUNTAIN BOARD >");
		Assert.True(Shows("TRACK 1 >") && Shows("Last Time: 42.50"));
		ClickAt(45, 545);
		Click("MAIN GAME >");
		Assert.Equal(ProfileEdit, menu.menuMode);
		Assert.True(overController.playerDummyInstance);
		// Opening customisation spawns the player dummy and enables DummyLight, which the main
		// menu level creates disabled.
		Assert.True(GameObject.Find("DummyLight").GetComponent<Light>().enabled);
	}

	[Fact]
	public void CourseButtonStartsTheMiniGameThroughTheTransition()
	{
		menu.menuMode = Play;
		Frames(1);
		Click("KAYAK >");
		Click("COURSE 1 >");
		Frames(3);
		Assert.Equal("Level_kayak1", Application.loadedLevelName);
		Assert.Contains("Over controller on level loaded = 14", UnityHost.Log);
		Assert.Equal(GameController.GAME_MODE_KAYAK, GameController.gameMode);
	}

	[Fact]
	public void CustomisationTakesTheNameGenderAndPickedColours()
	{
		menu.menuMode = ProfileEdit;
		Frames(1);
		ClickField();
		UnityHost.Type("Alex");
		Frames(1);
		Assert.Equal("Alex", OverController.playerName);
		Click("FEMALE");
		Assert.Equal("Scout_F", OverController.playerMeshName);
		Frames(1);
		Assert.Equal("PlayerDummyFemale(Clone)", overController.playerDummyInstance.name);

		Click("SKIN");
		Texture2D picker = menu.hdSkinColourPicker;
		// The click at (442 + 100, 108 + 50) is paired with pixel (100, 380 - 50), so texture rows
		// count up while screen y counts down.
		picker.SetPixel(100, 380 - 50, new Color(0.9f, 0.1f, 0.4f));
		ClickAt(442 + 100, 108 + 50);
		Color skin = overController.playerDummyInstance.transform.Find("Scout_F").renderer.materials[1].color;
		Assert.Equal(0.9f, skin.r, 3);
		// The picked colour must also reach OverController.playerColour.
		Assert.Equal(0.4f, OverController.playerColour.b, 3);
	}

	[Fact]
	public void NewGameWithAnEmptyNameDoesNothing()
	{
		PlayerPrefs.SetString("playerName1", "Sam");
		OpenProfile("Sam >");
		Click("MAIN GAME >");
		ClickField();
		// An empty name; NEW GAME must then stay on the main menu and leave slot 1's saved name
		// unchanged.
		UnityHost.Type("");
		Frames(1);
		Click("NEW GAME");
		Frames(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("Sam", PlayerPrefs.GetString("playerName1"));
	}
}
