/*
 * Spawns decorations from a random list of pooled prefab names, one per frame, either onto unused
 * anchor points or scattered in a rectangle around this object. Regenerate destroys the current
 * ones and frees their points before spawning again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DecorateAsyncLoader : MonoBehaviour
{
	[System.Serializable]
	public class DecorateObject
	{
		public Transform Point;
		public bool Used;
		public GameObject Object;
	}

	public string[] ObjectPrefabs;
	public List<DecorateObject> AsyncObjects;

	public int Count;
	public bool IsRandom;
	public bool IsRandomRotation;
	public Vector2 RandomArea;

	// Use this for initialization
	private void Start()
	{
		// Start only spawns when Count is positive, because Generate's do-while always runs its
		// body once.
		if (Count > 0)
		{
			StartCoroutine("Generate");
		}
	}

	public void Regenerate()
	{
		foreach (DecorateObject o in AsyncObjects)
		{
			if (o.Object != null)
			{
				Destroy(o.Object);
			}

			o.Used = false;
		}

		StartCoroutine("Generate");
	}

	private IEnumerator Generate()
	{
		int i = 0;

		do
		{
			// The object is looked up in the location's pool, and the result is cloned with
			// Instantiate.
			string _name = ObjectPrefabs[NGUITools.RandomRange(0, ObjectPrefabs.Length - 1)];
			Object _object = LocationBase.Instance.GetPulledObject(_name);

			if (_object != null)
			{
				GameObject _decoration = (GameObject)Instantiate(_object);

				if (_decoration != null)
				{
					Transform _point = null;
					int _pointIndex = 0;

					if (!IsRandom)
					{
						// A random point is drawn again until the chosen one is not yet used.
						do
						{
							_pointIndex = NGUITools.RandomRange(0, AsyncObjects.Count - 1);
							_point = AsyncObjects[_pointIndex].Point;
						}
						while (AsyncObjects[_pointIndex].Used);

						AsyncObjects[_pointIndex].Used = true;
						// The instance is stored on its point so that Regenerate can destroy it
						// later.
						AsyncObjects[_pointIndex].Object = _decoration;

						_decoration.transform.parent = _point;
						// This shifts the object along z by a multiple of 2, so a roll of -1
						// places it 2 units back.
						_decoration.transform.position = _point.position + new Vector3(0, 0, NGUITools.RandomRange(-2, 2) * 2);
						_decoration.transform.eulerAngles = IsRandomRotation ? new Vector3(0f, Random.Range(0f, 360f), 0f) : _point.eulerAngles;
					}
					else
					{
						_decoration.transform.parent = this.transform;
						// RandomArea is cast to int, so an area of (3.7, 2.2) gives x offsets
						// bounded by ±3 and z offsets bounded by ±2.
						_decoration.transform.position = this.transform.position + new Vector3(NGUITools.RandomRange((int)-RandomArea.x, (int)RandomArea.x), 0, NGUITools.RandomRange((int)-RandomArea.y, (int)RandomArea.y));
						_decoration.transform.eulerAngles = IsRandomRotation ? new Vector3(0f, Random.Range(0f, 360f), 0f) : Vector3.zero;
					}
				}
			}
			else
			{
				Debug.LogWarning(_name + " не закеширован. Возможно забыли прописать в локации.");
			}

			// Waiting for the frame end spreads the spawning over frames.
			yield return new WaitForEndOfFrame();

			i++;
		}
		while (i < Count);
	}
}
