// Stand-in for the MeshCombineUtility script of Unity's standard assets: a small working replacement that puts
// the instances' meshes into one mesh, each moved by its matrix (triangle lists; no strips are made).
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
			foreach (Vector3 v in combine.mesh.vertices) vertices.Add(combine.transform.MultiplyPoint(v));
			foreach (Vector3 n in combine.mesh.normals) normals.Add(combine.transform.MultiplyVector(n).normalized);
			uv.AddRange(combine.mesh.uv);
			foreach (int index in combine.mesh.GetTriangles(combine.subMeshIndex)) triangles.Add(index + offset);
		}
		var mesh = new Mesh { name = "Combined Mesh" };
		mesh.vertices = vertices.ToArray();
		if (normals.Count == vertices.Count) mesh.normals = normals.ToArray();
		if (uv.Count == vertices.Count) mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
