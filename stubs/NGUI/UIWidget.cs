// Stand-in for NGUI's widgets (UIWidget and the drawn kinds UILabel, UISprite, UITexture): they keep
// what the game sets (text, sprite, fill, colour, texture) and draw nothing; the start prints labels.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;

	// Bounds of the printed text in relativeTo's space: a centred box, half a font size per character wide.
	public Bounds CalculateBounds(Transform relativeTo)
	{
		Vector3 half = new Vector3((text ?? "").Length * fontSize * 0.25f, fontSize * 0.5f, 0);
		Vector3 a = transform.TransformPoint(-half), b = transform.TransformPoint(half);
		if (relativeTo != null) { a = relativeTo.InverseTransformPoint(a); b = relativeTo.InverseTransformPoint(b); }
		return new Bounds((a + b) * 0.5f, new Vector3(Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y), Mathf.Abs(b.z - a.z)));
	}
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	float _fill = 1f;
	public float fillAmount { get => _fill; set => _fill = Mathf.Clamp01(value); }

	// No atlas here, so making it pixel-perfect only snaps the position to whole pixels.
	public void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
