// Stand-in for the Unity engine's rendering classes: renderers, materials, textures, meshes and text meshes hold
// their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Find never returns null in this stub; it makes a new shader with any name, whereas Unity
		/// returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	/// <summary>A blank texture: LoadImage reads the size of a PNG and keeps no pixels.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Only the PNG signature is accepted, so JPG data returns false here, though Unity also
		/// loads JPG.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
		public void Apply() { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; properties = new Dictionary<string, object>(source.properties); }
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_ST_scale", Vector2.one); } set { properties["_MainTex_ST_scale"] = value; } }

		T Get<T>(string key, T fallback) { return properties.TryGetValue(key, out object v) && v is T t ? t : fallback; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetColor(string name, Color value) { properties[name] = value; }
		public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
		public void SetVector(string name, Vector4 value) { properties[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTexture(string name, Texture value) { properties[name] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_offset", Vector2.zero); }
		public void SetTextureOffset(string name, Vector2 value) { properties[name + "_offset"] = value; }
		/// <summary>
		/// HasProperty is true only for names that have been set on this material, whereas Unity
		/// answers from the shader's properties.
		/// </summary>
		public bool HasProperty(string name) { return properties.ContainsKey(name); }
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool instanced;
		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		/// <summary>
		/// isVisible only checks that the renderer is enabled and its object is active; Unity
		/// reports whether any camera sees it.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// The bounds are centred on the transform and sized by its lossy scale, not by any mesh as
		/// in Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { shared = new[] { value }; instanced = false; } }
		public Material[] sharedMaterials { get { return shared; } set { shared = value; instanced = false; } }
		/// <summary>As in Unity, the first read makes this renderer's own copies of its materials.</summary>
		public Material material { get { return materials.Length > 0 ? materials[0] : null; } set { shared = new[] { value }; instanced = true; } }
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					shared = System.Array.ConvertAll(shared, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
					instanced = true;
				}
				return shared;
			}
			set { shared = value; instanced = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}
	public class LineRenderer : Renderer { }

	public class Mesh : Object
	{
		/// <summary>
		/// The mesh arrays are handed out by reference, so editing a returned array changes the
		/// mesh; Unity returns copies.
		/// </summary>
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv1 { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get { return GetTriangles(0); } set { subMeshes = new List<int[]> { value }; } }
		List<int[]> subMeshes = new List<int[]> { new int[0] };
		public int vertexCount { get { return vertices.Length; } }
		public int subMeshCount { get { return subMeshes.Count; } set { while (subMeshes.Count < value) subMeshes.Add(new int[0]); if (subMeshes.Count > value) subMeshes.RemoveRange(value, subMeshes.Count - value); } }
		public int[] GetTriangles(int submesh) { return (int[])subMeshes[submesh].Clone(); }
		public void SetTriangles(int[] triangles, int submesh) { subMeshCount = Mathf.Max(subMeshCount, submesh + 1); subMeshes[submesh] = (int[])triangles.Clone(); }
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; subMeshes = new List<int[]> { new int[0] }; }
		public void RecalculateBounds() { }
		/// <summary>
		/// RecalculateNormals leaves the normals as they are, whereas Unity computes them from the
		/// triangles.
		/// </summary>
		public void RecalculateNormals() { }
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		Mesh own;
		public Mesh sharedMesh { get; set; }
		/// <summary>As in Unity, the first read copies the shared mesh for this filter.</summary>
		public Mesh mesh
		{
			get
			{
				if (own == null)
				{
					own = sharedMesh == null ? new Mesh() : (Mesh)sharedMesh.ShallowCopy();
					sharedMesh = own;
				}
				return own;
			}
			set { own = value; sharedMesh = value; }
		}
	}

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
	public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

	public class Font : Object
	{
		public Material material { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public float characterSize { get; set; } = 1f;
		public int fontSize { get; set; }
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public Font font { get; set; }
	}
}
