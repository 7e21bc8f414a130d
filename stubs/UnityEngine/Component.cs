// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: the shortcuts to sibling components,
// Awake/OnEnable/OnDisable/OnDestroy as the engine sends them, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool woken;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		/// <summary>
		/// A tag that is not defined simply compares unequal here, unlike Unity, which reports an
		/// undefined tag as an error.
		/// </summary>
		public bool CompareTag(string t) { return go.tag == t; }

		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
		public GUIText guiText { get { return go.guiText; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T[] GetComponents<T>() where T : class { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return go.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : class { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, value, options); }

		// Awake once, then OnEnable, when the object first becomes active.
		internal virtual void Wake() { woken = true; }
		internal virtual void Sleep() { }
	}

	public class Behaviour : Component
	{
		internal bool enabledRaw = true;
		public bool enabled
		{
			get { return enabledRaw; }
			set
			{
				if (enabledRaw == value) return;
				enabledRaw = value;
				if (!woken || !go.activeInHierarchy) return;
				if (value) Messages.Send(this, "OnEnable", null, false);
				else Messages.Send(this, "OnDisable", null, false);
			}
		}
		public bool isActiveAndEnabled { get { return enabledRaw && !destroyed && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Invocation> invokes = new List<Invocation>();

		internal override void Wake()
		{
			if (!woken)
			{
				woken = true;
				Messages.Send(this, "Awake", null, false);
			}
			if (enabledRaw && !destroyed && go.activeInHierarchy) Messages.Send(this, "OnEnable", null, false);
		}
		internal override void Sleep()
		{
			if (woken && enabledRaw) Messages.Send(this, "OnDisable", null, false);
			StopAllCoroutines();
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Begin(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = Messages.Call(this, methodName, value) as IEnumerator;
			return routine == null ? null : Coroutine.Begin(this, routine, methodName);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName).ToArray()) c.Stop();
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.Where(c => c.Runs(routine)).ToArray()) c.Stop();
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time) { invokes.Add(new Invocation(methodName, Time.time + time, -1f)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new Invocation(methodName, Time.time + time, repeatRate)); }
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
		public bool IsInvoking(string methodName) { return invokes.Any(i => i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	internal class Invocation
	{
		public readonly string method;
		public float due;
		public readonly float repeat;
		public Invocation(string method, float due, float repeat) { this.method = method; this.due = due; this.repeat = repeat; }
	}
}
