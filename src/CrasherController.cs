/*
 * Times the crasher booster. AddTime starts a countdown taken from the player parameters, raises
 * the player's crasher flag and adds a GUI cell. Update counts down each frame and clears the flag
 * at zero. MainPlayer.OnEndRun calls Reset.
 */
using UnityEngine;

public class CrasherController : MonoBehaviourSingleton<CrasherController>
{
    public float LifeTime;
    public float CurrentTimeToDestroy;
    public bool IsUsing;

    private void Awake()
    {
        IsUsing = false;
        enabled = true;
        MainPlayer.OnEndRun += Reset;
    }

    public void Reset()
    {
        MainPlayer.Instance.IsHasCrasher = false;
        IsUsing = false;
        CurrentTimeToDestroy = 0;
    }

    public void AddTime()
    {
        // A new pickup replaces the remaining time instead of adding to it.
        CurrentTimeToDestroy = LifeTime = MainPlayerParameters.Instance[EBoosterType.CRASHER];
        IsUsing = true;
        MainPlayer.Instance.IsHasCrasher = true;
        GuiBoostController.Instance.AddBoostCell("Crasher").Init(CurrentTimeToDestroy);
    }

    public void Update()
    {
        CurrentTimeToDestroy -= Time.deltaTime;
        if (CurrentTimeToDestroy <= 0)
        {
            MainPlayer.Instance.IsHasCrasher = false;
            CurrentTimeToDestroy = 0;
            IsUsing = false;
        }
    }
}
