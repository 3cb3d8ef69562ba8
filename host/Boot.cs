// The start: plays Unity's part in loading the game. Builds the boot level ("Loader") with the OverController
// object and the prefabs its inspector links hold, as the scene and the project's assets would.
using System;
using System.IO;
using UnityEngine;

public static class Boot
{
	public static GameObject overController;

	// Resets the engine stand-in and builds the boot level; the first frames then load MainMenu.
	public static OverController Start()
	{
		UnityHost.Reset();
		UnityHost.LoadLevelList(Path.Combine(AppContext.BaseDirectory, "Levels.txt"));

		overController = new GameObject("OverController");
		overController.active = false;
		OverController controller = overController.AddComponent<OverController>();
		OvercontrollerGUI gui = overController.AddComponent<OvercontrollerGUI>();
		overController.AddComponent<AudioSource>();

		controller.gameController = GameControllerPrefab();
		controller.playerDummy = UnityHost.Prefab(() => Scout("PlayerDummy", "Scout_M"));
		controller.playerDummyFemale = UnityHost.Prefab(() => Scout("PlayerDummyFemale", "Scout_F"));
		controller.blankCameraPrefab = UnityHost.Prefab(() => new GameObject("BlankCamera", typeof(Camera))).GetComponent<Camera>();

		gui.sdSkinColourPicker = gui.hdSkinColourPicker = Picker("SkinColourPicker");
		gui.sdHairColourPicker = gui.hdHairColourPicker = Picker("HairColourPicker");
		gui.sdNeckerColourPicker = gui.hdNeckerColourPicker = Picker("NeckerColourPicker");

		overController.active = true;
		return controller;
	}

	// A blank placeholder for the colour picker art.
	static Texture2D Picker(string name) => new Texture2D(380, 380) { name = name };

	// A scout model: the mesh child carries four materials (body, skin, hair, necker); the head bone beside it.
	static GameObject Scout(string name, string meshName)
	{
		var scout = new GameObject(name);
		var mesh = new GameObject(meshName, typeof(MeshRenderer));
		mesh.renderer.sharedMaterials = new[] { new Material(), new Material(), new Material(), new Material() };
		mesh.transform.parent = scout.transform;
		new GameObject("Bip001 HeadNub").transform.parent = scout.transform;
		return scout;
	}

	static GameObject Player(string meshName)
	{
		GameObject player = Scout("Player", meshName);
		player.tag = "Player";
		player.AddComponent<Player>();
		player.AddComponent<CapsuleCollider>();
		Rigidbody body = player.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		return player;
	}

	static GameObject MainCamera()
	{
		var camera = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource), typeof(GameCamera)) { tag = "MainCamera" };
		// down the right edge of the screen, clear of the GUI windows' buttons
		HudButton(camera, "InventoryButton", new Vector3(0.78f, 0.36f, 1));
		HudButton(camera, "MapButton", new Vector3(0.78f, 0.18f, 1));
		HudButton(camera, "ItemButton", new Vector3(0.78f, 0, 1));
		HudButton(camera, "Quit", new Vector3(0.78f, -0.18f, 1));
		return camera;
	}

	static void HudButton(GameObject camera, string name, Vector3 localPosition)
	{
		var button = new GameObject(name, typeof(MeshRenderer), typeof(BoxCollider), typeof(Button)) { tag = "Button" };
		button.transform.parent = camera.transform;
		button.transform.localPosition = localPosition;
		button.transform.localScale = Vector3.one * 0.12f;
	}

	static GameObject GameControllerPrefab() => UnityHost.Prefab(() =>
	{
		var go = new GameObject("GameController", typeof(GameController), typeof(ItemManager), typeof(UseableManager),
			typeof(AnimalManager), typeof(QuestManager), typeof(CutsceneManager), typeof(PuzzleManager), typeof(BadgeManager), typeof(myGUI));
		GameController game = go.GetComponent<GameController>();
		game.mainCamera = MainCamera().GetComponent<Camera>();
		game.playerPrefab = Player("Scout_M");
		game.playerPrefabFemale = Player("Scout_F");
		go.GetComponent<ItemManager>().guiManager = go.GetComponent<myGUI>();
		go.GetComponent<myGUI>().itemManager = go.GetComponent<ItemManager>();

		var puzzleCamera = new GameObject("PuzzleCamera", typeof(Camera));
		puzzleCamera.transform.parent = go.transform;
		puzzleCamera.transform.position = new Vector3(0, 500, 0);
		puzzleCamera.transform.eulerAngles = new Vector3(90, 0, 0);
		PuzzleManager puzzles = go.GetComponent<PuzzleManager>();
		puzzles.puzzleCamera = puzzleCamera.GetComponent<Camera>();
		puzzles.closeButtonPrefab = new GameObject("PuzzleClose", typeof(BoxCollider));
		return go;
	});
}
