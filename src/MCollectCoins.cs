/*
 * Counts collected money items during a run. It listens for collections only between Activate and
 * Deactivate, adds one per money item whatever the reward, and puts NeedValue in place of "<i>" in
 * its text.
 */
using UnityEngine;

public class MCollectCoins : MBaseMission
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

		CheckComplete(1);
    }
}
