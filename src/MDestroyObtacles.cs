/*
 * Counts destroyed obstacles: between Activate and Deactivate, each MainPlayer.OnDestroyObtacle
 * event passes 1 to CheckComplete, and the description's "<i>" placeholder is filled with
 * NeedValue.
 */
using System;

using P31RestKit;

public class MDestroyObtacles : MBaseMission
{
    public override string Localize()
    {
        return Localization.Localize(DescriptionKey).Replace("<i>", NeedValue.ToString());
    }

    public override void Activate()
    {
        base.Activate();
        MainPlayer.OnDestroyObtacle += OnDestroyObtacle;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        MainPlayer.OnDestroyObtacle -= OnDestroyObtacle;
    }

    public void OnDestroyObtacle()
    {
        CheckComplete(1);
    }
}
