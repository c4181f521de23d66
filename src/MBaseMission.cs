/*
 * Base for missions that subscribe to the run and window events while enabled: the start of a run
 * calls Activate and the end of a run calls Deactivate. Subclasses add progress through
 * CheckComplete. Once Value reaches NeedValue, the mission deactivates and Complete gives a
 * crystal unless skipped, adds experience, marks the mission done and passes it to the missions
 * manager.
 */
using UnityEngine;

public abstract class MBaseMission : MonoBehaviour
{
    public string Persona;
    public string IconName;
    public string DescriptionKey;
    public int NeedValue;
    public int Value;
    public bool ResetOnEnd;
    public bool IsComplete;

    public virtual void Activate()
    {
        Debug.Log("Активация миссии: " + name);
        IsComplete = false;
        // Without ResetOnEnd, Value is kept, so progress builds up across runs.
        if (ResetOnEnd)
        {
            Value = 0;
        }
    }

    public virtual void Deactivate()
    {
        Debug.Log("Деактивация миссии: " + name);
    }

    public virtual void ChangeWindow(ScreenState _prev, ScreenState _next)
    {
    }

    public virtual string Localize()
    {
        return Localization.Localize(DescriptionKey);
    }

    public virtual void Complete(bool _skip = false)
    {
        if (!_skip)
        {
            MonoBehaviourSingleton<MainPlayerParameters>.Instance.Crystal++;
        }

        MonoBehaviourSingleton<MainPlayerParameters>.Instance.AddExpirience();

        IsComplete = true;
        MonoBehaviourSingleton<MMissionsManager>.Instance.CompleteMission(this);
    }

    public void CheckComplete(int _value = 1)
    {
        // Example: with NeedValue 5 and Value 4, one more call makes Value 5 and completes the
        // mission.
        Value += _value;
        if (Value >= NeedValue)
        {
            Deactivate();
            Complete();
        }
    }

    public void OnEnable()
    {
        Debug.Log("Включение миссии: " + name);
        MainPlayer.OnStartRun += Activate;
        MainPlayer.OnEndRun += Deactivate;
        WindowsController.OnChangeWindow += ChangeWindow;
    }

    public void OnDisable()
    {
        Debug.Log("Выключение миссии: " + name);
        MainPlayer.OnStartRun -= Activate;
        MainPlayer.OnEndRun -= Deactivate;
        WindowsController.OnChangeWindow -= ChangeWindow;
    }
}
