/*
 * Small working replacement for the iTween tween library, written from the scripts' calls. Each
 * tween is a component on its target that advances in Update over real frames, sends its onupdate
 * value, ends with its oncomplete message and removes itself. Hash keys are read without regard to
 * case; a new move, rotate, scale, fade or audio tween replaces one of the same kind on the target,
 * and a named value tween one of the same name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, linear, easeOutExpo }

	public string type;
	public string tweenName;
	public float time;
	float elapsed;
	EaseType easeType;
	Action<float> apply;
	string onupdate, oncomplete;
	bool running = true;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		return table;
	}

	static Hashtable Lower(Hashtable args)
	{
		Hashtable table = new Hashtable();
		foreach (DictionaryEntry e in args) table[((string)e.Key).ToLowerInvariant()] = e.Value;
		return table;
	}

	static float Float(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	static iTween Launch(GameObject target, string type, Hashtable args, Action<float> apply, object conflictKey)
	{
		if (conflictKey != null)
			foreach (iTween other in target.GetComponents<iTween>())
				if (other.running && other.type == type && Equals(other.conflict, conflictKey)) other.Finish(false);
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.conflict = conflictKey;
		tween.apply = apply;
		// Only time, name, onupdate, oncomplete and easetype are read. Keys that iTween honours,
		// such as delay and looptype, are ignored, and the ease names are only a few of iTween's.
		tween.time = Float(args, "time", 1f);
		tween.tweenName = args["name"] as string;
		tween.onupdate = args["onupdate"] as string;
		tween.oncomplete = args["oncomplete"] as string;
		object ease = args["easetype"];
		tween.easeType = ease is EaseType e ? e : ease is string s ? (EaseType)Enum.Parse(typeof(EaseType), s, true) : EaseType.easeOutExpo;
		return tween;
	}

	object conflict;

	void Update()
	{
		if (!running) return;
		elapsed += Time.deltaTime;
		float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		apply(Ease(t));
		if (t >= 1f) Finish(true);
	}

	void Finish(bool complete)
	{
		running = false;
		enabled = false;
		Destroy(this);
		if (complete && oncomplete != null) gameObject.SendMessage(oncomplete, null);
	}

	float Ease(float t)
	{
		switch (easeType)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args)
	{
		args = Lower(args);
		Transform tr = target.transform;
		List<Vector3> nodes = new List<Vector3> { tr.position };
		if (args["path"] is Vector3[] path) nodes.AddRange(path);
		else nodes.Add((Vector3)args["position"]);
		float length = 0f;
		for (int i = 1; i < nodes.Count; i++) length += Vector3.Distance(nodes[i - 1], nodes[i]);
		Launch(target, "move", args, t =>
		{
			// Follows the nodes in straight pieces at even speed, where iTween curves its path
			// through them.
			float along = t * length;
			for (int i = 1; i < nodes.Count; i++)
			{
				float piece = Vector3.Distance(nodes[i - 1], nodes[i]);
				if (along <= piece || i == nodes.Count - 1)
				{
					tr.position = Vector3.Lerp(nodes[i - 1], nodes[i], piece > 0f ? along / piece : 1f);
					return;
				}
				along -= piece;
			}
		}, "position");
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		Transform tr = target.transform;
		Quaternion from = tr.rotation, to = Quaternion.Euler(rotation);
		Launch(target, "rotate", Hash("time", time), t => tr.rotation = Quaternion.Slerp(from, to, t), "rotation");
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Transform tr = target.transform;
		Vector3 from = tr.localScale;
		Launch(target, "scale", Hash("time", time), t => tr.localScale = Vector3.Lerp(from, scale, t), "scale");
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		GUITexture texture = target.GetComponent<GUITexture>();
		Renderer renderer = target.GetComponent<Renderer>();
		float from = texture != null ? texture.color.a : renderer != null && renderer.material != null ? renderer.material.color.a : 1f;
		Launch(target, "fade", Hash("time", time), t =>
		{
			float a = Mathf.Lerp(from, alpha, t);
			if (texture != null) texture.color.a = a;
			else if (renderer != null && renderer.material != null) renderer.material.color.a = a;
		}, "alpha");
	}

	public static void AudioTo(GameObject target, Hashtable args)
	{
		args = Lower(args);
		AudioSource source = args["audiosource"] as AudioSource ?? target.audio;
		float fromVolume = source.volume, fromPitch = source.pitch;
		float toVolume = Float(args, "volume", fromVolume), toPitch = Float(args, "pitch", fromPitch);
		Launch(target, "audio", args, t =>
		{
			source.volume = Mathf.Lerp(fromVolume, toVolume, t);
			source.pitch = fromPitch + (toPitch - fromPitch) * t;
		}, source);
	}

	/// <summary>Moves the source's volume and pitch towards the targets by the part of "time" this frame takes.</summary>
	public static void AudioUpdate(GameObject target, Hashtable args)
	{
		args = Lower(args);
		AudioSource source = args["audiosource"] as AudioSource ?? target.audio;
		float t = Mathf.Clamp01(Time.deltaTime / Mathf.Max(Float(args, "time", 1f), 1e-5f));
		source.volume += (Float(args, "volume", source.volume) - source.volume) * t;
		source.pitch += (Float(args, "pitch", source.pitch) - source.pitch) * t;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		args = Lower(args);
		float from = Float(args, "from", 0f), to = Float(args, "to", 0f);
		iTween tween = null;
		tween = Launch(target, "value", args, t =>
		{
			if (tween.onupdate != null) target.SendMessage(tween.onupdate, from + (to - from) * t);
		}, args["name"]);
	}

	public static void StopByName(string name)
	{
		foreach (iTween tween in FindObjectsOfType(typeof(iTween)))
			if (tween.running && tween.tweenName == name) tween.Finish(false);
	}
}
