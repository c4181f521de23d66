/*
 * Shows the magnet's remaining time on a label every frame, and removes itself once no magnet
 * controller instance can be found.
 */
using UnityEngine;

public class BoostListener : MonoBehaviour
{
	#region Fields

	public bool IsWorking;

	public UILabel Timer;

	#endregion Fields

	#region Events

	private void Start()
	{
		IsWorking = true;
	}

	private void Update()
	{
		if (!IsWorking)
		{
			return;
		}

		if (MagnitController.Instance == null)
		{
			Destroy(gameObject);
			// Destroy only takes effect at the end of the frame, so clearing the flag stops
			// further Update calls from touching the missing controller.
			IsWorking = false;
		}
		else
		{
			// Formatted to one decimal place, so 3.14 seconds shows as "3.1".
			Timer.text = MagnitController.Instance.CurrentTimeToDestroy.ToString("f1");
		}
	}

	#endregion Events
}
