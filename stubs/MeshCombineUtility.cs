// Replacement for Unity's standard-assets MeshCombineUtility: merges mesh instances, each through its own matrix,
// into one mesh (vertices, normals, uvs and triangles).
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>
	/// generateStrips is ignored in this stub, which always builds a plain triangle list; the
	/// standard-assets version can build triangle strips.
	/// </summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		var vertices = new List<Vector3>();
		var normals = new List<Vector3>();
		var uv = new List<Vector2>();
		var triangles = new List<int>();
		foreach (MeshInstance combine in combines)
		{
			if (combine.mesh == null) continue;
			int offset = vertices.Count;
			Vector3[] v = combine.mesh.vertices;
			Vector3[] n = combine.mesh.normals;
			Vector2[] u = combine.mesh.uv;
			for (int i = 0; i < v.Length; i++)
			{
				vertices.Add(combine.transform.MultiplyPoint(v[i]));
				normals.Add(i < n.Length ? combine.transform.MultiplyVector(n[i]).normalized : Vector3.up);
				uv.Add(i < u.Length ? u[i] : Vector2.zero);
			}
			foreach (int t in combine.mesh.GetTriangles(combine.subMeshIndex)) triangles.Add(t + offset);
		}
		var mesh = new Mesh { name = "Combined Mesh" };
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
