// Stand-in for Unity's drawing, sound and animation components. They hold state only: nothing is drawn or
// played. Camera projects rays and viewport points through a perspective projection for real; Animation runs
// named states through time; Texture2D keeps its pixels.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, farClipPlane = 1000f;
		public static Camera main =>
			Engine.objects.Where(o => o.InScene && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		public static Camera mainCamera => main;
		float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		float Aspect => (float)Screen.width / Screen.height;

		public Ray ScreenPointToRay(Vector3 p)
		{
			float x = (p.x / Screen.width * 2 - 1) * TanHalf * Aspect, y = (p.y / Screen.height * 2 - 1) * TanHalf;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) =>
			transform.position + transform.rotation * new Vector3((v.x * 2 - 1) * TanHalf * Aspect * v.z, (v.y * 2 - 1) * TanHalf * v.z, v.z);
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			// A point behind the camera gives (-1, -1, depth) in this stub; Unity still projects
			// it, mirrored, with a negative z.
			if (l.z <= 0) return new Vector3(-1, -1, l.z);
			return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) * 0.5f * Screen.width, (l.y / (l.z * TanHalf) + 1) * 0.5f * Screen.height, l.z);
		}
	}

	public class Texture : Object
	{
		public int width = 64, height = 64;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		static int Wrap(int v, int n) => ((v % n) + n) % n;
		public Color GetPixel(int x, int y) => pixels[Wrap(y, height) * width + Wrap(x, width)];
		public void SetPixel(int x, int y, Color c) => pixels[Wrap(y, height) * width + Wrap(x, width)] = c;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; foreach (var c in source.colors) colors[c.Key] = c.Value; }
		public void SetColor(string property, Color c) { colors[property] = c; if (property == "_Color") color = c; }
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		/// <summary>
		/// normals, uv, colors and triangles are plain fields that share their arrays, while
		/// Unity's mesh properties hand out copies; only vertices copies here.
		/// </summary>
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public int subMeshCount = 1;
		public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
		public Bounds bounds
		{
			get
			{
				if (verts.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				var b = new Bounds(verts[0], Vector3.zero);
				foreach (Vector3 v in verts) b.Encapsulate(v);
				return b;
			}
		}
		/// <summary>
		/// The submesh index is ignored and every triangle comes back, unlike Unity, which returns
		/// only that submesh's triangles.
		/// </summary>
		public int[] GetTriangles(int submesh) => triangles;
		internal Mesh Copy() => new Mesh { name = name, verts = verts, normals = normals, uv = uv, triangles = triangles, subMeshCount = subMeshCount };
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		bool owned;
		public Mesh sharedMesh { get => shared; set { shared = value; owned = false; } }
		public Mesh mesh
		{
			get { if (shared == null) { shared = new Mesh(); owned = true; } else if (!owned) { shared = shared.Copy(); owned = true; } return shared; }
			set { shared = value; owned = true; }
		}
	}

	public class Renderer : Component
	{
		internal bool isEnabled = true;
		public bool enabled { get => isEnabled; set => isEnabled = value; }
		Material[] shared = { new Material() };
		bool instanced;
		public Material[] sharedMaterials { get => (Material[])shared.Clone(); set { shared = (Material[])value.Clone(); instanced = false; } }
		public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set { shared = new[] { value }; instanced = false; } }
		public Material[] materials
		{
			get { if (!instanced) { shared = shared.Select(m => m == null ? null : new Material(m)).ToArray(); instanced = true; } return shared; }
			set { shared = (Material[])value.Clone(); instanced = true; }
		}
		public Material material { get => materials.Length > 0 ? materials[0] : null; set { shared = new[] { value }; instanced = true; } }
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				if (f != null && f.sharedMesh != null) { Bounds mb = f.sharedMesh.bounds; return Collider.BoxBounds(transform, mb.center, mb.size); }
				return new Bounds(transform.position, Vector3.zero);
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { if (index >= positions.Length) Array.Resize(ref positions, index + 1); positions[index] = position; }
	}

	public class ParticleEmitter : Component
	{
		internal bool isEnabled = true;
		public bool enabled { get => isEnabled; set => isEnabled = value; }
		public float minEmission, maxEmission, minSize, maxSize;
		public int particleCount { get; internal set; }
		public void Emit() => particleCount++;
	}

	public class Light : Behaviour
	{
	}

	public class Projector : Behaviour
	{
		public Material material = new Material();
		public float aspectRatio = 1f;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Vector2 pixelOffset;
	}

	public class GUITexture : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f, pitch = 1f;
		/// <summary>
		/// Play does nothing and isPlaying is always false in this stub, unlike Unity's
		/// AudioSource.
		/// </summary>
		public bool isPlaying => false;
		public void Play() { }
	}

	public class TerrainData : Object
	{
		float[,] heights = new float[33, 33];
		public int heightmapWidth => heights.GetLength(0);
		public int heightmapHeight => heights.GetLength(1);
		/// <summary>
		/// Arrays here are indexed [x, y] with size [w, h]; Unity's GetHeights returns [height,
		/// width] indexed [y, x].
		/// </summary>
		public float[,] GetHeights(int x, int y, int w, int h)
		{
			var r = new float[w, h];
			for (int i = 0; i < w; i++) for (int j = 0; j < h; j++) r[i, j] = heights[x + i, y + j];
			return r;
		}
		public void SetHeights(int x, int y, float[,] values)
		{
			for (int i = 0; i < values.GetLength(0) && x + i < heightmapWidth; i++)
				for (int j = 0; j < values.GetLength(1) && y + j < heightmapHeight; j++)
					heights[x + i, y + j] = values[i, j];
		}
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData = new TerrainData();
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f, time, length = 1f;
		public bool enabled;
		public float normalizedTime { get => time / length; set => time = value * length; }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>
		/// An unknown name makes a new state of length 1 here, where Unity gives null; Play always
		/// returns true, and CrossFade switches at once without blending.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool IsPlaying(string name) => states.TryGetValue(name, out AnimationState s) && s.enabled;
		public bool Play(string name) { CrossFade(name); return true; }
		public void CrossFade(string name)
		{
			foreach (AnimationState other in states.Values) if (other.name != name && other.enabled) { other.enabled = false; other.time = 0; }
			this[name].enabled = true;
		}
		internal void Advance(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states.Values.Where(s => s.enabled).ToList())
			{
				s.time += dt * s.speed;
				if (s.time >= s.length || s.time < 0) { s.enabled = false; s.time = 0; }
			}
		}
	}
}
