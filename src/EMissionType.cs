/// <summary>
/// The three mission slots of a location.
/// </summary>
public enum EMissionType
{
	GOAL,
	MISSION_1,
	MISSION_2
}
