/*
 * Keeps the object it is on alive across scene loads.
 */
using UnityEngine;

public class NotDestroing : MonoBehaviour 
{
	private void Awake () 
	{
		DontDestroyOnLoad(this.gameObject);
	}
}
