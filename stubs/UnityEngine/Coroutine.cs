// Stand-in for the Unity engine's coroutines and yield instructions: nested IEnumerators and Coroutines,
// WaitForSeconds in scaled time, WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation and `yield return null`.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Only 0 or 1 in this stub; Unity reports intermediate load progress.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		/// <summary>
		/// Stored only: ProcessLoads finishes a load whatever this holds, where Unity holds a scene
		/// load short of completion while it is false.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase { Update, FixedUpdate, EndOfFrame }

		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		int waitFrame;
		float waitUntil;
		internal bool done;

		Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal static Coroutine Begin(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine(owner, routine, methodName);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			owner.coroutines.Add(co);
			World.coroutines.Add(co);
			co.Advance();
			return co;
		}

		internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
			World.coroutines.Remove(this);
		}

		// Runs the routine until its next yield, entering nested routines as it goes.
		void Advance()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); return; }
				if (done) return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) { Stop(); return; }
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) { stack.Push(nested); continue; }
				waitingFor = current;
				waitFrame = Time.frameCount;
				if (current is WaitForSeconds wait) waitUntil = Time.time + wait.seconds;
				return;
			}
		}

		internal void Tick(Phase phase)
		{
			if (done) return;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) { Stop(); return; }
			if (Ready(phase)) Advance();
		}

		bool Ready(Phase phase)
		{
			switch (waitingFor)
			{
				case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
				case WaitForFixedUpdate _: return phase == Phase.FixedUpdate;
				case WaitForSeconds _: return phase == Phase.Update && Time.frameCount > waitFrame && Time.time >= waitUntil;
				case Coroutine other: return phase == Phase.Update && other.done;
				case AsyncOperation op: return phase == Phase.Update && op.isDone;
				case WWW www: return phase == Phase.Update && www.isDone;
				default: return phase == Phase.Update && Time.frameCount > waitFrame;
			}
		}
	}
}
