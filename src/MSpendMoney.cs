/*
 * Counts money spent toward NeedValue, passing each spent amount to CheckComplete; the
 * description's "<i>" placeholder shows NeedValue.
 */
using System;

using P31RestKit;

public class MSpendMoney : MBaseMission
{
    public override string Localize()
    {
        return Localization.Localize(DescriptionKey).Replace("<i>", NeedValue.ToString());
    }

    public override void Activate()
    {
        base.Activate();
        MainPlayerParameters.OnSpendMoney += OnSpend;
    }

    public override void Deactivate()
    {
        MainPlayerParameters.OnSpendMoney -= OnSpend;
        base.Deactivate();
    }

    /// <summary>
    /// Listening follows the shop screen: entering SHOP activates and leaving it deactivates, so
    /// only spending while the shop is open counts.
    /// </summary>
    public override void ChangeWindow(ScreenState _prev, ScreenState _next)
    {
        if (_next == ScreenState.SHOP)
        {
            Activate();
        }
        else if (_prev == ScreenState.SHOP)
        {
            Deactivate();
        }
    }

    public void OnSpend(int _money)
    {
        CheckComplete(_money);
    }
}
