/*
 * Counts collected crasher items during a run. It listens for collections only between Activate
 * and Deactivate, adds one per crasher whatever the reward, and puts NeedValue in place of "<i>"
 * in its text.
 */
using UnityEngine;

public class MCollectCrashers : MBaseMission
{
	public override string Localize()
	{
	    return Localization.Localize(DescriptionKey).Replace("<i>", NeedValue.ToString());
	}

    public override void Activate()
    {
		base.Activate();
		MainPlayer.OnCollectItem += OnCollectCrasher;
    }

    public override void Deactivate()
    {
		base.Deactivate();
		MainPlayer.OnCollectItem -= OnCollectCrasher;
    }

    public void OnCollectCrasher(ObjectBase _item, int _reward)
    {
        if (_item.ObjectType != EObjectType.CRASHER)
        {
            return;
        }

		CheckComplete(1);
    }
}
