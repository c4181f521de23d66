/*
 * A list cell that slides in with one tween and sits at its row height through another. Hide plays
 * the slide-in backwards and reports through OnHidden when it finishes. Move shifts the row target
 * so a column can close gaps. Init must run before Move, because it seeds the stored row position.
 */
using System;
using UnityEngine;

public class GuiColumnCell : MonoBehaviour
{
	public int index;
	public TweenPosition showTweener;
	public TweenPosition upTweener;
	public bool isHiding;

	public Action<GameObject> OnHidden;

	/// <summary>
	/// Row target that Move adds into, so back-to-back moves add up even while an earlier tween is
	/// still running.
	/// </summary>
	private Vector3 _upPosition;

	public void Init(float _posY, int _index)
	{
		gameObject.SetActive(true);
		transform.localPosition = showTweener.from;

		showTweener.eventReceiver = gameObject;
		showTweener.callWhenFinished = "ShowAnimFinished";
		showTweener.Play(true);

		isHiding = false;

		index = _index;

		upTweener.transform.SetY(_posY, Space.Self);
		_upPosition = upTweener.transform.localPosition;
		_upPosition.y = _posY;
		upTweener.to.y = _posY;
	}

	public void ResetTweens()
	{
		upTweener.from = Vector3.zero;
		upTweener.to = Vector3.zero;
		upTweener.enabled = false;
	}

	public void Hide()
	{
		isHiding = true;
		showTweener.delay = 0;
		showTweener.Play(false);
		showTweener.eventReceiver = gameObject;
		showTweener.callWhenFinished = "HideAnimFinished";
	}

	public void HideImmediate(bool _callEvent = false)
	{
		showTweener.position = showTweener.from;

		isHiding = false;

		if (OnHidden != null)
		{
			OnHidden(gameObject);
		}
	}

	public void Move(float _move)
	{
		_upPosition.y += _move;
		TweenPosition.Begin(upTweener.gameObject, 0.4f, _upPosition);
	}

	public virtual void ShowAnimFinished()
	{
	}

	public virtual void HideAnimFinished()
	{
		isHiding = false;

		if (OnHidden != null)
		{
			OnHidden(gameObject);
		}
	}
}
