/*
 * Quit confirmation that pauses time and player control while it is shown.
 */
using UnityEngine;

public class QuitWindow : IWindow
{
    public override void OnEnable()
    {
        base.OnEnable();
        Pause();
        MainPlayer.Instance.enabled = false;
    }

    void PressedYes()
    {
        // Invoke runs on scaled time, so time scale is restored first; otherwise the delayed Quit
        // would never run.
        StopPause();
        Invoke( "Quit", 0.1f );
    }

    void PressedNo()
    {
        Escape();
    }

    public override void Escape()
    {
        base.Escape();
        // Coming from a run, the player is re-enabled and the countdown state follows, with time
        // scale left at 0; otherwise time resumes and the previous screen returns.
        if( WindowsController.Instance.previousState == ScreenState.GAME || WindowsController.Instance.previousState == ScreenState.COUNTING )
        {
            MainPlayer.Instance.enabled = true;
            WindowsController.Instance.State    = ScreenState.COUNTING;
        }
        else{
            StopPause();
            WindowsController.Instance.State    = WindowsController.Instance.previousState;
        }
    }

    public void Quit()
    {
        Application.Quit();
    }
}
