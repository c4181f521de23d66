/*
 * Eases this object's z toward the target each frame while keeping x and y fixed; the easing rate
 * decays over time, and the component removes itself once its timer expires.
 */
using UnityEngine;

public class FollowToObject : MonoBehaviour {

	public Transform target;
	private Transform m_transform;

	public float timeFactor = 10;
	public float timeToDestroy = 2;

	void Awake () {
		m_transform = transform;
	}

	void Update () {
		if(target != null){

			timeToDestroy -= Time.deltaTime;

			Vector3 position = Vector3.Lerp(m_transform.position, target.position, Time.deltaTime * timeFactor);
			position.x = m_transform.position.x;
			position.y = m_transform.position.y;

			m_transform.position = position;

			// Decays until just under 0.5, so the follow slows but never stops.
			if(timeFactor > .5f)
				timeFactor -= Time.deltaTime * 2.5f;

			if(timeToDestroy <= 0)
				Destroy(this);

		}
	}
}
