/*
 * Shows the frame rate on a label, recomputed each updateInterval seconds of real time as the
 * frames counted divided by the time elapsed.
 */
using UnityEngine;

public class Manager : MonoBehaviour
{
	private float lastInterval;
	private int frames = 0;
	private float fps;
	private bool statusOK;

	public float updateInterval = 0.5f;
	public UILabel FPSLabel;

	void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}

	public void Update()
	{
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		// Example: 30 frames over 0.5 s give 60.00; between recomputes the label keeps the last
		// value.
		if (timeNow > (lastInterval + updateInterval))
		{
			fps = frames / (timeNow - lastInterval);
			frames = 0;
			lastInterval = timeNow;
		}
        FPSLabel.text = "FPS: " + fps.ToString("f2");
	}
}
