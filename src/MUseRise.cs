/*
 * Counts rises: while active, each MainPlayer.OnRise event passes 1 to CheckComplete, and Localize
 * fills the "<i>" placeholder with NeedValue.
 */
using System;

using P31RestKit;

public class MUseRise : MBaseMission
{

    public override string Localize()
    {
        return Localization.Localize(DescriptionKey).Replace("<i>", NeedValue.ToString());
    }

    public override void Activate()
    {
        base.Activate();
        MainPlayer.OnRise += OnRise;
    }
    
    public override void Deactivate()
    {
        base.Deactivate();
        MainPlayer.OnRise -= OnRise; 
    }

    public void OnRise()
    {
        CheckComplete(1);
    }
}
