/*
 * Base class for windows. Show and Hide toggle the GameObject, and Escape hides by default.
 * StartToShow and StartToHide play the TweenPosition array forward or backward and call back
 * through the first tween. FinishedShow and FinishedHide run and clear the single pending
 * callback, and FinishedHide also hides the window. OnEnable repositions MoPub placement 0 to the
 * anchor's bottom-right corner, or to the screen's right edge when there is no anchor. Pause and
 * StopPause set the global time scale.
 */
using UnityEngine;
using System;

public class IWindow : MonoBehaviour
{
    public bool isPopup;
    public bool tweenPlayForward;
    public TweenPosition[] tweens;
    private System.Action _currentFinishedEvent;
    [HideInInspector]
    public bool _isHiding;
    public Transform MoceanAnchor;

    public bool useFadeUnder = true;
    public bool isAutoHiding = true;

    protected virtual void Awake()
    {
        if ( tweens.Length > 0 )
        {
            // The first tween carries the finish callback, so it is lengthened: with every tween
            // at 0.5 s, the callback fires at 0.6 s, after the others have ended.
            tweens[0].duration += 0.1f;
        }
    }

    public virtual void OnEnable()
    {
        // The camera is the UI camera found for layer 31; it is used to turn the anchor into
        // screen coordinates.
        if( MoceanAnchor != null )
            MoPub.Reposition( 0, MoPub.GetPlacementCoordX( MoPubPosType.BottomRight, MoceanAnchor, UICamera.FindCameraForLayer(31).camera), MoPub.GetPlacementCoordY( MoPubPosType.BottomRight, MoceanAnchor, UICamera.FindCameraForLayer(31).camera) );
        else
            MoPub.Reposition( 0, Screen.width, 0 );
    }

    public virtual void Init()
    {
    }

    public virtual void UpdateWindow()
    {
    }

    public virtual void Hide()
    {
        gameObject.SetActive( false );
    }

    public virtual void Show()
    {
        gameObject.SetActive( true );
    }

    public virtual void Escape()
    {
        Hide();
    }

    public virtual void StartToShow( System.Action _finishedEvent = null )
    {
            Show();
            foreach ( var tween in tweens )
            {
                if ( tween != null )
                {
                    tween.Play( tweenPlayForward );
                }
            }
            // This needs at least one entry in tweens. A new StartToShow or StartToHide replaces
            // any callback that has not fired yet.
            tweens[0].eventReceiver = gameObject;
            tweens[0].callWhenFinished = "FinishedShow";
            _currentFinishedEvent = _finishedEvent;
            _isHiding = false;
    }

    public virtual void StartToHide( System.Action finishedEvent = null )
    {
            foreach ( TweenPosition tween in tweens )
            {
                if ( tween != null )
                    tween.Play( !tweenPlayForward );
            }
            tweens[0].eventReceiver = gameObject;
            tweens[0].callWhenFinished = "FinishedHide";
            _currentFinishedEvent = finishedEvent;
            _isHiding = true;
    }

    protected virtual void FinishedShow()
    {
        if ( _currentFinishedEvent != null )
        {
            _currentFinishedEvent();
            _currentFinishedEvent = null;
        }
        _isHiding = false;
    }

    protected virtual void FinishedHide()
    {
        if ( _currentFinishedEvent != null )
        {
            _currentFinishedEvent();
            _currentFinishedEvent = null;
        }
        // The callback runs before Hide, so it still sees the window active.
        Hide();
        _isHiding = true;
    }

    public void ResetTweens()
    {
        foreach ( var tween in tweens )
        {
            if ( tween != null )
                tween.ResetToBeginning();
        }
    }


    // ----------------------------- PAUSE ------------------------------

    public void Pause()
    {
        Time.timeScale = 0f;
    }

    public void StopPause()
    {
        CancelInvoke( "_Pause" );
        Time.timeScale = 1f;
    }
}
