/*
 * Counts collisions with obstacles, optionally filtered by name, and completes at
 * needCollisionCount. Init resumes the count from a saved fraction of the target.
 */
using System;
using UnityEngine;

public class MissionCollision : AbstractMission
{
	public int needCollisionCount;

	private float _collisionCount;

	public string objectName = string.Empty;

	public bool isExactComparisonName = true;

	public override float Progress
	{
		get
		{
			return CalculateProgress(_collisionCount, needCollisionCount);
		}
	}

	public override void Init()
	{
		string key = MonoBehaviourSingleton<LocationConstructor>.Instance.CurrentLocationName + base.name;
		_collisionCount = SaveSystem.Get(key, 0f) * needCollisionCount;
		_remained = needCollisionCount - Convert.ToInt32(_collisionCount);
	}

	private void OnEnable()
	{
		MainPlayer.OnCollideObtacle += OnCollidedObstacle;
	}

	private void OnDisable()
	{
		MainPlayer.OnCollideObtacle -= OnCollidedObstacle;
	}

	private void OnCollidedObstacle(ObjectBase _objectBase)
	{
		if (base.enabled)
		{
			// An empty objectName counts every collision. Otherwise isExactComparisonName chooses
			// between an exact name match and a substring match, so "Rock" would also take
			// "RockBig".
			if (objectName != string.Empty)
			{
				if (isExactComparisonName)
				{
					if (objectName != _objectBase.name)
					{
						return;
					}
				}
				else if (!_objectBase.name.Contains(objectName))
				{
					return;
				}
			}
			_collisionCount += 1f;
			_remained = Convert.ToInt32(needCollisionCount - _collisionCount);
			UpdateLabel();
			// Complete runs before the progress notice, so listeners still get the final ratio.
			if (_collisionCount >= needCollisionCount)
			{
				Complete();
			}
			NotifyChangeProgress(CalculateProgress(_collisionCount, needCollisionCount));
		}
	}
}
