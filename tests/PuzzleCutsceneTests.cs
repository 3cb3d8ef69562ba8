using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleCutsceneTests : IslandTest
{
	void Lock() => StartIsland(() =>
	{
		var go = new GameObject("Lock", typeof(BoxCollider), typeof(Puzzle)) { tag = "Puzzle" };
		go.transform.position = new Vector3(-2, 0.5f, 2);
		Puzzle puzzle = go.GetComponent<Puzzle>();
		puzzle.puzzleID = 1;
		puzzle.noofParts = 2;
		puzzle.noofStates = 3;
		puzzle.correctCodes = new[] { 1, 2 };
		puzzle.positionYOffset = 5;
		puzzle.puzzlePartPrefabs = new[] { UnityHost.Prefab(() => new GameObject("Dial", typeof(BoxCollider), typeof(Animation)) { tag = "PuzzlePiece" }) };
		puzzle.puzzleBGPrefab = UnityHost.Prefab(() => new GameObject("LockBackground"));
	});

	// A tap where the puzzle camera sees the object, after the puzzle's tap delay.
	static void PuzzleTap(GameObject target)
	{
		Seconds(0.2f);
		Vector3 p = Game.GetComponent<PuzzleManager>().puzzleCamera.WorldToScreenPoint(target.transform.position);
		ClickAt(p.x, Screen.height - p.y);
	}
	static GameObject[] Pieces => GameObject.FindGameObjectsWithTag("PuzzlePiece").OrderBy(p => p.transform.position.z).ToArray();

	[Fact]
	public void APuzzleOpensTurnsItsPiecesAndIsSolvedByTheRightCode()
	{
		Lock();
		Tap(GameObject.Find("Lock"));
		Assert.True(PuzzleManager.puzzleActive);
		Assert.Equal(2, Pieces.Length);
		GameObject first = Pieces[0], second = Pieces[1];
		PuzzleTap(second);
		Assert.True(second.animation.IsPlaying("1"));
		PuzzleTap(first);
		PuzzleTap(second);
		Frames(1);
		Assert.False(PuzzleManager.puzzleActive);
		Assert.Empty(Pieces);
		Assert.True(GameObject.Find("Lock").GetComponent<Puzzle>().solved);
		Assert.Equal("1", Game.GetComponent<PuzzleManager>().ReturnCompletedPuzzleString().Split(',')[1]);

		Tap(GameObject.Find("Lock"));
		Assert.False(PuzzleManager.puzzleActive);
	}

	[Fact]
	public void ThePuzzleCloseButtonLeavesItUnsolved()
	{
		Lock();
		Tap(GameObject.Find("Lock"));
		PuzzleTap(Pieces[0]);
		Vector3 stood = Player.transform.position;
		PuzzleTap(GameObject.Find("PuzzleClose(Clone)"));
		Frames(1);
		Assert.False(PuzzleManager.puzzleActive);
		Assert.False(global::Player.pausePlayerMovement);
		Assert.False(GameObject.Find("Lock").GetComponent<Puzzle>().solved);
		Seconds(1);
		Assert.Equal(stood, Player.transform.position);
	}

	GameObject map;

	void Intro(bool endGame = false)
	{
		map = ItemPrefab("Map", typeof(Map));
		map.GetComponent<Item>().itemID = 20;
		UnityHost.AddResource("Cutscenes/7/1", new Texture2D(4, 4) { name = "page1" });
		UnityHost.AddResource("Cutscenes/7/2", new Texture2D(4, 4) { name = "page2" });
		StartIsland(() =>
		{
			var go = new GameObject("Intro", typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(Cutscene)) { tag = "Cutscene" };
			Cutscene cutscene = go.GetComponent<Cutscene>();
			cutscene.cutSceneNumber = 7;
			cutscene.cutsceneID = 4;
			cutscene.badgeReward = 9;
			cutscene.endGame = endGame;
			cutscene.giveToPlayer = map;
			cutscene.endSpawnObjects = new[] { UnityHost.Prefab(() => new GameObject("Bridge")) };
			cutscene.spawnOffsets = new[] { Vector3.up };
			cutscene.endDestroyObjects = new[] { new GameObject("Rocks") };
			// linked before it wakes, as the scene holds it
			var trigger = new GameObject("IntroTrigger", typeof(BoxCollider)) { active = false };
			trigger.transform.position = new Vector3(-3, 0.5f, 0);
			trigger.GetComponent<BoxCollider>().isTrigger = true;
			trigger.AddComponent<CutsceneTrigger>().cutsceneToTrigger = cutscene;
			trigger.active = true;
		});
		Tap(GameObject.Find("IntroTrigger"));
		Seconds(1);
	}

	[Fact]
	public void ACutsceneTriggeredByWalkingTurnsPagesOnTapsAndEndsWithItsRewards()
	{
		Intro();
		Assert.True(Cutscene.isPlaying);
		Renderer screen = GameObject.Find("Intro").renderer;
		Assert.Equal("page1", screen.material.mainTexture.name);
		ClickAt(480, 320);
		Assert.Equal("page2", screen.material.mainTexture.name);
		ClickAt(480, 320);
		Frames(1);
		Assert.False(Cutscene.isPlaying);
		Assert.Null(GameObject.Find("Intro"));
		Assert.Null(GameObject.Find("IntroTrigger"));
		Assert.Null(GameObject.Find("Rocks"));
		Assert.Equal(new Vector3(-3, 1.5f, 0), GameObject.Find("Bridge(Clone)").transform.position);
		Assert.NotNull(Held("Map"));
		Assert.Equal("1", Game.GetComponent<BadgeManager>().ReturnBadgesString().Split(',')[9]);

		// saved and resumed standing on the seen trigger's spot: nothing plays and the player walks
		Seconds(1);
		Tap(GameObject.Find("Quit"));
		Click("QUIT & SAVE >");
		OpenProfile("Alex >");
		Click("MAIN GAME >");
		Click("RESUME SAVE GAME");
		Frames(4);
		NoScriptErrors();
		Assert.False(Cutscene.isPlaying);
		Vector3 stood = Player.transform.position;
		ClickAt(300, 450);
		Seconds(1);
		Assert.NotEqual(stood, Player.transform.position);

		Application.LoadLevel("Level0");
		Frames(3);
		Assert.Null(GameObject.Find("Intro"));
		Assert.Null(GameObject.Find("IntroTrigger"));
		Assert.Equal(new Vector3(-3, 1.5f, 0), GameObject.Find("Bridge(Clone)").transform.position);
		Assert.Single(ItemManager.InventoryPanel, g => g && g.name.StartsWith("Map"));
		Assert.Equal("1", Game.GetComponent<BadgeManager>().ReturnBadgesString().Split(',')[9]);
	}

	[Fact]
	public void AnEndGameCutsceneGoesToTheCredits()
	{
		Intro(endGame: true);
		ClickAt(480, 320);
		ClickAt(480, 320);
		Frames(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(Shows("SECRET ISLAND ADVENTURE"));
		Seconds(2);
		NoScriptErrors();
	}
}
