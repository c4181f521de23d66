/// <summary>
/// The screens that WindowsController switches between.
/// </summary>
public enum ScreenState
{
	MAIN_MENU,
	SETTINGS,
	MISSIONS,
	SHOP,
	LOCATIONS,
	YOUR_RESULTS,
	RESPAWN,
	PAUSE,
	GAME,
	QUIT,
	TOP,
	COUNTING,
	CUSTOMIZE
}
