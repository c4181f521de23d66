/*
 * A mission whose Activate and Deactivate do nothing, so starting a run resets neither Value nor
 * IsComplete.
 */
using UnityEngine;

public class MTest : MBaseMission
{
	public override void Activate()
	{
	}

	public override void Deactivate()
	{
	}
}
