/*
 * Counts jumps: while active, each MainPlayer.OnJump event passes 1 to CheckComplete, and Localize
 * fills the "<i>" placeholder with NeedValue.
 */
using System;

using P31RestKit;

public class MUseJump : MBaseMission
{

    public override string Localize()
    {
        return Localization.Localize(DescriptionKey).Replace("<i>", NeedValue.ToString());
    }

    public override void Activate()
    {
        base.Activate();
        MainPlayer.OnJump += OnJump;
    }
    
    public override void Deactivate()
    {
        MainPlayer.OnJump -= OnJump;
        base.Deactivate();
    }

    public void OnJump()
    {
        CheckComplete(1);
    }
}
