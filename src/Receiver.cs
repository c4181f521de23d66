/*
 * Parameterless methods that forward to the window controller and player singletons.
 */
using UnityEngine;

public class Receiver : MonoBehaviour {

	public void StartGame () {
		WindowsController.Instance.StartGame ();
	}

	public void Random () {
		WindowsController.Instance.IsCanRandomForPlayer = true;
	}

	public void Explode () {
		MainPlayer.Instance.Explode ();
	}
}
