/*
 * Sets MainPlayer's speed and runs a temporary quick-boost factor. Speed goes back to startSpeed
 * at both the start and the end of a run, and grows by minIncreaseSpeed up to maxSpeed. The boost
 * ramps up to maxQuickBoostFactor, holds for the given duration, then ramps down and clears itself
 * at 1.
 */
using UnityEngine;

public class PlayerSpeedController : MonoBehaviourSingleton<PlayerSpeedController>
{
    public float startSpeed = 2.5f;
    public float startIncreaseSpeed;
    public float minIncreaseSpeed;
    public float reductionIncreasingValue = 0.01f;
    public float maxSpeed;
    public float maxQuickBoostFactor = 1.7f;
    public GameObject boostUpdateObject = null;
    float _sourceSpeed;
    float _currentSpeed;

    float _quickBoostFactor = 1.0f;
    bool _usingQuickBoost;
    bool _isReduceQuickBoost;
    public float _currentIncreaseSpeed = 0;

    private int _collectedMoneyToReduction = 0;

    void Awake()
    {
        MainPlayer.OnStartRun += OnRestart;
        MainPlayer.OnEndRun += OnRestart;
        
        _currentSpeed = _sourceSpeed;
        
        _quickBoostFactor = 1.0f;
    }

    public void EnableQuickBoost(float duration)
    {
        iTween.Stop(boostUpdateObject);

        _usingQuickBoost = true;
        _isReduceQuickBoost = false;

        // The target sits 0.1 above the cap, so the value crosses it before the tween ends and the
        // update callback clamps and stops it there. For example, going from 1.0 to 1.8 over 1.5 s
        // reaches 1.7 at about 1.31 s.
        iTween.ValueTo(
                    boostUpdateObject,
                     iTween.Hash(
                       "from", _quickBoostFactor,
                       "to", maxQuickBoostFactor + 0.1f,
                         "easeType", iTween.EaseType.linear,
                         "time", 1.5f,
                         "onupdate", "OnTweenQuickBoostUpdate",
                         "onupdatetarget", gameObject));
        

        // A boost still running loses its pending ramp-down, so the new one lasts its whole duration.
        CancelInvoke("ReduceToStartValueQuickBoost");
        Invoke("ReduceToStartValueQuickBoost", duration);
    }

    public void DisableQuickBoost()
    {
        _usingQuickBoost = false;
        _isReduceQuickBoost = false;
        iTween.Stop(boostUpdateObject);
    }

    void ReduceToStartValueQuickBoost()
    {
        // The flag is set before the tween starts, so the update callback checks against the floor
        // of 1 instead of the cap.
        _isReduceQuickBoost = true;

        // The tween aims below 1 so the value surely reaches the floor. For example, from 1.7 it
        // hits 1 after about 1.31 s.
        iTween.ValueTo(
                    boostUpdateObject,
                     iTween.Hash(
                       "from", _quickBoostFactor,
                       "to", 0.9f,
                         "easeType", iTween.EaseType.linear,
                         "time", 1.5f,
                         "onupdate", "OnTweenQuickBoostUpdate",
                         "onupdatetarget", gameObject));
    }

    void OnTweenQuickBoostUpdate(float value)
    {
        if (_isReduceQuickBoost)
        {
            // On the way down, a value at or below 1 is pinned to 1 and the boost ends, which also
            // stops the tween.
            if (value <= 1)
            {
                value = 1;
                DisableQuickBoost();
            }
        }
        else
        {
            if (value >= maxQuickBoostFactor)
            {
                // On the way up, the factor is capped and the tween stopped. The value then holds
                // until the scheduled ramp-down.
                value = maxQuickBoostFactor;
                iTween.Stop(boostUpdateObject);
            }
        }

        _quickBoostFactor = value;
    }

    void OnRestart()
    {
        MonoBehaviourSingleton<MainPlayer>.Instance.Speed = startSpeed;
    }

    void OnRespawn()
    {
    }

    void OnReturnMainMenuState()
    {
        DisableQuickBoost();
    }

    void OnCollectedMoney(int _amount)
    {
    }

    void StartSpeed(float _startSpeed)
    {
    }

    void OnTweenStartSpeedUpdate(float value)
    {
    }

    void SetPlayerSpeed(float speed)
    {
    }

    public void IncreaseSpeed()
    {
        // Adds minIncreaseSpeed and caps the result at maxSpeed. For example, speed 9.8 with a
        // step of 0.5 and a max of 10 gives 10.
        MonoBehaviourSingleton<MainPlayer>.Instance.Speed = Mathf.Clamp(MonoBehaviourSingleton<MainPlayer>.Instance.Speed + minIncreaseSpeed,
                                                        MonoBehaviourSingleton<MainPlayer>.Instance.Speed, maxSpeed);
    }
}
