/*
 * Counts collected magnet items during a run. It listens for collections only between Activate and
 * Deactivate, adds one per magnet whatever the reward, and puts NeedValue in place of "<i>" in its
 * text.
 */
using UnityEngine;

public class MCollectMagnets : MBaseMission
{
	public override string Localize()
	{
	    return Localization.Localize(DescriptionKey).Replace("<i>", NeedValue.ToString());
	}

    public override void Activate()
    {
		base.Activate();
		MainPlayer.OnCollectItem += OnCollectMagnet;
    }

    public override void Deactivate()
    {
		base.Deactivate();
		MainPlayer.OnCollectItem -= OnCollectMagnet;
    }

    public void OnCollectMagnet(ObjectBase _item, int _reward)
    {
        if (_item.ObjectType != EObjectType.MAGNET)
        {
            return;
        }

		CheckComplete(1);
    }
}
