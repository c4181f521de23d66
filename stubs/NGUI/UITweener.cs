// Stand-in for NGUI's tweens: UITweener (a 0..1 factor run forward or back over unscaled time, after
// a delay; when a play ends it disables itself and sends callWhenFinished to eventReceiver) and
// TweenPosition (localPosition), TweenScale (localScale), TweenColor (the widget's colour).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f, delay;
	public GameObject eventReceiver;
	public string callWhenFinished = "";
	float _factor, _dir = 1f, _start, _last;
	bool _started;


	public void OnEnable() { _last = Time.realtimeSinceStartup; }

	public void Update()
	{
		float now = Time.realtimeSinceStartup;
		if (!_started) { _started = true; _start = now + delay; _last = now; }
		if (now < _start) { _last = now; return; }
		float dt = now - Mathf.Max(_last, _start);
		_last = now;
		_factor += duration > 0f ? _dir * dt / duration : _dir;
		bool done = _dir > 0 ? _factor >= 1f : _factor <= 0f;
		_factor = Mathf.Clamp01(_factor);
		Sample(_factor);
		if (!done) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	// Plays from the current factor toward the end (forward) or the beginning; the delay counts again.
	public void Play(bool forward)
	{
		_dir = forward ? 1f : -1f;
		_started = false;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		_started = false;
		_factor = _dir < 0 ? 1f : 0f;
		Sample(_factor);
	}

	public void Sample(float f) { OnUpdate(Mathf.Clamp01(f)); }
	protected abstract void OnUpdate(float f);

	// Begin of the tweens: the object's tween of that kind (added when missing) from its current value.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T t = go.GetComponent<T>();
		if (t == null) t = go.AddComponent<T>();
		t.duration = duration;
		t._factor = 0f;
		t._dir = 1f;
		t._started = false;
		t.enabled = true;
		return t;
	}

	protected static void EndAtOnce(UITweener t)
	{
		if (t.duration > 0f) return;
		t.Sample(1f);
		t.enabled = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Vector3 position { get => transform.localPosition; set => transform.localPosition = value; }
	protected override void OnUpdate(float f) { position = from + (to - from) * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var t = Begin<TweenPosition>(go, duration);
		t.from = t.position;
		t.to = pos;
		EndAtOnce(t);
		return t;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	public Color color
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float f) { color = Color.Lerp(from, to, f); }

	public static TweenColor Begin(GameObject go, float duration, Color c)
	{
		var t = Begin<TweenColor>(go, duration);
		t.from = t.color;
		t.to = c;
		EndAtOnce(t);
		return t;
	}
}
