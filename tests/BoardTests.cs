using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : MiniGameTest
{
	public BoardTests() => UnityHost.SetLevelContent("level_skate1", () =>
	{
		// The board is built elsewhere at (5, 0.2, -9). Play expects it within 0.05 of this Start
		// point, so loading the level must move it here.
		new GameObject("Start").transform.position = new Vector3(0, 0.2f, 0);
		// The ground's top face is at y = 0 (centre -0.5, height 1), and it runs from z = -100 to
		// z = 300.
		Box("MB_collision", new Vector3(0, -0.5f, 100), new Vector3(20, 1, 400));
		GameObject board = Box("Board", new Vector3(5, 0.2f, -9), new Vector3(1, 0.4f, 2), false, typeof(Rigidbody), typeof(AudioSource), typeof(Board));
		Child(board, "Dust", Vector3.zero, typeof(ParticleEmitter));
		GameObject wheels = Child(board, "WheelColliders", Vector3.zero, typeof(AudioSource));
		// Four wheel colliders of radius 0.2, set 0.1 below the board's pivot.
		foreach (string wheel in new[] { "BackleftWheelCollider", "BackRightWheelCollider", "FrontRightWheelCollider", "FrontLeftWheelCollider" })
			Child(wheels, wheel, new Vector3(0, -0.1f, 0), typeof(WheelCollider)).GetComponent<WheelCollider>().radius = 0.2f;
		Board script = board.GetComponent<Board>();
		script.deck = new GameObject("Deck");
		// One prefab serves as both the boy and the girl, so the profile's gender makes no
		// difference to these tests.
		script.playerBoyPrefab = script.playerGirlPrefab = UnityHost.Prefab(() => Box("Boarder", Vector3.zero, new Vector3(0.5f, 1.6f, 0.5f), false, typeof(Animation)));
		// With this centre the 1.6-tall box spans 0.3 to 1.9 above the boarder's pivot.
		script.playerBoyPrefab.GetComponent<BoxCollider>().center = new Vector3(0, 1.1f, 0);
		script.timeText = Text("TimeText");
		script.raceTimeText = Text("RaceTime");
		script.startNumbers = StartNumbers();
		var gates = new GameObject("GateManager", typeof(BoardingGateManager));
		gates.GetComponent<BoardingGateManager>().easyGatePrefab = GatePrefab("BoardingGate");
		gates.GetComponent<BoardingGateManager>().gateText = Text("GateText");
		// Two gate points lie on the straight line x = 0 and one lies off it at x = 8. A straight
		// run clears 2 of 3, which gives "2/3 Gates Cleared." and the penalty the first test
		// checks.
		GatePoint("EasyGatePoint", new Vector3(0, 0, 20));
		GatePoint("EasyGatePoint", new Vector3(0, 0, 40));
		GatePoint("EasyGatePoint", new Vector3(8, 0, 30));
		new GameObject("BadgeSound", typeof(AudioSource));
		new GameObject("BoardProjector");
		// A finish trigger across the track at z = 60, 20 wide and 30 tall.
		Box("Finish", new Vector3(0, 2, 60), new Vector3(20, 30, 1), true, typeof(Finish));
	});

	void Play()
	{
		Launch("MOUNTAIN BOARD >", "TRACK 1 >");
		Assert.Equal("level_skate1", Application.loadedLevelName);
		Assert.Equal(GameController.GAME_MODE_BOARDING, GameController.gameMode);
		Assert.True((GameObject.Find("Board").transform.position - new Vector3(0, 0.2f, 0)).magnitude < 0.05f);
		Assert.Equal("Board", Camera.main.GetComponent<GameCamera>().playerTransform.name);
		Click("PLAY >");
	}

	[Fact]
	public void TheBoardCountsDownJumpsDownTheTrackThroughGatesAndSavesItsTime()
	{
		Play();
		Seconds(1.5f);
		Assert.Contains(UnityHost.GUITextsShown, t => t.name == "TimeText");
		Seconds(2);
		Hold("space", 0.7f);
		Seconds(8);
		GUIText result = GameObject.Find("TimeText").GetComponent<GUIText>();
		Assert.Contains("5 second penalty", result.text);
		Assert.Equal("2/3 Gates Cleared.", GameObject.Find("GateText").GetComponent<GUIText>().text);
		float time = PlayerPrefs.GetFloat("boardTime1");
		Assert.InRange(time, 10, 15);
		Assert.Equal(time, PlayerPrefs.GetFloat("lastTime"));
		Assert.Equal("2", Game.GetComponent<BadgeManager>().ReturnBadgesString().Split(',')[31]);
		Assert.Equal(1, OverController.boardingUnlocked);
		Assert.True(Shows("WELL DONE!"));
		NoScriptErrors();
		Click("RETRY");
		Frames(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TwoFingersSteerAndBoostTogether()
	{
		Play();
		Seconds(3.2f);
		GameObject boost = ScreenButton("BoardBoost", new Vector3(0.5f, 0, 1));
		GameObject left = ScreenButton("BoardLeft", new Vector3(-0.5f, 0, 1));
		float heading = GameObject.Find("Board").transform.eulerAngles.y;
		// Both fingers are down in the same frame, so the boost and the left turn must each act on
		// it.
		UnityHost.SetTouches(Finger(left), Finger(boost));
		Frames(1);
		Assert.Equal(Board.MovementState.Jump, GameObject.Find("Board").GetComponent<Board>().movementState);
		Seconds(0.5f);
		UnityHost.SetTouches();
		// The headings must differ at one decimal place.
		Assert.NotEqual(heading, GameObject.Find("Board").transform.eulerAngles.y, 1);
	}

	[Fact]
	public void AStoppedBoarderFallsOffAndRespawnsAtTheNearestGate()
	{
		Play();
		Seconds(3.2f);
		// This is read once the countdown is over. Its z must still be 0 to two places, so the
		// board has not moved while counting down.
		Vector3 start = GameObject.Find("Board").transform.position;
		Seconds(5.2f);
		// After 5.2 more seconds the board has stopped, and the camera follows the thrown-off
		// boarder clone, which has a rigidbody.
		Assert.Equal("Boarder(Clone)", Camera.main.GetComponent<GameCamera>().playerTransform.name);
		Assert.NotNull(GameObject.Find("Boarder(Clone)").rigidbody);
		Seconds(1.2f);
		Vector3 respawn = GameObject.Find("Board").transform.position;
		// Only x and z are compared. They match the first EasyGatePoint; the height of the respawn
		// is not checked.
		Assert.Equal(new Vector3(0, 0, 20), new Vector3(respawn.x, 0, respawn.z));
		Assert.Equal("Board", Camera.main.GetComponent<GameCamera>().playerTransform.name);
		Assert.Equal(0, start.z, 2);
	}
}
