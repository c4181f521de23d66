/// <summary>
/// Boosters in the order of MainPlayerParameters.Boosters.
/// </summary>
public enum EBoosterType
{
	MAGNET,
	CRASHER,
	INCREASER
}
