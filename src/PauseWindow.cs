/*
 * Pause menu. Enabling it stops the crab, disables player control and sets the animator's Pause
 * flag, and Escape resumes through the countdown state. ReturnMainMenu hides the in-game window,
 * stops the camera's iTween, restores time scale, reports the score to Nextpeer during a
 * tournament and starts a full-screen fade. FinishedFadeAllTo then resets the player and location
 * and enters the main menu.
 */
using UnityEngine;

public class PauseWindow : IWindow
{
    private IWindow _ingameWindow;

    private bool _isReturnMainMenu = false;

    void Start()
    {
        _ingameWindow = WindowsController.Instance.GetWindow("Ingame");
    }

    public override void OnEnable()
    {
        Crab.Instance.StopCrab();
        base.OnEnable();
        MainPlayer.Instance.enabled     = false;
        MainPlayer.Instance.PlayerAnimator.SetBool("Pause", true);
        // Each opening starts without the return-to-menu choice, so Escape resumes the run.
        _isReturnMainMenu = false;
    }

    void OnDisable()
    {
    }


    public override void Init()
    {
        base.Init();
    }

    void ReturnMainMenu()
    {
        _ingameWindow.StartToHide();
        _isReturnMainMenu = true;
          iTween.Stop(PlayerConversionController.Instance.cameraSmoothFollow.gameObject);
        // Time scale is set back to 1 before the 0.6 s fade starts.
        StopPause();
        WindowsController.Instance.StartFadeAllTo( FinishedFadeAllTo, 0.6f );
        if ( Nextpeer.IsCurrentlyInTournament() )
            Nextpeer.ReportControlledTournamentOverWithScore( (uint)MainPlayerParameters.Instance.CurrentScore );
        MainPlayer.Instance.PlayerAnimator.SetBool("Pause", false);
        MainPlayer.Instance.PlayerAnimator.SetBool("StartGame", false);
        MainPlayer.Instance.EndRun();
    }

    public override void Escape()
    {
        Resume();
    }

    void Resume()
    {
        if( !_isReturnMainMenu )
            WindowsController.Instance.State = ScreenState.COUNTING;
        else{
            ReturnMainMenu();
        }
    }

    public void FinishedFadeAllTo()
    {
        MainPlayer.Instance.PlayerState = MainPlayer.EPlayerState.IDLE_IN_MAIN_MENU;
        LocationConstructor.Instance.RestartLocation();
        Hide();
        WindowsController.Instance.State = ScreenState.MAIN_MENU;
        // The score is reported again here if the tournament is still running after the fade.
        if ( Nextpeer.IsCurrentlyInTournament() )
            Nextpeer.ReportControlledTournamentOverWithScore( (uint)MainPlayerParameters.Instance.CurrentScore );
    }
}
