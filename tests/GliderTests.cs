/*
 * Flies the hang-glider mini-game over a level built in the constructor, whose builder reads
 * thermals, wind and padAt each time it runs. Fly launches course 1 from the menu and presses
 * PLAY. The tests then let simulated time pass, tap the brake or steer, and read the outcome from
 * on-screen labels, the glider's transform and PlayerPrefs. padAt decides where the End object
 * goes: on the course, far away so the glider crashes, or nowhere, so the landing pad is placed
 * inside the thermal bounds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GliderTests : MiniGameTest
{
	/// <summary>
	/// Zero thermals and zero wind strength by default; only the last test raises them.
	/// </summary>
	int thermals;
	float wind;
	// the course lies clear of the origin, where the hidden player stands
	const float courseX = 10;
	/// <summary>
	/// The end point, 500 up and 209 along the course line x = 10.
	/// </summary>
	static readonly Vector3 padOnCourse = new Vector3(courseX, 500, 209);
	/// <summary>
	/// Null means no End object is built.
	/// </summary>
	Vector3? padAt = padOnCourse;

	public GliderTests() => UnityHost.SetLevelContent("level_glider1", () =>
	{
		new GameObject("Start").transform.position = new Vector3(courseX, 50, 0);
		Box("Terrain", new Vector3(0, -0.5f, 0), new Vector3(2000, 1, 2000));
		GameObject glider = Box("Glider", Vector3.zero, new Vector3(2, 0.5f, 1), false, typeof(Rigidbody), typeof(AudioSource), typeof(LineRenderer), typeof(Animation), typeof(HangGlider));
		// Kinematic, so gravity and collisions don't move the body.
		glider.rigidbody.isKinematic = true;
		HangGlider script = glider.GetComponent<HangGlider>();
		script.maxWindStrength = wind;
		script.speedBarPrefab = UnityHost.Prefab(() => new GameObject("Bar", typeof(MeshRenderer), typeof(Bar)) { tag = "Button" });
		script.directionArrow = new GameObject("Arrow");
		script.timeText = Text("FlightTime");
		script.debugText = Text("Debug");
		new GameObject("GliderProjector", typeof(Projector));
		GameObject brake = Box("Break", Vector3.zero, new Vector3(1, 1, 1), false, typeof(MeshRenderer), typeof(Button));
		brake.tag = "Button";
		brake.transform.parent = glider.transform;
		// The Break button rides on the glider at local (-2, 1, 4), so BrakeOntoThePad can tap it
		// in flight.
		brake.transform.localPosition = new Vector3(-2, 1, 4);
		if (padAt.HasValue) new GameObject("End").transform.position = padAt.Value;
		var manager = new GameObject("ThermalManager", typeof(ThermalManager)).GetComponent<ThermalManager>();
		manager.noofThermals = thermals;
		// A tiny box at (10, 0, 30); with no End, the last test expects the pad within 0.005 of it
		// in x and z.
		manager.thermalBounds = Box("ThermalBounds", new Vector3(courseX, 0, 30), new Vector3(0.01f, 0.01f, 0.01f), true);
		manager.thermalPrefab = UnityHost.Prefab(() => new GameObject("Thermal", typeof(Thermal)));
		manager.thermalPrefab.transform.localScale = Vector3.one * 10;
		manager.landingPadPrefab = UnityHost.Prefab(() => Box("LandingPad", Vector3.zero, new Vector3(40, 1, 40), false, typeof(LandingPad)));
		manager.landingPadPrefab.tag = "LandingPad";
	});

	static Transform Glider => GameObject.Find("Glider").transform;

	void Fly()
	{
		Launch("HANG GLIDE >", "COURSE 1 >");
		Assert.Equal("level_glider1", Application.loadedLevelName);
		Assert.Equal(GameController.GAME_MODE_GLIDER, GameController.gameMode);
		Assert.True(Shows("INSTRUCTIONS"));
		Click("PLAY >");
	}

	[Fact]
	public void AGliderBrakedOntoThePadLandsAndSavesItsTime()
	{
		Fly();
		// The pad clone must sit at y 0.25 to two decimal places.
		Assert.Equal(0.25f, GameObject.Find("LandingPad(Clone)").transform.position.y, 2);
		Seconds(1);
		// After one second the glider's height must round to 19.
		Assert.Equal(19, Glider.position.y, 0);
		Bar[] bars = Object.FindObjectsOfType(typeof(Bar)).Cast<Bar>().ToArray();
		// One bar filled to 0.4 and another between 0.15 and 0.25.
		Assert.Contains(bars, b => System.Math.Abs(b.fill - 0.4f) < 0.01f);
		Assert.Contains(bars, b => b.fill > 0.15f && b.fill < 0.25f);
		BrakeOntoThePad();
		float time = PlayerPrefs.GetFloat("gliderTime1");
		Assert.Equal(time, PlayerPrefs.GetFloat("lastTime"));
		float accuracy = PlayerPrefs.GetFloat("gliderAccuracy");
		// The saved time is the flight time plus twice the accuracy: for example, 20 flown with
		// accuracy 3 gives 26.
		Assert.Equal(PlayerPrefs.GetFloat("gliderTime") + accuracy * 2, time, 3);
		Assert.InRange(time, 15, 35);
		// Entry 8 of the comma-separated badge string must be 1 after this landing.
		Assert.Equal("1", Game.GetComponent<BadgeManager>().ReturnBadgesString().Split(',')[8]);

		NoScriptErrors();
	}

	void BrakeOntoThePad()
	{
		// 13.5 seconds before the brake tap; within 0.3 seconds the glider must be FeetDown, and
		// within 6 more it must show WELL DONE!.
		Seconds(13.5f);
		Tap(GameObject.Find("Break"));
		Seconds(0.3f);
		Assert.Equal(HangGlider.MovementState.FeetDown, Glider.GetComponent<HangGlider>().movementState);
		Seconds(6);
		Assert.True(Shows("WELL DONE!"));
	}

	[Fact]
	public void AGliderHittingTheGroundCrashesAndRetries()
	{
		// An End far off the course, so the flight ends in the ground instead of on the pad.
		padAt = new Vector3(500, 500, 500);
		Fly();
		Seconds(21);
		Assert.True(Shows("YOU LOST CONTROL"));
		// A crash stores no time.
		Assert.Equal(0f, PlayerPrefs.GetFloat("gliderTime1"));
		Click("RETRY");
		Frames(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Seconds(2);
		NoScriptErrors();
		Assert.Null(GameObject.FindWithTag("Player"));

		// The second flight uses the normal pad and must land, so the retry leaves nothing that
		// blocks a landing.
		padAt = padOnCourse;
		Fly();
		Seconds(1);
		BrakeOntoThePad();
	}

	[Fact]
	public void WindDriftsTheGliderAThermalLiftsItAndSteeringTurnsIt()
	{
		thermals = 1;
		wind = 3;
		padAt = null;
		Fly();
		// with no End in the level, the pad lands inside the thermal bounds
		Vector3 pad = GameObject.Find("LandingPad(Clone)").transform.position;
		Assert.InRange(pad.x, courseX - 0.005f, courseX + 0.005f);
		Assert.InRange(pad.z, 30 - 0.005f, 30 + 0.005f);
		Seconds(4);
		Vector3 windVector = Glider.GetComponent<HangGlider>().windVector;
		// Dividing by wind x: for positive wind, the offset from x = 10 must exceed 0.1 times wind
		// x (wind x = 2 needs more than 0.2); for negative wind, it must be below that; with zero
		// wind x, the check fails.
		Assert.True((Glider.position.x - courseX) * windVector.x > 0.1f * windVector.x * windVector.x, "drift " + Glider.position.x + " in wind " + windVector);
		// Lift is the height above 20 - 4 = 16 and must exceed 0.5.
		float lift = Glider.position.y - (20 - 4);
		Assert.True(lift > 0.5f, "thermal lift " + lift);
		float heading = Glider.eulerAngles.y;
		Axis("Horizontal", 1, 1);
		Seconds(0.5f);
		// Headings must differ at one decimal place after half a second of steering.
		Assert.NotEqual(heading, Glider.eulerAngles.y, 1);
	}
}
