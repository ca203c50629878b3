/*
 * Converts a BezierCurve into a LeanTween LTBezierPath, and Start runs the shared
 * InitMain.convertBezier on the curve attached to this object.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class initCurveMotion : MonoBehaviour {

	// Use this for initialization
	void Start () {
		BezierCurve curva = gameObject.GetComponent<BezierCurve>();
		LTBezierPath myPath = InitMain.convertBezier(curva);
	}
	
	LTBezierPath convertBezier(BezierCurve curva){

		LTBezierPath myPath = new LTBezierPath ();
		int num_segmenti = curva.GetAnchorPoints().Length;
		List<Vector3> p = new List<Vector3>();
		// Each pair of adjacent anchors adds four points. For example, 3 anchors give 8 points,
		// and a closed curve adds 4 more for 12.
		for (int i = 0; i< num_segmenti -1 ; i++){
			var seg = curva[i];
			var seg_next = curva[i+1];
			Vector3 v1 = seg.position;
			Vector3 v2 = seg_next.globalHandle1;
			Vector3 v3 = seg.globalHandle2;
			Vector3 v4 = seg_next.position;
			p.Add (v1);
			p.Add (v2);
			p.Add (v3);
			p.Add (v4);
			
		}
		// The closing segment runs from the last anchor back to the first.
		if (curva.close){
			var seg1 = curva[0];
			var seg2 = curva[num_segmenti -1];
			p.Add (seg2.position);
			p.Add (seg1.globalHandle1);
			p.Add (seg2.globalHandle2);
			p.Add (seg1.position);
		}
		myPath.setPoints(p.ToArray());

		return myPath;
	}
	void Update () {
				
	}
}
