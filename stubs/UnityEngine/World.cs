// Stand-in for the Unity engine's player loop: the objects of the loaded scenes and the order in which the
// engine calls Start, FixedUpdate (with the physics step), Update, coroutines, LateUpdate, OnGUI and the end of frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<KeyValuePair<float, Object>> delayedDestroys = new List<KeyValuePair<float, Object>>();

		internal static void AddTree(GameObject go)
		{
			if (UnityHost.assetScope > 0) { go.isAsset = true; return; }
			if (!objects.Contains(go)) objects.Add(go);
			foreach (Transform child in go.transform.children) AddTree(child.gameObject);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return behaviours.ToArray().OfType<MonoBehaviour>().Where(b => b.woken && b.isActiveAndEnabled);
		}

		internal static void Broadcast(string message, object value = null)
		{
			foreach (MonoBehaviour b in behaviours.ToArray().OfType<MonoBehaviour>().Where(b => b.woken && !b.destroyed && b.go.activeInHierarchy))
				Messages.Send(b, message, value, value != null);
		}

		internal static void Frame()
		{
			Time.BeginFrame();
			foreach (MonoBehaviour b in Live().Where(b => !b.started))
			{
				b.started = true;
				Messages.Send(b, "Start", null, false);
			}
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.BeginFixedStep();
				foreach (MonoBehaviour b in Live()) Messages.Send(b, "FixedUpdate", null, false);
				Physics.Step(Time.fixedDeltaTime);
				Tick(Coroutine.Phase.FixedUpdate);
			}
			Time.inFixedStep = false;
			foreach (MonoBehaviour b in Live()) Messages.Send(b, "Update", null, false);
			RunInvokes();
			Tick(Coroutine.Phase.Update);
			foreach (MonoBehaviour b in Live()) Messages.Send(b, "LateUpdate", null, false);
			// Each behaviour that has OnGUI gets exactly one OnGUI call per frame in this stub,
			// unlike Unity, which calls OnGUI several times a frame, once for each GUI event such
			// as layout and repaint.
			foreach (MonoBehaviour b in Live()) if (Messages.Has(b, "OnGUI")) { GUI.BeginPass(); Messages.Send(b, "OnGUI", null, false); }
			Tick(Coroutine.Phase.EndOfFrame);
			EndOfFrame();
			Input.EndFrame();
		}

		static void Tick(Coroutine.Phase phase)
		{
			foreach (Coroutine c in coroutines.ToArray()) c.Tick(phase);
		}

		static void RunInvokes()
		{
			foreach (MonoBehaviour b in behaviours.ToArray().OfType<MonoBehaviour>().Where(b => b.invokes.Count > 0 && !b.destroyed && b.go.activeInHierarchy))
				foreach (Invocation inv in b.invokes.ToArray())
				{
					if (inv.due > Time.time || !b.invokes.Contains(inv)) continue;
					if (inv.repeat > 0f) inv.due += inv.repeat;
					else b.invokes.Remove(inv);
					Messages.Call(b, inv.method, null);
				}
		}

		internal static void EndOfFrame()
		{
			foreach (var pair in delayedDestroys.ToArray())
				if (pair.Key <= Time.time) { delayedDestroys.Remove(pair); destroyQueue.Add(pair.Value); }
			while (destroyQueue.Count > 0)
			{
				Object[] queued = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queued) DestroyNow(o);
			}
			Application.ProcessLoads();
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				bool wasActive = go.activeInHierarchy;
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, wasActive);
				go.transform.SetParentRaw(null);
				objects.Remove(go);
				go.destroyed = true;
			}
			else if (obj is Component c)
			{
				// A Transform passed here destroys its whole GameObject in this stub, unlike
				// Unity, which refuses to destroy a Transform component and logs an error instead.
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c, c.gameObject.activeInHierarchy);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (active && mb.woken && mb.enabledRaw) Messages.Send(mb, "OnDisable", null, false);
				if (mb.woken) Messages.Send(mb, "OnDestroy", null, false);
				mb.StopAllCoroutines();
				mb.invokes.Clear();
			}
			c.destroyed = true;
			c.go.components.Remove(c);
			if (c is Behaviour b) behaviours.Remove(b);
			if (c is Collider col) Physics.colliders.Remove(col);
		}

		// A level that is not additive replaces every object but those kept with DontDestroyOnLoad.
		internal static void Unload()
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) DestroyNow(go);
		}

		internal static void Clear()
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			delayedDestroys.Clear();
		}
	}
}
