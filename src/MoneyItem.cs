/*
 * On pickup, adds this item's Count to the player's money and plays its sound.
 */
using UnityEngine;

public class MoneyItem : ObjectBase
{
    public bool IsUsedMagnet;

    public override void OnPickUp()
    {
        MainPlayer.Instance.CollectingMoney(Count);
        Music.Instance.EffectsPlay(Sound);
    }
}
