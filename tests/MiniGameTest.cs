using System.Linq;
using UnityEngine;
using Xunit;

// Mini-games launched from their course menus, on rigs built as their levels' scenes would hold them.
public abstract class MiniGameTest : GameTest
{
	protected static GameObject Game => GameObject.Find("GameController(Clone)");

	protected static GameObject Box(string name, Vector3 at, Vector3 size, bool trigger = false, params System.Type[] types)
	{
		var go = new GameObject(name, types);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		go.transform.position = at;
		return go;
	}

	protected static GameObject Child(GameObject parent, string name, Vector3 local, params System.Type[] types)
	{
		var go = new GameObject(name, types);
		go.transform.parent = parent.transform;
		go.transform.localPosition = local;
		return go;
	}

	// A board button on the screen, carried by the main camera, and a finger held on it.
	protected static GameObject ScreenButton(string name, Vector3 local)
	{
		GameObject button = Child(Camera.main.gameObject, name, local);
		button.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.1f);
		button.tag = "Button";
		return button;
	}
	protected static Touch Finger(GameObject on)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(on.transform.position);
		return new Touch { position = new Vector2(p.x, p.y), phase = TouchPhase.Stationary };
	}

	protected static GUIText Text(string name) => new GameObject(name, typeof(GUIText)).GetComponent<GUIText>();
	protected static GUITexture[] StartNumbers() => Enumerable.Range(1, 3).Select(i => new GameObject("Start" + i, typeof(GUITexture)).GetComponent<GUITexture>()).ToArray();

	// A gate prefab: a tall trigger with two flag meshes that share one material.
	protected static GameObject GatePrefab(string name) => UnityHost.Prefab(() =>
	{
		GameObject gate = Box(name, Vector3.zero, new Vector3(4, 30, 1), true, typeof(BoardingGate));
		var material = new Material();
		foreach (string flag in new[] { "Flag_G", "Flag_G2" })
		{
			GameObject f = Child(gate, flag, new Vector3(flag == "Flag_G" ? -2 : 2, 0, 0), typeof(MeshFilter), typeof(MeshRenderer));
			f.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
			f.renderer.sharedMaterial = material;
		}
		return gate;
	});

	protected static GameObject GatePoint(string tag, Vector3 at) { var p = new GameObject("GatePoint") { tag = tag }; p.transform.position = at; return p; }

	protected void Launch(string menuButton, string courseButton)
	{
		UnityHost.SetLevelContent("Level_transition", () => new GameObject("BlackScreen"));
		OverController.currentSaveSlot = 1;
		menu.menuMode = 5;
		Frames(1);
		Click(menuButton);
		Click(courseButton);
		Frames(4);
	}

	protected static void Hold(string key, float seconds) { UnityHost.SetKey(key, true); Seconds(seconds); UnityHost.SetKey(key, false); Frames(1); }
	protected static void Axis(string axis, float value, float seconds) { UnityHost.SetAxis(axis, value); Seconds(seconds); UnityHost.SetAxis(axis, 0); }
}
