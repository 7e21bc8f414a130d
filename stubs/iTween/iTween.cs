// Stand-in for the iTween tweening library: a small working replacement for the calls the scripts make. Each
// tween is an iTween component on the target that moves, scales, rotates, shakes or sends onupdate values over
// its time on the frame loop (scaled time unless "ignoretimescale"), after its delay, with its ease, then sends
// "oncomplete". Stop removes an object's tweens. Paths are Catmull-Rom curves through their points.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these eases exist in this stub, unlike iTween, whose EaseType also has quart, quint,
	/// circ, back and elastic eases among others, so the enum's numeric values differ after
	/// easeInOutCubic.
	/// </summary>
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, linear, spring, bounce }

	enum Kind { Move, Scale, Rotate, Value, Shake }

	Kind kind;
	Hashtable args;
	float duration, delay, elapsed;
	bool unscaled, started;
	EaseType ease = EaseType.easeOutExpo;
	Vector3 from, to;
	object valueFrom, valueTo;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, true); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, false); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, false); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args, false); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Shake, Hash("amount", amount, "time", time), false); }

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) Destroy(tween);
	}

	/// <summary>Turns the object a step toward looking at the point, as far as the time allows this frame.</summary>
	public static void LookUpdate(GameObject target, Vector3 looktarget, float time)
	{
		Transform t = target.transform;
		Quaternion goal = Quaternion.LookRotation(looktarget - t.position);
		t.rotation = Quaternion.Slerp(t.rotation, goal, time > 0f ? Time.deltaTime / time : 1f);
	}

	static void Launch(GameObject target, Kind kind, Hashtable args, bool reverse)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.duration = Number(args["time"], 1f);
		tween.delay = Number(args["delay"], 0f);
		tween.unscaled = args["ignoretimescale"] is bool b && b;
		if (args["easetype"] is EaseType e) tween.ease = e;
		else if (args["easetype"] is string s) tween.ease = Enum.GetValues(typeof(EaseType)).Cast<EaseType>().FirstOrDefault(x => x.ToString().Equals(s, StringComparison.OrdinalIgnoreCase));
		if (reverse)
		{
			tween.Prepare();
			Vector3 start = tween.to;
			tween.to = tween.from;
			tween.from = start;
			tween.Apply(start);
			tween.started = true;
		}
	}

	static float Number(object value, float fallback) { return value == null ? fallback : Convert.ToSingle(value); }

	// Start and goal of the tween, read when it begins after its delay.
	void Prepare()
	{
		Transform t = transform;
		switch (kind)
		{
			case Kind.Move:
				from = t.position;
				to = args["position"] is Transform p ? p.position : args["position"] is Vector3 v ? v : from;
				if (args.ContainsKey("x")) to.x = Number(args["x"], 0f);
				if (args.ContainsKey("y")) to.y = Number(args["y"], 0f);
				if (args.ContainsKey("z")) to.z = Number(args["z"], 0f);
				break;
			case Kind.Scale:
				from = t.localScale;
				to = args["scale"] is Transform s ? s.localScale : args["scale"] is Vector3 sv ? sv : from;
				break;
			case Kind.Rotate:
				from = t.eulerAngles;
				to = args["rotation"] is Transform r ? r.eulerAngles : args["rotation"] is Vector3 rv ? rv : from;
				for (int i = 0; i < 3; i++) to[i] = from[i] + Mathf.DeltaAngle(from[i], to[i]);
				break;
			case Kind.Shake:
				from = t.position;
				to = (Vector3)args["amount"];
				break;
			case Kind.Value:
				valueFrom = args["from"];
				valueTo = args["to"];
				break;
		}
	}

	void Update()
	{
		float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delay > 0f) { delay -= dt; return; }
		if (!started) { Prepare(); started = true; }
		elapsed += dt;
		float p = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		if (kind == Kind.Shake)
		{
			// The shake offset here is a random point in the unit sphere, scaled per axis by the
			// amount and fading as the tween progresses, unlike iTween, which picks each axis
			// separately at random within plus or minus its amount.
			transform.position = p < 1f ? from + Vector3.Scale(UnityEngine.Random.insideUnitSphere, to) * (1f - p) : from;
		}
		else if (kind == Kind.Value)
		{
			object value = Interpolate(valueFrom, valueTo, Ease(ease, p));
			string onupdate = args["onupdate"] as string;
			if (onupdate != null) (args["onupdatetarget"] as GameObject ?? gameObject).SendMessage(onupdate, value, SendMessageOptions.DontRequireReceiver);
		}
		else Apply(Vector3.LerpUnclamped(from, to, Ease(ease, p)));
		if (p >= 1f) Complete();
	}

	void Apply(Vector3 value)
	{
		if (kind == Kind.Move) transform.position = value;
		else if (kind == Kind.Scale) transform.localScale = value;
		else if (kind == Kind.Rotate) transform.eulerAngles = value;
	}

	void Complete()
	{
		Destroy(this);
		string oncomplete = args["oncomplete"] as string;
		if (oncomplete != null) (args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(oncomplete, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}

	static object Interpolate(object a, object b, float t)
	{
		if (a is Vector3 va) return Vector3.LerpUnclamped(va, (Vector3)b, t);
		if (a is Vector2 v2) return (Vector2)Vector3.LerpUnclamped(v2, (Vector2)b, t);
		if (a is Color ca) { Color cb = (Color)b; return new Color(ca.r + (cb.r - ca.r) * t, ca.g + (cb.g - ca.g) * t, ca.b + (cb.b - ca.b) * t, ca.a + (cb.a - ca.a) * t); }
		if (a is Rect ra)
		{
			Rect rb = (Rect)b;
			return new Rect(ra.x + (rb.x - ra.x) * t, ra.y + (rb.y - ra.y) * t, ra.width + (rb.width - ra.width) * t, ra.height + (rb.height - ra.height) * t);
		}
		float fa = Convert.ToSingle(a), fb = Convert.ToSingle(b);
		return fa + (fb - fa) * t;
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * Mathf.Pow(1f - t, 3f);
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
			case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo: return t < 0.5f ? Ease(EaseType.easeInExpo, t * 2f) / 2f : 0.5f + Ease(EaseType.easeOutExpo, t * 2f - 1f) / 2f;
			// The spring ease here is a damped cosine that ends at exactly 1, unlike iTween's own
			// spring curve, so values between the two ends differ.
			case EaseType.spring: return t >= 1f ? 1f : 1f - Mathf.Cos(t * Mathf.PI * 4.5f) * (1f - t) * (1f - t);
			default:
				// bounce: eases out with bounces
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
		}
	}

	static Vector3[] Points(Transform[] path) { return path.Select(t => t.position).ToArray(); }

	public static Vector3 PointOnPath(Transform[] path, float percent) { return PointOnPath(Points(path), percent); }
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		var pts = new Vector3[path.Length + 2];
		Array.Copy(path, 0, pts, 1, path.Length);
		pts[0] = path[0] + (path[0] - path[1]);
		pts[pts.Length - 1] = path[path.Length - 1] + (path[path.Length - 1] - path[path.Length - 2]);
		int sections = pts.Length - 3;
		int current = Mathf.Min(Mathf.FloorToInt(percent * sections), sections - 1);
		if (current < 0) current = 0;
		float u = percent * sections - current;
		Vector3 a = pts[current], b = pts[current + 1], c = pts[current + 2], d = pts[current + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}
	public static void PutOnPath(GameObject target, Transform[] path, float percent) { target.transform.position = PointOnPath(path, percent); }
	public static void PutOnPath(Transform target, Transform[] path, float percent) { target.position = PointOnPath(path, percent); }
	public static void PutOnPath(GameObject target, Vector3[] path, float percent) { target.transform.position = PointOnPath(path, percent); }
	public static float PathLength(Transform[] path) { return PathLength(Points(path)); }
	public static float PathLength(Vector3[] path)
	{
		int steps = path.Length * 20;
		float length = 0f;
		Vector3 previous = PointOnPath(path, 0f);
		for (int i = 1; i <= steps; i++)
		{
			Vector3 point = PointOnPath(path, (float)i / steps);
			length += Vector3.Distance(previous, point);
			previous = point;
		}
		return length;
	}
}
