/*
 * Keeps a shadow object under its original parent. Start detaches the shadow from that parent and
 * records its starting scale and alpha. Each LateUpdate moves the shadow to the parent's position
 * and drops it onto the ground found by a downward raycast. When the parent is more than one unit
 * above the shadow, the shadow shrinks and fades in proportion to that height.
 */
using UnityEngine;

public class PlayerShadow : MonoBehaviour
{

	struct State
	{
		internal double timestamp; 
		internal Vector3 pos;
	}
	
	State[] _bufferedState = new State[20];
	
	public LayerMask raycastMask;
	private Transform _target;
	
	private Vector3 _sourceLocalScale;
	private float _sourceAlpha;
	
	
	private Transform cachedTransform;
	new public Transform transform {
		get {
			if(cachedTransform == null) 
				cachedTransform = base.transform;
			return cachedTransform;
		}
	}
	
	void Start()
	{
		_target = transform.parent;
		transform.parent = null;
		
		_sourceLocalScale = transform.localScale;
		_sourceAlpha = renderer.material.color.a;
	}
	
	void LateUpdate()
	{
		UpdateShadow();
	}
	
	public void UpdateShadow()
	{
		
		Vector3 pos = _target.transform.position;
		// Height is measured against where the shadow was last placed, which is on the ground from
		// the previous frame.
		float heightFromGround = (pos.y - transform.position.y);
		
		float shadowMaxHeight = 1;
		
		//check the shadow scale down
		if(heightFromGround < shadowMaxHeight)
		{
			transform.localScale = _sourceLocalScale;
			Color c = renderer.material.color;
			c.a = _sourceAlpha;
			renderer.material.color = c;
		}
		else
		{
			if(heightFromGround < 4.5f)
			{
				Vector3 newScale = _sourceLocalScale;
				// For example, at height 2 the factor is 6, and 6 is subtracted from both x and y.
				// At 4.5 or more this branch is skipped, so the last scale set stays.
				float scaleFactor = (heightFromGround - shadowMaxHeight) * 6;
				
				newScale.x -= scaleFactor;
				newScale.y -= scaleFactor;
				transform.localScale = newScale;
			}
			
			float alpha = _sourceAlpha;
			float alphaSubstract = (heightFromGround - shadowMaxHeight) * 0.30f;
			alpha -= alphaSubstract;
			
			Color c = renderer.material.color;
			c.a = alpha;
			renderer.material.color = c;
		}
		
	
		// The ray starts two units above the target, so ground slightly above the target's pivot
		// is still hit. The shadow is placed 0.1 above the hit point and faces along the surface
		// normal.
		Ray r = new Ray(_target.position + new Vector3(0,2,0), Vector3.up * -1);
		RaycastHit hit;
		if (Physics.Raycast(r, out hit,100, raycastMask.value))
		{
			pos.y = hit.point.y + 0.1f;
			transform.forward = hit.normal;
		}
		transform.position = pos;
	}
	
}
