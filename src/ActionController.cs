/*
 * Each frame, and only while the player's run flag is set, moves this object by its action:
 * backward along its local forward axis at 2 units per second, or easing toward the player's
 * position.
 */
using UnityEngine;



public enum EAction {

	MOVE_FORWARD = 0,
	MOVE_TO_PLAYER = 1

}


public class ActionController : MonoBehaviour {


	public EAction ActionType;



	// Update is called once per frame
	void Update () {

		if(!MainPlayer.Instance.IsCanRun){
				return;
		}

		switch (ActionType) {
		case EAction.MOVE_FORWARD:

				transform.Translate(- Vector3.forward * 2 * Time.deltaTime);

				break;
		case EAction.MOVE_TO_PLAYER:

			transform.position = Vector3.Slerp(transform.position, MainPlayer.CachedTransform.position, Time.deltaTime * MainPlayer.Instance.Speed);


			break;
		}
	}
}
