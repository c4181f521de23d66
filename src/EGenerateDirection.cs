/// <summary>
/// The way the track is laid, and the turns from one way to another.
/// </summary>
public enum EGenerateDirection
{
	UP,
	RIGHT,
	DOWN,
	LEFT,
	UP_TO_RIGHT,
	UP_TO_LEFT,
	RIGHT_TO_DOWN,
	RIGHT_TO_UP,
	DOWN_TO_LEFT,
	DOWN_TO_RIGHT,
	LEFT_TO_UP,
	LEFT_TO_DOWN
}
