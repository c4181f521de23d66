/*
 * In-run HUD. It subscribes in Awake to money pickups and distance events and passes each distance
 * to MainPlayerParameters as score. It shows money from the pickup event and score from a polling
 * coroutine. Escape asks to quit only when no hide or full-screen fade is running.
 */
using UnityEngine;
using System.Collections;

public class InGameWindow : IWindow
{
    public UILabel moneyLable;
    public UILabel scoreLable;
    public UILabel multiplierLabel;

    public int CurrentScore;

    protected override void Awake()
    {
        base.Awake();
        // These handlers are subscribed once in Awake and never removed in this class, so they
        // keep receiving events while the window is disabled.
        MainPlayerParameters.OnCollectMoney += OnCollectedMoney;
        MainPlayer.OnPassedMeters += OnPassedMeters;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Each time the window is shown for a new run, the run statistics are reset and both
        // counters start at "0"; back from respawn the run goes on with its score and money.
        if ( WindowsController.Instance.previousState != ScreenState.RESPAWN )
        {
            MainPlayerParameters.Instance.Restart();
            moneyLable.text = "0";
            scoreLable.text = "0";
        }
        // The polling coroutine is stopped in OnDisable, so each enable starts exactly one.
        StartCoroutine( UpdateScore() );
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    void OnCollectedMoney( int _all, int _last )
    {
        moneyLable.text = _all.ToString();
    }


    void OnReturnMainMenuState()
    {

    }


    public override void Hide()
    {
        base.Hide();
    }

    void OnDie()
    {
        WindowsController.Instance.State = ScreenState.RESPAWN;
    }

    void OnPassedMeters( float _passed )
    {
        MainPlayerParameters.Instance.UpdateCurrentScore( _passed );
    }

    void OnScoreMultiplierChanged()
    {
        int multiplier = System.Convert.ToInt32( MainPlayerParameters.Instance.ScoreMultiplier );
    }

    IEnumerator UpdateScore()
    {
        while( true )
        {
            // The score label lags at most 0.2 s behind CurrentScore instead of being rewritten
            // every frame.
            yield return new WaitForSeconds( 0.2f );
            scoreLable.text = MainPlayerParameters.Instance.CurrentScore.ToString();
        }
    }

    public override void Escape()
    {
        if ( !_isHiding && !WindowsController.Instance.IsActiveFadeAll )
        {
            WindowsController.Instance.State = ScreenState.QUIT;
        }


    }



    void Pause()
    {
        if ( WindowsController.Instance.State == ScreenState.GAME )
        {
            WindowsController.Instance.State = ScreenState.PAUSE;
        }
    }
}
