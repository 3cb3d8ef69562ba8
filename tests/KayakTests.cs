/*
 * Plays the kayak mini-game on a river built in the constructor, whose builder reads flowStrength
 * and riverFrom each time it runs. Play launches course 1, presses PLAY and waits 3.2 seconds. The
 * tests then drift with the flow, swipe to paddle or hold a touch to turn, and read the position,
 * velocity, GUI texts and saved times. The gate at x 15 lies off the straight line through the
 * other two, so a drift straight down x 0 clears 2 of 3 and earns a penalty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class KayakTests : MiniGameTest
{
	/// <summary>
	/// The water box starts at z riverFrom and runs 400 from there: -200 to 200 by default.
	/// </summary>
	float flowStrength = 2, riverFrom = -200;

	public KayakTests() => UnityHost.SetLevelContent("Level_kayak1", () =>
	{
		new GameObject("Start");
		Box("WaterSource", new Vector3(0, 0, riverFrom + 200), new Vector3(40, 0, 400), true);
		GameObject kayak = Box("Kayak", new Vector3(0, 0, 0), new Vector3(1, 0.5f, 3), false, typeof(Rigidbody), typeof(AudioSource), typeof(Kayak));
		kayak.rigidbody.mass = 4;
		Kayak script = kayak.GetComponent<Kayak>();
		// Four buoyancy points, 1.2 fore and aft, 0.4 to each side and 0.2 below the centre;
		// Float2 and Float3 are the stern pair at z -1.2.
		script.bouyancyPoints = new[] { new Vector3(-0.4f, -0.2f, 1.2f), new Vector3(0.4f, -0.2f, 1.2f), new Vector3(-0.4f, -0.2f, -1.2f), new Vector3(0.4f, -0.2f, -1.2f) }
			.Select((p, i) => Child(kayak, "Float" + i, p).transform).ToArray();
		script.playerGirlPrefab = UnityHost.Prefab(() => new GameObject("PaddlerGirl", typeof(Animation)));
		script.playerBoyPrefab = UnityHost.Prefab(() => new GameObject("PaddlerBoy", typeof(Animation)));
		script.splashEffect = UnityHost.Prefab(() => new GameObject("Splash", typeof(ParticleEmitter))).GetComponent<ParticleEmitter>();
		script.trailparticle = new GameObject("Trail", typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		script.leftSplash = Child(kayak, "LeftSplash", new Vector3(-1, 0, 0));
		script.rightSplash = Child(kayak, "RightSplash", new Vector3(1, 0, 0));
		script.endText = Text("EndText");
		script.raceTimeText = Text("RaceTime");
		script.startNumbers = StartNumbers();
		var gates = new GameObject("GateManager", typeof(BoardingGateManager), typeof(FlowManager));
		gates.GetComponent<BoardingGateManager>().kayakGatePrefab = GatePrefab("KayakGate");
		gates.GetComponent<BoardingGateManager>().gateText = Text("GateText");
		GatePoint("EasyGatePoint", new Vector3(0, 0, 10));
		GatePoint("EasyGatePoint", new Vector3(0, 0, 25));
		GatePoint("EasyGatePoint", new Vector3(15, 0, 18));
		// The single FlowPoint carries the flow: 2 by default, 0 where a test wants still water.
		new GameObject("FlowPoint", typeof(FlowPoint)) { tag = "FlowPoint" }.GetComponent<FlowPoint>().flowStrength = flowStrength;
		new GameObject("BadgeSound", typeof(AudioSource));
		// The finish trigger at z 40 spans the river's width.
		Box("Finish", new Vector3(0, 0, 40), new Vector3(40, 10, 1), true, typeof(Finish));
	});

	void Play()
	{
		Launch("KAYAK >", "COURSE 1 >");
		Assert.Equal("Level_kayak1", Application.loadedLevelName);
		Assert.Equal(GameController.GAME_MODE_KAYAK, GameController.gameMode);
		Click("PLAY >");
		Seconds(3.2f);
	}

	// A finger drawn across the screen from one point to another (screen coordinates, y up), then lifted.
	static void Swipe(Vector2 from, Vector2 to)
	{
		// Began, Moved and the release each get their own frame, so each phase is seen separately.
		UnityHost.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
		Frames(1);
		UnityHost.SetTouches(new Touch { position = to, phase = TouchPhase.Moved });
		Frames(1);
		UnityHost.SetTouches();
		Frames(1);
	}

	static Rigidbody Kayak => GameObject.Find("Kayak").rigidbody;

	[Fact]
	public void TheKayakFloatsDownTheRiverThroughGatesAndSavesItsTime()
	{
		// a boy's profile, as the save of a fresh game leaves it, with no quest progress stored
		PlayerPrefs.SetString("playerName1", "Kim");
		// Gender 1 must spawn the boy paddler.
		PlayerPrefs.SetInt("playerGender1", 1);
		OpenProfile("Kim >");
		Play();
		Assert.NotNull(GameObject.Find("PaddlerBoy(Clone)"));
		Seconds(2);
		// Still afloat after two seconds: the hull is within 1 of the water.
		Assert.InRange(Kayak.position.y, -1, 1);
		Seconds(8);
		// After eight more seconds at flow 2 the race has ended, with a 5 second penalty for the
		// missed gate.
		Assert.Contains("5 second penalty", GameObject.Find("EndText").GetComponent<GUIText>().text);
		Assert.Equal("2/3 Gates Cleared.", GameObject.Find("GateText").GetComponent<GUIText>().text);
		float time = PlayerPrefs.GetFloat("kayakTime1");
		Assert.InRange(time, 6, 20);
		Assert.Equal(time, PlayerPrefs.GetFloat("lastTime"));
		// Finishing sets global flag 2 and badge entry 16 to 1.
		Assert.Equal(1, OverController.globalFlagsArray[2]);
		Assert.Equal("1", Game.GetComponent<BadgeManager>().ReturnBadgesString().Split(',')[16]);
		NoScriptErrors();
		Click("RETRY");
		Frames(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheSternOfAKayakPastTheWaterIsNotBuoyed()
	{
		flowStrength = 0;
		riverFrom = 0;
		Play();
		// With riverFrom 0, the water starts at z 0, so the stern points at z -1.2 are outside it
		// and must sink below -0.6.
		float stern = Kayak.transform.Find("Float2").position.y;
		Assert.True(stern < -0.6f, "the stern is held up at " + stern);
	}

	[Fact]
	public void SwipesPaddleForwardAndBackAndAHoldTurns()
	{
		flowStrength = 0;
		Play();
		// A downward swipe (y from 450 to 150) paddles forward.
		Swipe(new Vector2(200, 450), new Vector2(200, 150));
		Seconds(1.2f);
		float forward = Kayak.velocity.z;
		Assert.True(forward > 0.5f, "forward speed " + forward);

		// An upward swipe on the right must cut the forward speed by more than 0.2.
		Swipe(new Vector2(700, 150), new Vector2(700, 450));
		Seconds(1.2f);
		Assert.True(Kayak.velocity.z < forward - 0.2f, "after back paddle " + Kayak.velocity.z);

		float heading = Kayak.transform.eulerAngles.y;
		// A stationary touch held for 2 seconds at the left edge must change the heading.
		UnityHost.SetTouches(new Touch { position = new Vector2(100, 300), phase = TouchPhase.Stationary });
		Seconds(2);
		UnityHost.SetTouches();
		Frames(1);
		Assert.NotEqual(heading, Kayak.transform.eulerAngles.y, 1);

		// after the hold, a swipe is a swipe again
		float before = Kayak.velocity.magnitude;
		Swipe(new Vector2(200, 450), new Vector2(200, 150));
		Seconds(0.5f);
		// The speed must rise by more than 0.3 within half a second, so the hold left nothing that
		// swallows the next swipe.
		Assert.True(Kayak.velocity.magnitude > before + 0.3f, "after the hold " + before + " -> " + Kayak.velocity.magnitude);
	}
}
