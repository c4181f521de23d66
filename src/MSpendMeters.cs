using System;

using P31RestKit;

public class MSpendMeters : MBaseMission
{
    public override string Localize()
    {
        return Localization.Localize(DescriptionKey).Replace("<i>", NeedValue.ToString());
    }

    public override void Activate()
    {
        base.Activate();
        MainPlayer.OnPassedMeters += OnPassedMeters;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        MainPlayer.OnPassedMeters -= OnPassedMeters;
    }

    public void OnPassedMeters(float _distance)
    {
        // The cast truncates every event separately, so fractions are dropped: 0.9 m per event
        // adds nothing.
        CheckComplete((int)_distance);
    }
}
