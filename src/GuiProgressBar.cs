/*
 * Counts a remaining time down each frame and shows the fraction left as the sprite's fill.
 * Example: after Init(10), 2.5 s later the fill is 0.75. When the time reaches zero, the bar
 * disables itself, which stops Update, and fires OnFinishedCallback.
 */
using UnityEngine;

public class GuiProgressBar : MonoBehaviour
{
    public UISprite tiledSprite;
    public string userString;
    /// <summary>
    /// Starts as an empty lambda, so Update can invoke it without a null check.
    /// </summary>
    public System.Action<GuiProgressBar> OnFinishedCallback = (a) => { };

    private float _duration;
    public float _timeToRemove;
    private float _fillAmount;

    public float Duration
    {
        set
        {
            _duration = value;
        }
    }

    private void Update()
    {
        _timeToRemove -= Time.deltaTime;
        if (_timeToRemove <= 0)
        {
            enabled = false;
            OnFinishedCallback(this);
        }

        _fillAmount = _timeToRemove / _duration;
        tiledSprite.fillAmount = _fillAmount;
    }

    public void Init(float _currentTime)
    {
        _timeToRemove = _currentTime;
        _duration = _currentTime;

        if (_timeToRemove > _duration)
        {
            _duration = _timeToRemove;
        }

        enabled = true;
    }
}
