/*
 * Counts collected increaser items during a run. It listens for collections only between Activate
 * and Deactivate, adds one per increaser whatever the reward, and puts NeedValue in place of "<i>"
 * in its text.
 */
using UnityEngine;

public class MCollectIncreasers : MBaseMission
{
	public override string Localize()
	{
	    return Localization.Localize(DescriptionKey).Replace("<i>", NeedValue.ToString());
	}

    public override void Activate()
    {
		base.Activate();
		MainPlayer.OnCollectItem += OnCollectIncreaser;
    }

    public override void Deactivate()
    {
		base.Deactivate();
		MainPlayer.OnCollectItem -= OnCollectIncreaser;
    }

    public void OnCollectIncreaser(ObjectBase _item, int _reward)
    {
        if (_item.ObjectType != EObjectType.INCREASER)
        {
            return;
        }

		CheckComplete(1);
    }
}
