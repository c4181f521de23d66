/*
 * Times the magnet booster and, while it runs, pulls money toward the player. AddTime sets the
 * countdown from the player parameters and adds a GUI cell. OnTriggerEnter gives each money object
 * entering this collider a move-to-player action and marks it as magnetized. Update counts down
 * and ends the effect at zero.
 */
using UnityEngine;

public class MagnitController : MonoBehaviourSingleton<MagnitController> 
{
    public float LifeTime;
    public float CurrentTimeToDestroy;
    public bool IsUsing;

    private void Awake()
    {
		IsUsing = false;
		MainPlayer.OnEndRun += Reset;
    }

    public void Reset()
    {
        IsUsing = false;
        CurrentTimeToDestroy = 0;
    }

    public void AddTime()
    {
        CurrentTimeToDestroy = LifeTime = MainPlayerParameters.Instance[EBoosterType.MAGNET];
        IsUsing = true;
        GuiBoostController.Instance.AddBoostCell("Bananaster").Init(CurrentTimeToDestroy);
    }

	private void OnTriggerEnter(Collider _col)
	{
		if (!IsUsing)
			return;

	    // Colliders without an ObjectBase component are not pulled.
	    var obj = _col.gameObject.GetComponent<ObjectBase>();
	    // Only MONEY objects are pulled, and the cast below expects them to be MoneyItem.
	    if (obj == null || obj.ObjectType != EObjectType.MONEY)
			return;
	    _col.gameObject.AddComponent<ActionController>().ActionType = EAction.MOVE_TO_PLAYER;
        ((MoneyItem) obj).IsUsedMagnet = true;
	}

	public void Update()
	{
		if (!IsUsing)
			return;

		CurrentTimeToDestroy -= Time.deltaTime;

		if (CurrentTimeToDestroy <= 0)
		{
		    CurrentTimeToDestroy = 0;
			IsUsing = false;
		}
	}
}
