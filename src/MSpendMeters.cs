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

    private float _meters;

    public void OnPassedMeters(float _distance)
    {
        // Whole metres count; the fraction is kept for the next event, so 0.9 m per event adds up.
        _meters += _distance;
        CheckComplete((int)_meters);
        _meters -= (int)_meters;
    }
}
