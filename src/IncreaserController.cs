/*
 * Times the increaser booster. AddTime sets the countdown from the player parameters, raises the
 * player's increaser flag and adds a "Multiplier" GUI cell. Update counts down each frame and
 * clears the flag at zero. MainPlayer.OnEndRun calls Reset.
 */
using UnityEngine;

public class IncreaserController : MonoBehaviourSingleton<IncreaserController>
{
    public float LifeTime;
    public float CurrentTimeToDestroy;
    public bool IsUsing;

    private void Awake()
    {
        IsUsing = false;
        MainPlayer.OnEndRun += Reset;
    }

    public void Reset()
    {
        MainPlayer.Instance.IsHasIncreaser = false;
        IsUsing = false;
        CurrentTimeToDestroy = 0;
    }

    public void AddTime()
    {
        // Picking up another item restarts the full duration; times do not stack.
        CurrentTimeToDestroy = LifeTime = MainPlayerParameters.Instance[EBoosterType.INCREASER];
        IsUsing = true;
        MainPlayer.Instance.IsHasIncreaser = true;
        GuiBoostController.Instance.AddBoostCell("Multiplier").Init(CurrentTimeToDestroy);
    }

    public void Update()
    {
        CurrentTimeToDestroy -= Time.deltaTime;
        if (CurrentTimeToDestroy <= 0)
        {
            CurrentTimeToDestroy = 0;
            MainPlayer.Instance.IsHasIncreaser = false;
            IsUsing = false;
        }
    }
}
