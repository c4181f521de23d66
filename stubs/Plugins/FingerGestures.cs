// Stand-in for the FingerGestures input library: the finger events the game listens to, raised by
// the start (host) through the Raise* methods, and GetSwipeDirection.
using UnityEngine;

public static class FingerGestures
{
	public enum SwipeDirection { None, Right, Left, Up, Down }
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPos);
	public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerDragBeginEventHandler OnFingerDragBegin;
	public static event FingerDragMoveEventHandler OnFingerDragMove;

	internal static void Reset() { OnFingerDown = null; OnFingerDragBegin = null; OnFingerDragMove = null; }

	public static void RaiseFingerDown(int finger, Vector2 pos) => PluginEvents.Raise(OnFingerDown, finger, pos);
	public static void RaiseFingerDragBegin(int finger, Vector2 pos, Vector2 startPos) => PluginEvents.Raise(OnFingerDragBegin, finger, pos, startPos);
	public static void RaiseFingerDragMove(int finger, Vector2 pos, Vector2 delta) => PluginEvents.Raise(OnFingerDragMove, finger, pos, delta);

	// The axis the direction lies along, when the cosine of the angle to it is at least 1 - tolerance
	// (0.2 allows about 37 degrees either side); None otherwise.
	public static SwipeDirection GetSwipeDirection(Vector2 dir, float tolerance)
	{
		float len = Mathf.Sqrt(dir.x * dir.x + dir.y * dir.y);
		if (len <= 0f) return SwipeDirection.None;
		float x = dir.x / len, y = dir.y / len, min = 1f - tolerance;
		if (x >= min) return SwipeDirection.Right;
		if (-x >= min) return SwipeDirection.Left;
		if (y >= min) return SwipeDirection.Up;
		if (-y >= min) return SwipeDirection.Down;
		return SwipeDirection.None;
	}
}
