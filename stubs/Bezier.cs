// Stand-in for the Bezier curve component (BezierCurve, BezierPoint), which no registry here serves:
// the scene gives a curve its anchor points, each with its two handles in world space.
using System.Collections.Generic;
using UnityEngine;

public class BezierPoint
{
    /// <summary>globalHandle1 comes before the anchor along the curve, globalHandle2 after it.</summary>
    public Vector3 position, globalHandle1, globalHandle2;
}

public class BezierCurve : MonoBehaviour
{
    public bool close;
    public readonly List<BezierPoint> points = new List<BezierPoint>();

    public BezierPoint[] GetAnchorPoints() => points.ToArray();
    public BezierPoint this[int index] => points[index];
}
