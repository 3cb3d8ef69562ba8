using System.Linq;
using UnityEngine;
using Xunit;

public class SceneScriptTests : IslandTest
{
	[Fact]
	public void TheCameraFollowsThePlayerAndFollowersAndTheHeadTorchTrackTheirTargets()
	{
		StartIsland(() =>
		{
			new GameObject("Follower", typeof(FollowCamera));
			new GameObject("Torch", typeof(HeadTorch));
		});
		Seconds(0.2f);
		Transform camera = Camera.main.transform;
		Assert.Equal(Player.transform.position + new Vector3(3, 3, 3), camera.position);
		Assert.Equal(camera.position, GameObject.Find("Follower").transform.position);
		Transform head = GameObject.Find("Bip001 HeadNub").transform;
		Assert.Equal(head.position, GameObject.Find("Torch").transform.position);
	}

	[Fact]
	public void StaticCameraPointsPlaceTheCameraAndZoomToTheirFieldOfView()
	{
		StartIsland(() =>
		{
			var point = new GameObject("StaticCameraPoint", typeof(StaticCameraPoint)) { tag = "CameraPoint" };
			point.transform.position = new Vector3(10, 8, 0);
			point.GetComponent<StaticCameraPoint>().fieldOfView = 40;
			point.GetComponent<StaticCameraPoint>().zoomSpeed = 30;
		});
		Seconds(0.3f);
		Camera camera = Camera.main;
		Assert.Equal(new Vector3(10, 8, 0), camera.transform.position);
		Assert.InRange(camera.fieldOfView, 40.5f, 55);
		Seconds(1);
		Assert.Equal(40, camera.fieldOfView, 3);
		Assert.Equal(Quaternion.LookRotation(Player.transform.position - camera.transform.position).eulerAngles, camera.transform.eulerAngles);
	}

	[Fact]
	public void SmallScriptsSpinPulseBurnOutAndPressAndDontDestroySurvivesALoad()
	{
		StartIsland(() =>
		{
			new GameObject("Spinner", typeof(SpinScript));
			new GameObject("Fire", typeof(FireScript)).GetComponent<FireScript>().fireLifeSpan = 1;
			new GameObject("Waypoint", typeof(WaypointScript));
			new GameObject("Keeper", typeof(DontDestroy));
			GameObject button = new GameObject("GuiButton", typeof(BoxCollider), typeof(GuiButton));
			button.transform.position = new Vector3(-2, 0.5f, 2);
		});
		float spin = GameObject.Find("Spinner").transform.eulerAngles.y;
		Seconds(0.5f);
		Assert.Equal(50, GameObject.Find("Spinner").transform.eulerAngles.y - spin, 0);
		Tap(GameObject.Find("GuiButton"));
		Assert.Contains("Button Pressed", UnityHost.Log);

		Transform waypoint = GameObject.Find("Waypoint").transform;
		Seconds(0.3f);
		ClickAt(300, 450);
		Frames(3);
		Assert.Equal(1.5f, waypoint.localScale.x, 1);
		Seconds(0.3f);
		Assert.Equal(0, waypoint.localScale.x);
		Seconds(0.6f);
		Assert.Null(GameObject.Find("Fire"));
		Seconds(3);
		Assert.Equal(waypoint.position.x, Player.transform.position.x, 3);
		Assert.Equal(waypoint.position.z, Player.transform.position.z, 3);
		Assert.Equal(0, waypoint.position.y, 3);

		Application.LoadLevel("Level1_1");
		Frames(2);
		Assert.NotNull(GameObject.Find("Keeper"));
		Assert.NotNull(GameObject.Find("Waypoint"));
		Assert.Null(GameObject.Find("Spinner"));
	}

	[Fact]
	public void TerrainGenerationWritesPerlinHeightsIntoTheTerrain()
	{
		StartIsland(null);
		var terrain = new GameObject("Generated", typeof(Terrain), typeof(TerrainGeneration));
		terrain.GetComponent<TerrainGeneration>().GenerateHeights(terrain.GetComponent<Terrain>(), 10);
		TerrainData data = terrain.GetComponent<Terrain>().terrainData;
		float[,] heights = data.GetHeights(0, 0, data.heightmapWidth, data.heightmapHeight);
		float[] all = heights.Cast<float>().ToArray();
		Assert.All(all, h => Assert.InRange(h, 0f, 0.1f));
		Assert.True(all.Max() - all.Min() > 0.02f);
		Assert.Equal(Mathf.PerlinNoise(5f / data.heightmapWidth * 10, 7f / data.heightmapHeight * 10) / 10, heights[5, 7]);
	}

	[Fact]
	public void ABoatIsLiftedOntoTheWater()
	{
		StartIsland(() =>
		{
			var water = new GameObject("Lake");
			var boat = new GameObject("Boat", typeof(Rigidbody), typeof(Boat));
			boat.transform.position = new Vector3(20, -3, 20);
			Boat script = boat.GetComponent<Boat>();
			script.waterLevel = water.transform;
			script.bouyancyPoints = new[] { new Vector3(-1, 0, 1), new Vector3(1, 0, 1), new Vector3(-1, 0, -1), new Vector3(1, 0, -1) }.Select(p =>
			{
				var point = new GameObject("Point");
				point.transform.parent = boat.transform;
				point.transform.localPosition = p;
				return point.transform;
			}).ToArray();
		});
		float lowest = float.MaxValue;
		for (int i = 0; i < 60; i++) { Seconds(0.1f); lowest = System.Math.Min(lowest, GameObject.Find("Boat").transform.position.y); }
		Assert.True(lowest > -3.5f && GameObject.Find("Boat").transform.position.y > -2, "boat at " + GameObject.Find("Boat").transform.position.y);
	}
}
