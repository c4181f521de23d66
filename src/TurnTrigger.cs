/*
 * When the player enters a turn zone, it passes the curve and rotation value to the player, then
 * passes the Switch value to LocationBase.
 */
using UnityEngine;

public class TurnTrigger : MonoBehaviour
{

    public float IsRotate;
    public int Switch;
    public Bezier Line;

    public void OnTriggerEnter(Collider _col)
    {
        if (_col.CompareTag("Player"))
        {
            Debug.Log("enter trigger");
            MainPlayer.Instance.SetTurn(Line, IsRotate);
            LocationBase.Instance.EnterInTurn(Switch);
        }
    }
}
