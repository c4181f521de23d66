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
        // CheckComplete is subscribed directly, so the value OnRise raises goes straight to it.
        MainPlayer.OnRise += CheckComplete;
    }
    
    public override void Deactivate()
    {
        base.Deactivate();
        MainPlayer.OnRise -= CheckComplete; 
    }
}
