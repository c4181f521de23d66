/*
 * Tracks the score during a run, setting Value to the latest score instead of adding to it. The
 * mission completes as soon as a reported score reaches NeedValue.
 */
using UnityEngine;

public class MCollectPoints : MBaseMission
{
	public override string Localize()
	{
	    return Localization.Localize(DescriptionKey).Replace("<i>", NeedValue.ToString());
	}

    public override void Activate()
    {
		base.Activate();
		MainPlayerParameters.OnUpdateScore += OnCheckScore;
    }

    public override void Deactivate()
    {
		MainPlayerParameters.OnUpdateScore -= OnCheckScore;
		base.Deactivate();
    }

    public void OnCheckScore(int _score)
    {
    	Value = _score;
		if (_score >= NeedValue)
		{
			Deactivate();
            Complete();
		}
    }
}
