/*
 * Evaluates a quadratic Bezier curve whose three control points are given relative to the object,
 * rotated about Y by the negative of its yaw and offset by its position. Gizmo drawing traces the
 * curve through CurveCount samples and sums the segment lengths into length, which Awake turns
 * into its reciprocal Mov. Generate returns the same CurveCount samples as a list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class Bezier : MonoBehaviour 
{
    public int CurveCount = 10;


    public Vector3 P0 = Vector3.zero;
    public Vector3 P1 = new Vector3(0, 0, 1);
    public Vector3 P2 = new Vector3(1, 0, 1);

	public Vector3 EndP0 = Vector3.zero;
	public Vector3 EndP1 = Vector3.zero;
	public Vector3 EndP2 = Vector3.zero;

	public float length = 0f;

    public Vector3 Evaluate(float t)
    {


		EndP0 =  Utils.RotateVectorY(P0, - transform.eulerAngles.y * Mathf.PI / 180f) ;
		EndP1 =  Utils.RotateVectorY(P1, -transform.eulerAngles.y * Mathf.PI / 180f) ;
		EndP2 =  Utils.RotateVectorY(P2, -transform.eulerAngles.y * Mathf.PI / 180f) ;

		float _invT = (1 - t);


		// Computes (1-t)²·P0 + 2(1-t)t·P1 + t²·P2 plus position, so t=0 lands on EndP0 and t=1 on
		// EndP2.
		return Mathf.Pow(_invT, 2) * EndP0 + _invT * t * EndP1 * 2 + Mathf.Pow(t, 2) * EndP2   + transform.position ;
    }

	public float Mov = 0;

	public void Awake () {
		Mov = 1/(length);

	}

    public void OnDrawGizmos()
    {
		length = 0;
        Gizmos.color = Color.green;
        float _tFrom = 0;
		float _tTo = 0;
		for (int i = 1; i < CurveCount; i++)
        {


            _tFrom = (i - 1) / (CurveCount - 1f);
            _tTo = i / (CurveCount - 1f);
			Gizmos.DrawLine(Evaluate(_tFrom), Evaluate(_tTo));

			length +=  (Evaluate(_tFrom) - Evaluate(_tTo)).magnitude;

		}


    }

    public List<Vector3> Generate()
    {
		List<Vector3> _points = new List<Vector3>();
		float _tFrom = 0;
		float _tTo = 0;
		for (int i = 1; i < CurveCount; i++)
		{


			_tFrom = (i - 1) / (CurveCount - 1f);
			_tTo = i / (CurveCount - 1f);
			_points.Add( Evaluate(_tFrom) );
			
		}

		_points.Add ( Evaluate(_tTo) );


		return _points;
    }

}
