/*
 * Merges the meshes of enabled renderers on this object and its children into one mesh per shared
 * material, and hides the originals. Start groups mesh instances in a Hashtable keyed by material,
 * then builds each group with MeshCombineUtility.Combine: on this object when there is one
 * material, on new children otherwise.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren_old : MonoBehaviour {
	/// <summary>
	/// Passed straight to every Combine call.
	/// </summary>
	public bool generateTriangleStrips = true;
	
	void Start () {
		Component[] filters  = GetComponentsInChildren (typeof(MeshFilter));
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();
 
		for (int i=0;i<filters.Length;i++) {
			MeshFilter filter = (MeshFilter)filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				// Child local-to-world, then world-to-this-local, so the combined vertices sit in
				// this object's space and the result can hang under it.
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
 
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++) {
					// Materials past the last submesh reuse it: three materials on a two-submesh
					// mesh map to submeshes 0, 1, 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
 
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null) {
						objects.Add (instance);
					}
					else {
						objects = new ArrayList ();
						objects.Add (instance);
						materialToMesh.Add (materials[m], objects);
					}
				}
 
				// Only merged renderers are hidden; skipped ones keep their state.
				curRenderer.enabled = false;
			}
		}
		
		foreach (DictionaryEntry de in materialToMesh) {
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
 
			if (materialToMesh.Count == 1) {
				if (GetComponent (typeof(MeshFilter)) == null)
					gameObject.AddComponent (typeof(MeshFilter));
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");
 
				MeshFilter filter = (MeshFilter)GetComponent (typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine (instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			} else {
				// An identity local transform keeps vertices, already in this object's space,
				// where they were.
				GameObject go = new GameObject ("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent (typeof(MeshFilter));
				go.AddComponent ("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)go.GetComponent (typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine (instances, generateTriangleStrips);
			}
		}
	}
}
