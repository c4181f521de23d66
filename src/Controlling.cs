/*
 * Turns one press, drag and release into a single swipe. Press records where the pointer started,
 * OnDrag fires at most once per press, and Release cancels the swipe.
 */
using UnityEngine;

public class Controlling : MonoBehaviour {
	private Vector3 _startDrag;

    public bool StartSwipe = false;

    public Vector3 _distance;

	public void Press()
	{
     StartSwipe = true;
		_startDrag = Input.mousePosition;
        Debug.Log("Start Drag");
	}

	public void Release()
	{
        StartSwipe = false;
        Debug.Log("Stop Drag");
	}

    public void OnDrag(Vector2 _delta)
    {
        if (!StartSwipe) return;

        _distance = Input.mousePosition - _startDrag;

        // The threshold is 5% of the screen on either axis; for example, 60 px on a 1200-px-wide
        // screen. The normalized offset is sent to MainPlayer.
        if (Mathf.Abs(_distance.x / Screen.width) > 0.05f || Mathf.Abs(_distance.y / Screen.height) > 0.05f)
        {
            Debug.Log("Complete action: " + _distance);
            StartSwipe = false;
            MonoBehaviourSingleton<MainPlayer>.Instance.CheckSwipeDirection(_distance.normalized);
        }
    }
}
