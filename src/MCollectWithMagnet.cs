/*
 * Counts money pickups made with the magnet: while active, each collected money item whose
 * IsUsedMagnet flag is set passes 1 to CheckComplete. The description's "<i>" placeholder shows
 * NeedValue.
 */
using System;

using P31RestKit;

public class MCollectWithMagnet : MBaseMission
{
    public override string Localize()
    {
        return Localization.Localize(DescriptionKey).Replace("<i>", NeedValue.ToString());
    }

    public override void Activate()
    {
        base.Activate();
        MainPlayer.OnCollectItem += OnCollectMoney;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        MainPlayer.OnCollectItem -= OnCollectMoney;
    }

    public void OnCollectMoney(ObjectBase _item, int _reward)
    {
        if (_item.ObjectType != EObjectType.MONEY)
        {
            return;
        }

        if (!((MoneyItem)_item).IsUsedMagnet)
        {
            return;
        }

        CheckComplete(1);
    }
}
