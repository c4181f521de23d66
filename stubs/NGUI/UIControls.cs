// Stand-in for NGUI's controls: UISlider (a 0..1 value), UIImageButton (enabled state through its
// collider and sprite), UIToggle (checked state, radio groups) and UIButtonMessage (sends a method
// name to a target on click, press or release, with the button as the argument).
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float _value;
	public float value { get => _value; set => _value = Mathf.Clamp01(value); }
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = "", disabledSprite = "";
	bool _on = true;

	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return c != null ? c.enabled : _on; }
		set
		{
			_on = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			string s = value ? normalSprite : disabledSprite;
			if (target != null && !string.IsNullOrEmpty(s)) target.spriteName = s;
		}
	}
}

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> all = new List<UIToggle>();
	public int group;
	bool _value;

	// Checking a toggle of a group (group != 0) unchecks the others of that group.
	public bool value
	{
		get => _value;
		set
		{
			_value = value;
			if (value && group != 0)
				foreach (var t in all)
					if (t != this && t != null && t.group == group) t._value = false;
		}
	}

	public void Awake() { all.RemoveAll(t => t == null); all.Add(this); }
	public void OnDestroy() { all.Remove(this); }
	public void OnClick() { if (enabled) value = group != 0 || !value; }
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }
	public GameObject target;
	public string functionName = "";
	public Trigger trigger = Trigger.OnClick;

	public void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	public void OnPress(bool isPressed)
	{
		if (enabled && trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject to = target != null ? target : gameObject;
		to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
