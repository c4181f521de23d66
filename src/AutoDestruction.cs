/*
 * Destroys its own game object a set number of seconds after each enable, using a coroutine.
 */
using System.Collections;

using UnityEngine;

public class AutoDestruction : MonoBehaviour
{
	public float TimeToDestroy = 2.0f;

	private void OnEnable()
	{
		StartCoroutine("AutoDestroy");
	}

	private IEnumerator AutoDestroy()
	{
		yield return new WaitForSeconds(TimeToDestroy);

		Destroy(gameObject);
	}
}
