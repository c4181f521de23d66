/*
 * Moves an obstacle toward -z in its own space at the player's speed, once StartMove is called and
 * while the player can run.
 */
using UnityEngine;

public class MovingObtacle : ObjectBase
{
	public float Speed;
	public bool CanMove;

	public Animation Anim;
	public string Idle;
	public string Run;

	public void Start()
	{
	}

	public void StartMove()
	{
		Speed = MainPlayer.Instance.Speed;
		CanMove = true;
	}

	void Update()
	{
		if (!CanMove) 
			return;
		if (!MainPlayer.Instance.IsCanRun)
			return;
		this.transform.Translate(0, 0, -Speed * Time.deltaTime);
	}
}
