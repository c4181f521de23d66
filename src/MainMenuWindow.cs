/*
 * Main menu. On each enable it shows the best score, starts the menu music, restores the player
 * and switches the view to menu mode. Escape shows the Chartboost more-apps screen on the first
 * press and quits on the next.
 */
using UnityEngine;
using System.Collections;

public class MainMenuWindow : IWindow
{
    private bool IsChartboost = false;

    public UILabel bestScoreLabel;

    private System.Action _finishedEvent;

    IEnumerator Start()
    {
        while (true)
        {
            // Waits frame by frame until the UI camera on layer 31 exists, since base OnEnable may
            // need it to place MoPub, and then runs OnEnable once more.
            if ( UICamera.FindCameraForLayer( 31 ) == null )
                Debug.Log( "Wait the ui camera" );
            else{
                OnEnable();
                break;
            }
            yield return null;
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        bestScoreLabel.text = MainPlayerParameters.Instance.BestScore.ToString();
        Music.Instance.PlayMainMenuMusic();
        MainPlayer.Instance.RestoreExplode();
        PlayerConversionController.Instance.ConversionTo( PlayerConversionController.ConversionType.MENU );
    }

    protected override void FinishedHide()
    {
        base.FinishedHide();
    }


    public override void Escape()
    {
        // Escape is ignored while the window is hiding or a full-screen fade runs; IsChartboost
        // stays true afterwards.
        if( !_isHiding && !WindowsController.Instance.IsActiveFadeAll )
        {
            if ( IsChartboost )
            {
                Chartboost.InterstitialOpened();
                WindowsController.Instance.State = ScreenState.QUIT;
            }
            else{
                IsChartboost = true;
                Chartboost.ShowMoreApps();
            }
        }
    }

}
