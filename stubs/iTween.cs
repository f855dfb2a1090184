// Stand-in for iTween (a tweening library), not iTween itself: only what the scripts in src/ call
// (Hash, MoveTo, ScaleTo, two ease types), written from those callers. A tween is a component on its
// target that advances by Time.deltaTime, so a paused game freezes it.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeOutBounce }

	bool scale, begun;
	Hashtable args;
	Vector3 from, to;
	float elapsed;

	public static Hashtable Hash(params object[] args) {
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>To "position", or to "x" and "y" keeping the rest.</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	// 同じ種類の動きは置き換える。ただし動いているものと同じ呼び出しは無視する
	static void Launch(GameObject target, Hashtable args, bool scale) {
		var running = target.components.OfType<iTween>().FirstOrDefault(t => t.enabled && t.scale == scale);
		if (running != null) {
			if (running.args.Count == args.Count && args.Keys.Cast<object>().All(k => Equals(args[k], running.args[k]))) return;
			running.Stop();
		}
		var tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.scale = scale;
	}

	float Get(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

	Vector3 Value {
		get => scale ? transform.localScale : transform.position;
		set { if (scale) transform.localScale = value; else transform.position = value; }
	}

	void Update() {
		elapsed += Time.deltaTime;
		float time = Get("time", 1), t = elapsed - Get("delay", 0);
		if (t < 0) return;
		if (!begun) {
			begun = true;
			from = Value;
			var key = scale ? "scale" : "position";
			to = args.ContainsKey(key) ? (Vector3)args[key] : new Vector3(Get("x", from.x), Get("y", from.y), from.z);
		}
		t = time > 0 ? t / time : 1;
		if ((args["looptype"] as string) == "pingPong") {
			t %= 2;
			if (t > 1) t = 2 - t;
		}
		else if (t >= 1) {
			Value = to;
			Stop();
			if (args["oncomplete"] is string message) gameObject.SendMessage(message);
			return;
		}
		Value = from + (to - from) * (EaseType.easeOutBounce.Equals(args["easetype"]) ? Bounce(t) : t);
	}

	void Stop() {
		enabled = false;
		Destroy(this);
	}

	static float Bounce(float t) {
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + .75f;
		if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + .9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + .984375f;
	}
}
