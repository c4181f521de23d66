/*
 * Relays the player's contact with an obstacle zone. It first notifies OnCollided listeners, then
 * raises the player's jump or slide event for JUMP or GLIDE.
 */
using UnityEngine;

public class ObstacleTrigger : MonoBehaviour
{
    public enum ETriggerType
    {
        OTHER,
        GLIDE,
        JUMP
    }

    public ETriggerType Type;

    /// <summary>
    /// Starts as an empty delegate, so the call in OnTriggerEnter needs no null check unless null
    /// is assigned to it.
    /// </summary>
    public static System.Action<ObstacleTrigger> OnCollided = (a) => {};

    public void OnTriggerEnter(Collider _col)
    {
        if (_col.CompareTag("Player"))
        {
            Debug.Log("Jump: " + _col.name);
            OnCollided(this);
            // OTHER only raises OnCollided.
            switch (Type)
            {
                case ETriggerType.JUMP:
                    MainPlayer.OnJump.Invoke();
                    break;
                case ETriggerType.GLIDE:
                    MainPlayer.OnSlide.Invoke();
                    break;
            }
        }
    }
}
