using System;

using P31RestKit;

/// <summary>
/// Counts slides: while active, each MainPlayer.OnSlide event passes 1 to CheckComplete, and
/// Localize fills the "&lt;i&gt;" placeholder with NeedValue.
/// </summary>
public class MUseSlide : MBaseMission
{

    public override string Localize()
    {
        return Localization.Localize(DescriptionKey).Replace("<i>", NeedValue.ToString());
    }
    
    public override void Activate()
    {
        base.Activate();
        MainPlayer.OnSlide += OnSlide;
    }
    
    public override void Deactivate()
    {
        MainPlayer.OnSlide -= OnSlide;
        base.Deactivate();
    }

    public void OnSlide()
    {
        CheckComplete(1);
    }

}
