/*
 * Builds small test levels through a content callback, loads them, and checks what two
 * world-building components produce. For a WaterSource it checks the river mesh, its collider and
 * the marker colour. For a BoardingGateManager it checks the spawned gates, the combined mesh,
 * which renderers draw and the progress text. Every test goes through Load, so assertions run only
 * after the level has loaded and two frames have passed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldBuildingTests : MiniGameTest
{
	/// <summary>
	/// Registers the content builder for Level1_1 before loading it, so the builder is in place
	/// when the level loads. The two frames give the components time to run their setup before the
	/// caller asserts.
	/// </summary>
	static void Load(System.Action content)
	{
		UnityHost.SetLevelContent("Level1_1", content);
		Application.LoadLevel("Level1_1");
		Frames(2);
	}

	// banks near the world origin and away from it
	[Theory]
	[InlineData(50)]
	[InlineData(0)]
	public void WaterSourceBuildsItsRiverMeshByRaysBetweenTheBanks(float x)
	{
		Load(() =>
		{
			Box("Ground", new Vector3(x, -0.5f, 50), new Vector3(40, 1, 200));
			// Each bank is 1 wide and centred 5.5 from the river, so its inner face sits at x ± 5,
			// which is where the test expects the mesh edges.
			Box("RightBank", new Vector3(x + 5.5f, 2, 320), new Vector3(1, 10, 660));
			Box("LeftBank", new Vector3(x - 5.5f, 2, 320), new Vector3(1, 10, 660));
			var river = new GameObject("River", typeof(WaterSource));
			river.transform.position = new Vector3(x, 1, 0);
			WaterSource water = river.GetComponent<WaterSource>();
			water.riverProbe = new GameObject("Probe");
			water.marker = new GameObject("Marker");
			water.markerRed = new GameObject("MarkerRed", typeof(MeshRenderer));
			water.material = new Material();
		});
		GameObject built = GameObject.Find("River");
		Vector3[] vertices = built.GetComponent<MeshFilter>().mesh.vertices;
		// The first quad runs from z 0 to z 10 at the river's height of 1. With x = 50, for
		// example, the right edge is at 55 and the left edge at 45.
		Assert.Equal(new Vector3(x + 5, 1, 0), vertices[0]);
		Assert.Equal(new Vector3(x - 5, 1, 0), vertices[1]);
		Assert.Equal(new Vector3(x + 5, 1, 10), vertices[2]);
		Assert.Equal(new Vector3(x - 5, 1, 10), vertices[3]);
		// Triangles 0,1,3 and 2,0,3 split that first quad into two faces.
		Assert.Equal(new[] { 0, 1, 3, 2, 0, 3 }, built.GetComponent<MeshFilter>().mesh.triangles.Take(6));
		MeshCollider collider = built.GetComponent<MeshCollider>();
		Assert.True(collider.isTrigger);
		// A ray cast upward from below the surface, at the middle of the quad, must hit the
		// river's trigger collider at y = 1.
		Assert.True(Physics.Raycast(new Vector3(x, 0.5f, 5), Vector3.up, out RaycastHit hit));
		Assert.Equal("River", hit.collider.name);
		Assert.Equal(1, hit.point.y, 3);
		Assert.Equal(Color.red, GameObject.Find("MarkerRed").renderer.material.color);
	}

	[Fact]
	public void TheGateManagerSpawnsAGateAtEachPointAndCombinesTheirFlags()
	{
		Load(() =>
		{
			var gates = new GameObject("GateManager", typeof(BoardingGateManager));
			gates.GetComponent<BoardingGateManager>().easyGatePrefab = GatePrefab("BoardingGate");
			gates.GetComponent<BoardingGateManager>().gateText = Text("GateText");
			GatePoint("EasyGatePoint", new Vector3(0, 0, 20));
			GatePoint("EasyGatePoint", new Vector3(0, 0, 40));
			new GameObject("BadgeSound", typeof(AudioSource));
		});
		// One gate is expected for each EasyGatePoint, even though both points share the same
		// name.
		Assert.Equal(2, GameObject.FindObjectsOfType(typeof(BoardingGate)).Length);
		GameObject manager = GameObject.Find("GateManager");
		Vector3[] combined = manager.GetComponent<MeshFilter>().mesh.vertices;
		// Twelve vertices come from the two gates. The corners checked lie 2 to one side and 3 to
		// the other of the points' x = 0.
		Assert.Equal(12, combined.Length);
		Assert.Contains(new Vector3(-2, 0, 20), combined);
		Assert.Contains(new Vector3(3, 0, 40), combined);
		Assert.True(manager.renderer.enabled);
		// Only the manager's own renderer draws, and every other MeshRenderer under it is expected
		// to be off.
		Assert.All(manager.GetComponentsInChildren<MeshRenderer>().Where(r => r.gameObject != manager), r => Assert.False(r.enabled));
		Assert.Equal("0/2 Gates Cleared.", GameObject.Find("GateText").GetComponent<GUIText>().text);
	}
}
