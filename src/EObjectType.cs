/// <summary>
/// What a location object is: terrain, a pickup or an obstacle.
/// </summary>
public enum EObjectType
{
	TERRAIN,
	TERRAIN_TURN,
	MONEY,
	MAGNET,
	INCREASER,
	CRASHER,
	OBSTACLE,
	OBSTACLE_CAN_SLIDE
}
