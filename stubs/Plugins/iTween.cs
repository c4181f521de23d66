// Stand-in for the iTween library: each ValueTo/RotateTo/MoveTo adds an iTween component to the
// target that runs linearly over scaled time (after "delay"), then destroys itself. Hash keys are
// case-insensitive. ValueTo sends "onupdate" with the current value each frame to "onupdatetarget"
// (or the target). Stop(target) ends the target's tweens.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	static readonly List<iTween> running = new List<iTween>();
	string kind, onUpdate;
	GameObject updateTarget;
	object from, to;
	Vector3 goal;
	bool[] axes;
	bool local, begun, stopped;
	float time, delay, elapsed;

	internal static void Reset() { running.Clear(); }

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, "value");
	public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, "rotate");
	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, "move");

	public static void Stop(GameObject target)
	{
		foreach (iTween t in running.ToArray())
			if (t == null || t.gameObject == target) t.End();
	}

	static void Launch(GameObject target, Hashtable raw, string kind)
	{
		var a = new Hashtable();
		foreach (DictionaryEntry e in raw) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		if (kind != "value")
			foreach (iTween old in running.ToArray())
				if (old != null && old.gameObject == target && old.kind == kind) old.End();
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.time = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1f;
		t.delay = a.ContainsKey("delay") ? Convert.ToSingle(a["delay"]) : 0f;
		t.local = a.ContainsKey("islocal") && (bool)a["islocal"];
		t.onUpdate = a["onupdate"] as string;
		t.updateTarget = a["onupdatetarget"] as GameObject ?? target;
		t.from = Num(a["from"]);
		t.to = Num(a["to"]);
		object g = a[kind == "rotate" ? "rotation" : "position"];
		t.goal = g is Transform tr ? (kind == "rotate" ? tr.eulerAngles : tr.position) : g is Vector3 v ? v : Vector3.zero;
		t.axes = new bool[3];
		string[] names = { "x", "y", "z" };
		for (int i = 0; i < 3; i++)
			if (g != null) t.axes[i] = true;
			else if (a.ContainsKey(names[i])) { t.axes[i] = true; t.goal[i] = Convert.ToSingle(a[names[i]]); }
		running.Add(t);
	}

	static object Num(object o) => o is int || o is double || o is long ? Convert.ToSingle(o) : o;

	void End()
	{
		stopped = true;
		running.Remove(this);
		if (this != null) { enabled = false; Destroy(this); }
	}

	Vector3 Current
	{
		get => kind == "rotate" ? (local ? transform.localEulerAngles : transform.eulerAngles)
			: (local ? transform.localPosition : transform.position);
		set
		{
			if (kind == "rotate") { if (local) transform.localEulerAngles = value; else transform.eulerAngles = value; }
			else if (local) transform.localPosition = value; else transform.position = value;
		}
	}

	public void Update()
	{
		if (stopped) return;
		float dt = Time.deltaTime;
		if (delay > 0f) { delay -= dt; if (delay > 0f) return; dt = -delay; delay = 0f; }
		if (!begun) { begun = true; if (kind != "value") from = Current; }
		elapsed += dt;
		float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		if (kind == "value")
		{
			object v = from is float f0 && to is float f1 ? f0 + (f1 - f0) * p
				: from is Vector3 v0 && to is Vector3 v1 ? v0 + (v1 - v0) * p : to;
			if (!string.IsNullOrEmpty(onUpdate) && updateTarget != null)
				updateTarget.SendMessage(onUpdate, v, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			Vector3 s = (Vector3)from, c = Current;
			for (int i = 0; i < 3; i++)
				if (axes[i]) c[i] = s[i] + (kind == "rotate" ? Delta(s[i], goal[i]) : goal[i] - s[i]) * p;
			Current = c;
		}
		if (p >= 1f && !stopped) End();
	}

	// The shortest turn from a to b in degrees, as iTween turns.
	static float Delta(float a, float b) => ((b - a) % 360f + 540f) % 360f - 180f;

	public void OnDestroy() { running.Remove(this); }
}
