/*
 * Drives the fishing mini-game end to end. The constructor registers a hand-built level_fishing1
 * scene, and its builder lambda reads the fishSize and spawnHeading fields when it runs rather
 * than copying them, so a test sets them before calling Start. Start goes through the transition
 * level into the fishing level. CastAndHook clicks, casts with space and waits for the single
 * small fish to bite, and each test then checks reeling, escape or turning. Results are read from
 * PlayerPrefs and Application.loadedLevelName.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FishingTests : MiniGameTest
{
	/// <summary>
	/// Read by the level builder. fishSize scales the fish prefab, and spawnHeading is the Start
	/// object's yaw in degrees.
	/// </summary>
	float fishSize = 0.1f, spawnHeading;

	public FishingTests() => UnityHost.SetLevelContent("level_fishing1", () =>
	{
		new GameObject("Start").transform.eulerAngles = new Vector3(0, spawnHeading, 0);
		new GameObject("Water");
		new GameObject("FishingCam").transform.position = new Vector3(0, 5, -8);
		var fisherman = new GameObject("Fisherman", typeof(Fisherman));
		// The rod tip: a child of the fisherman at local (0, 2, 1), pitched -45 degrees about x,
		// carrying the LineRenderer.
		GameObject attach = Child(fisherman, "attach", new Vector3(0, 2, 1), typeof(LineRenderer));
		attach.transform.localEulerAngles = new Vector3(-45, 0, 0);
		var floater = new GameObject("Float", typeof(Rigidbody), typeof(Float));
		floater.rigidbody.mass = 0.5f;
		floater.rigidbody.useGravity = false;
		floater.rigidbody.drag = 3;
		// The Bob child, 0.1 below the float's centre, is handed to Float as its bouyancyPoint.
		floater.GetComponent<Float>().bouyancyPoint = Child(floater, "Bob", new Vector3(0, -0.1f, 0)).transform;
		new GameObject("Fishing_Rod", typeof(FishingRod));
		// CastAndHook expects this renderer to be switched off after the first click.
		Box("FishSplash", new Vector3(0, 5, -6), Vector3.one, false, typeof(MeshRenderer), typeof(Button)).tag = "Button";
		FishManager fish = new GameObject("FishManager", typeof(FishManager)).GetComponent<FishManager>();
		// One Shoal object serves as all three spawn points, each with range 0.1, so the lone fish
		// appears at one spot 6 ahead and 0.5 down.
		fish.smallSpawnPoint = fish.mediumSpawnPoint = fish.largeSpawnPoint = new GameObject("Shoal");
		fish.smallSpawnPoint.transform.position = new Vector3(0, -0.5f, 6);
		fish.smallRange = fish.mediumRange = fish.largeRange = 0.1f;
		// One small fish and no others, so after a bite fishOnHook is that fish.
		fish.noofSmallFish = 1;
		fish.noofMediumFish = fish.noofLargeFish = 0;
		fish.fishPrefab = UnityHost.Prefab(() =>
		{
			GameObject f = Box("Fish", Vector3.zero, Vector3.one * 0.3f, true, typeof(MeshRenderer), typeof(Fish));
			Child(f, "Bubbles", Vector3.zero, typeof(ParticleEmitter));
			f.transform.localScale = Vector3.one * fishSize;
			return f;
		});
		Fisherman script = fisherman.GetComponent<Fisherman>();
		script.fishManager = fish;
		script.powerBarPrefab = UnityHost.Prefab(() => new GameObject("Bar", typeof(MeshRenderer), typeof(Bar)) { tag = "Button" });
		// With targetWeight 0.5, the first test expects a single catch to load Level3_4.
		script.targetWeight = 0.5f;
	});

	void Start()
	{
		// A level holding only BlackScreen, for the transition the menu passes through.
		UnityHost.SetLevelContent("Level_transition", () => new GameObject("BlackScreen"));
		overController.NewMiniGameClicked("level_fishing1");
		Frames(4);
		Assert.Equal("FishingCam", Camera.main.GetComponent<GameCamera>().playerTransform.name);
	}

	static FishManager Manager => GameObject.Find("FishManager").GetComponent<FishManager>();

	void CastAndHook()
	{
		Start();
		Assert.Equal(GameController.GAME_MODE_FISHING, GameController.gameMode);
		ClickAt(480, 320);
		Assert.False(GameObject.Find("FishSplash").renderer.enabled);
		// A quarter-second hold of space casts; four seconds later the float must be floating and
		// the fish hooked.
		Hold("space", 0.25f);
		Seconds(4);
		Assert.True(GameObject.Find("Float").GetComponent<Float>().floating);
		Assert.True(Manager.fishHooked);
		// The label must match exactly, including the space before each newline, because Shows
		// trims only the ends.
		Assert.True(Shows("Fish Caught: 0 \nTotal Weight: 0 lbs \nFish Hooked!"));
	}

	[Fact]
	public void ACastFloatHooksAFishThatIsReeledInRaisedAndWeighedToTheTarget()
	{
		CastAndHook();
		// Saved before reeling so biggestFish can be compared after the catch.
		float weight = Manager.fishOnHook.GetComponent<Fish>().weight;
		UnityHost.SetKey("space", true);
		Seconds(30);
		UnityHost.SetKey("space", false);
		Seconds(4);
		Assert.Equal(1, PlayerPrefs.GetInt("fishCaught"));
		Assert.Equal(weight, PlayerPrefs.GetFloat("biggestFish"));
		Assert.Equal("Level3_4", Application.loadedLevelName);

		NoScriptErrors();
	}

	[Fact]
	public void AHookedFishEscapesWhenItsHookStrengthRunsOut()
	{
		// Size 10 instead of 0.1; with this fish, two seconds of reeling ends with it off the hook
		// and ESCAPED logged.
		fishSize = 10;
		CastAndHook();
		Fish fish = Manager.fishOnHook.GetComponent<Fish>();
		Hold("space", 2);
		Assert.False(Manager.fishHooked);
		Assert.Null(Manager.fishOnHook);
		Assert.Contains("ESCAPED", UnityHost.Log);
	}

	[Fact]
	public void TheFishermanTurnsOnlyWithinTheFishingAngle()
	{
		spawnHeading = 40;
		Start();
		ClickAt(480, 320);
		// Horizontal held at 1; the heading must stop at 40 + 75 = 115, equal to one decimal
		// place.
		Axis("Horizontal", 1, 5);
		Frames(1);
		Transform fisherman = GameObject.Find("Fisherman").transform;
		Assert.Equal(40 + 75, fisherman.eulerAngles.y, 1);

		// a finger on the left button turns; slid off onto a rock, it turns no more
		GameObject left = ScreenButton("BoardLeft", new Vector3(-0.5f, 0, 1));
		GameObject rock = ScreenButton("Rock", new Vector3(0.5f, 0, 1));
		// With its tag cleared, Rock is not a button, so sliding the finger onto it must stop the
		// turn.
		rock.tag = "Untagged";
		UnityHost.SetTouches(Finger(left));
		Seconds(0.5f);
		// Half a second on BoardLeft must turn the fisherman more than one degree back from 115.
		Assert.True(fisherman.eulerAngles.y < 40 + 75 - 1);
		UnityHost.SetTouches(Finger(rock));
		Frames(2);
		// Two frames let the finger move register; the heading is then sampled and must not change
		// over the next half second.
		float heading = fisherman.eulerAngles.y;
		Seconds(0.5f);
		Assert.Equal(heading, fisherman.eulerAngles.y, 1);
	}
}
