// Working replacement of the iTween plug-in, written from its callers in src/: Hash, and linear MoveTo
// and ScaleTo over "time" seconds or at "speed", once (then "oncomplete") or ping-pong for ever.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves or scales one object per added component by linear interpolation over "time" seconds or at
/// "speed". Unlike iTween, which defaults to easeOutExpo, easing is always linear here, and keys
/// such as "delay" are ignored.
/// </summary>
public class iTween : MonoBehaviour {
	public enum EaseType { linear }
	public enum LoopType { none, pingPong }

	Hashtable args;
	bool scale, local;
	Vector3 from, to;
	float duration, elapsed;

	public static Hashtable Hash(params object[] pairs) {
		var table = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) table[pairs[i]] = pairs[i + 1];
		return table;
	}
	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, false);
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, true);

	static void Launch(GameObject target, Hashtable args, bool scale) {
		var tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.scale = scale;
		tween.local = scale || (args["islocal"] is bool b && b);
		tween.from = tween.Value;
		tween.to = new Vector3(Number("x", tween.from.x), Number("y", tween.from.y), Number("z", tween.from.z));
		var distance = (tween.to - tween.from).magnitude;
		tween.duration = args.ContainsKey("time") ? Number("time", 0) : distance / Number("speed", 1);
		float Number(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	Vector3 Value {
		get => scale ? transform.localScale : local ? transform.localPosition : transform.position;
		set {
			if (scale) transform.localScale = value;
			else if (local) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Update () {
		elapsed += Time.deltaTime;
		float f = duration <= 0 ? 1 : elapsed / duration;
		if (args["loopType"] is LoopType loop && loop == LoopType.pingPong) {
			f %= 2;
			Value = from + (to - from) * (f > 1 ? 2 - f : f);
			return;
		}
		Value = from + (to - from) * Math.Min(f, 1);
		if (f < 1) return;
		Destroy(this);
		if (args["oncomplete"] is string method)
			((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
	}
}
