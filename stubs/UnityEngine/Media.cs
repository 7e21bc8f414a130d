// Stand-in for the Unity engine's animation and audio: Animation plays, cross-fades and stops named clips and
// keeps their states (a clip lasts its length, 0 unless the host gives one); AudioSource and AudioListener keep
// what is played, muted and stopped. Nothing is animated on screen or heard.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Play stops the states on the same layer, or all of them for StopAll, and starts the state's
	/// timer from Time.time. A state counts as playing until its time reaches the clip length,
	/// unless it loops, ping-pongs or clamps forever.
	/// </summary>
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		internal bool playing;
		internal float startTime;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public float weight { get; set; } = 1f;
		public bool enabled { get { return playing; } set { playing = value; } }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }
		public float time
		{
			get { return playing ? (Time.time - startTime) * speed : 0f; }
			set { startTime = Time.time - value / (speed == 0f ? 1f : speed); }
		}
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		internal bool Finished
		{
			get
			{
				WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode;
				return mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever && time >= length;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		AnimationState State(string name)
		{
			AnimationState s = states.FirstOrDefault(a => a.name == name);
			if (s == null && clip != null && clip.name == name) AddClip(clip, name);
			return states.FirstOrDefault(a => a.name == name);
		}
		public AnimationState this[string name] { get { return State(name); } }
		public void AddClip(AnimationClip c, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = c, wrapMode = wrapMode });
		}
		internal void CopyClipsFrom(Animation source)
		{
			foreach (AnimationState s in source.states) states.Add(new AnimationState { name = s.name, clip = s.clip, wrapMode = s.wrapMode, layer = s.layer, speed = s.speed });
		}
		public AnimationClip GetClip(string name) { AnimationState s = State(name); return s != null ? s.clip : null; }
		public int GetClipCount() { return states.Count; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = State(name);
			if (s == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState other in states) if (mode == PlayMode.StopAll || other.layer == s.layer) other.playing = false;
			s.playing = true;
			s.startTime = Time.time;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// The fade length is ignored and the clip starts at once, while Unity blends over that
		/// time.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
		public void Stop() { foreach (AnimationState s in states) s.playing = false; }
		public void Stop(string name) { AnimationState s = State(name); if (s != null) s.playing = false; }
		public bool IsPlaying(string name) { AnimationState s = State(name); return s != null && s.playing && !s.Finished; }
		public bool isPlaying { get { return states.Any(s => s.playing && !s.Finished); } }
		public void Rewind(string name) { AnimationState s = State(name); if (s != null) s.time = 0f; }
		/// <summary>
		/// Does nothing, while Unity poses the object at the current states.
		/// </summary>
		public void Sample() { }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		float started = -1f;
		public AudioClip clip { get; set; }
		public bool mute { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;
		/// <summary>The clips played with PlayOneShot, in order.</summary>
		internal readonly List<AudioClip> oneShots = new List<AudioClip>();
		internal override void Wake() { if (!woken && playOnAwake && clip != null) Play(); base.Wake(); }
		public bool isPlaying { get { return started >= 0f && (loop || clip == null || Time.time - started < clip.length || clip.length == 0f); } }
		public void Play() { started = Time.time; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { started = -1f; }
		/// <summary>
		/// Same as Stop here, so the position is lost, while Unity's Pause keeps it for resuming.
		/// </summary>
		public void Pause() { started = -1f; }
		public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { oneShots.Add(c); }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
