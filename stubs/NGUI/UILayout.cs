// Stand-in for NGUI's layout pieces: UIGrid (Reposition lays the children out in cells),
// UIScrollView (drag moves the content, ResetPosition puts it back) and UIDragScrollView (passes
// the drags on its object to a scroll view).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine;
	public bool sorted, hideInactive = true;

	public void Start() { Reposition(); }

	// Row by row (Horizontal) or column by column (Vertical), wrapping after maxPerLine cells when set.
	public void Reposition()
	{
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z)
				: new Vector3(cellWidth * y, -cellHeight * x, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; y++; }
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public Movement movement = Movement.Horizontal;
	bool _kept;
	Vector3 _start;

	void Keep() { if (!_kept) { _kept = true; _start = transform.localPosition; } }

	public void MoveRelative(Vector3 d)
	{
		Keep();
		if (movement == Movement.Horizontal) d.y = 0;
		if (movement == Movement.Vertical) d.x = 0;
		transform.localPosition += new Vector3(d.x, d.y, 0);
	}

	public void ResetPosition() { Keep(); transform.localPosition = _start; }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	public void OnDrag(Vector2 delta)
	{
		if (enabled && scrollView != null) scrollView.MoveRelative(new Vector3(delta.x, delta.y, 0));
	}
}
