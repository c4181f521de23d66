/*
 * Passes trigger entries from colliders tagged "Obtacle" to the player's collision check.
 */
using UnityEngine;

public class CharacterCollision : MonoBehaviour {

	public void OnTriggerEnter (Collider _col) {

		if (!_col.CompareTag ("Obtacle"))
						return;

		Debug.Log ("Collide");

		MainPlayer.Instance.CheckCollide (_col);
	}


}
