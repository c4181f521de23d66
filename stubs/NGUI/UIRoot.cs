// Stand-in for NGUI's UIRoot (the live UI roots, UIRoot.list) and UICamera (the cameras that draw
// and take input for the UI: FindCameraForLayer, mainCamera).
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	static readonly List<UIRoot> live = new List<UIRoot>();
	public static List<UIRoot> list { get { live.RemoveAll(r => r == null); return live; } }
	public void OnEnable() { live.Add(this); }
	public void OnDisable() { live.Remove(this); }
}

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> live = new List<UICamera>();
	public static List<UICamera> list { get { live.RemoveAll(c => c == null); return live; } }
	public void OnEnable() { live.Add(this); }
	public void OnDisable() { live.Remove(this); }

	public static Camera mainCamera => list.Count > 0 ? list[0].GetComponent<Camera>() : null;

	// The UI camera that draws the layer: its camera's culling mask holds it, or it sits on that layer.
	public static UICamera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera c in list)
		{
			Camera cam = c.GetComponent<Camera>();
			if ((cam != null && (cam.cullingMask & mask) != 0) || c.gameObject.layer == layer) return c;
		}
		return null;
	}
}
