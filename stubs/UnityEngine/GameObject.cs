// Stand-in for the Unity engine's GameObject: components, active state, tags and layers, Find, and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool enterWorld)
		{
			this.name = name;
			tr = new Transform();
			Attach(tr, false);
			if (enterWorld)
			{
				if (UnityHost.assetScope > 0) isAsset = true;
				else if (UnityHost.sceneScope > 0) { isAsset = true; UnityHost.pendingScene.Add(this); }
				else World.objects.Add(this);
			}
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is taken as a tag here and the methods below just compare strings; Unity
		/// reports an error when a tag not defined in its tag list is set, compared or searched
		/// for.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return !destroyed && !isAsset && selfActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool CompareTag(string t) { return tag == t; }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		internal void Attach(Component c, bool wake)
		{
			c.go = this;
			components.Add(c);
			if (c is Behaviour b) World.behaviours.Add(b);
			if (wake && activeInHierarchy) c.Wake();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Attach(c, true);
			return c;
		}

		public Component AddComponent(string className)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className) ?? a.GetType("UnityEngine." + className)).FirstOrDefault(t => t != null);
			return type == null ? null : AddComponent(type);
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : class { return GetComponentInChildren(typeof(T)) as T; }
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy && !isAsset) return null;
			Component own = GetComponent(type);
			if (own != null) return own;
			foreach (Transform child in tr.children)
			{
				Component found = child.gameObject.GetComponentInChildren(type);
				if (found != null) return found;
			}
			return null;
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			Collect(type, includeInactive, found);
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren(typeof(T), false).Cast<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		void Collect(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !selfActive) return;
			found.AddRange(GetComponents(type));
			foreach (Transform child in tr.children) child.gameObject.Collect(type, includeInactive, found);
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			selfActive = value;
			bool nowActive = activeInHierarchy;
			if (wasActive == nowActive) return;
			if (nowActive) WakeTree();
			else SleepTree();
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in tr.children.ToArray()) child.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		// Awake and OnEnable for what has become active, in the hierarchy's order.
		internal void WakeTree()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray()) c.Wake();
			foreach (Transform child in tr.children.ToArray()) child.gameObject.WakeTree();
		}
		internal void SleepTree()
		{
			foreach (Component c in components.ToArray()) c.Sleep();
			foreach (Transform child in tr.children.ToArray()) if (child.gameObject.selfActive) child.gameObject.SleepTree();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) received |= Messages.Send(mb, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// Every level is sent with DontRequireReceiver, so options never reports a missing
			// receiver here, unlike Unity, which logs an error when RequireReceiver finds none.
			for (Transform t = tr; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			// Each object is sent with DontRequireReceiver, so a broadcast with RequireReceiver
			// that reaches no receiver stays silent, where Unity logs an error.
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in tr.children.ToArray()) child.gameObject.BroadcastMessage(methodName, value, options);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in World.objects.ToArray())
					if (root.tr.parent == null && root.name == parts[0] && root.activeInHierarchy)
					{
						Transform found = root.tr.Find(parts[1]);
						if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
					}
				return null;
			}
			return World.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return World.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return World.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
