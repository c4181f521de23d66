/*
 * Slide-in panel driven by one TweenPosition. Init stores the tween's start and end points and
 * hides the panel. StartToShow jumps to the stored start and slides to the stored end, and
 * StartToHide slides from wherever the panel is to the mirror of the stored start.
 */
using UnityEngine;

public class QuickStartWindow : IWindow
{
    public TweenPosition tweener;
    private Vector3 _tweenFrom;
    private Vector3 _tweenTo;

    public override void Init()
    {
        Hide();
        _tweenFrom = tweener.from;
        _tweenTo   = tweener.to;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Hide cancels this 3-second call, so it only fires if the panel stays shown that long.
        Invoke( "HideAtEndDurationTime", 3f );
    }

    public override void Hide()
    {
        CancelInvoke( "HideAtEndDurationTime" );
        tweener.enabled = false;
        base.Hide();
    }

    public override void StartToHide( System.Action _finishedEvent )
    {
        tweenPlayForward = false; 
        tweener.from = tweener.transform.localPosition;
        // For a stored start of (-400, 0, 0), the panel leaves toward (400, 0, 0).
        tweener.to = _tweenFrom * -1f;
        tweener.ResetToBeginning();
        base.StartToHide( _finishedEvent );
    }

    public override void StartToShow( System.Action _finishedEvent  )
    {
        tweenPlayForward    = true; 
        tweener.transform.localPosition = _tweenFrom;
        tweener.from        = _tweenFrom;
        tweener.to          = _tweenTo;
        tweener.ResetToBeginning();
        base.StartToShow( _finishedEvent  );
    }


    public void ShortQuickStart()
    {
    }

    public void LongQuickStart()
    {
    }

    void OnBeginRun()
    {
    }

    void OnReturnMainMenuState()
    {
        Hide();
    }

    void HideAtEndDurationTime()
    {
    }

}
