// Stand-in for LeanTween, which no registry here serves: moving an object along a Bezier path for
// real on the engine's frame loop.
using System;
using Stubs;
using UnityEngine;

public enum LeanTweenType { easeInOutSine }

public class LTBezierPath
{
    Vector3[] points = new Vector3[0];

    /// <summary>Four points a segment: start, end handle, start handle, end.</summary>
    public void setPoints(Vector3[] points) => this.points = points;

    /// <summary>The point at progress p (0 to 1) along the whole path, each segment taking an equal share.</summary>
    internal Vector3 point(float p)
    {
        int segments = points.Length / 4, i = Math.Min((int)(p * segments), segments - 1);
        float u = p * segments - i, v = 1 - u;
        return points[4 * i] * (v * v * v) + points[4 * i + 2] * (3 * v * v * u) + points[4 * i + 1] * (3 * v * u * u) + points[4 * i + 3] * (u * u * u);
    }
}

public class LTDescr : Motion
{
    internal bool orientToPath;

    public LTDescr setOrientToPath(bool doesOrient) { orientToPath = doesOrient; return this; }
    public LTDescr setEase(LeanTweenType easeType) { ease = Eases.InOutSine; return this; }
    public LTDescr setOnComplete(Action onComplete) { complete = onComplete; return this; }
}

public static class LeanTween
{
    /// <summary>Carries the object along the whole path in the given time, facing its way when oriented.</summary>
    public static LTDescr move(GameObject gameObject, LTBezierPath path, float time)
    {
        var t = gameObject.transform;
        var descr = new LTDescr { duration = time };
        descr.apply = p =>
        {
            var last = t.position;
            t.position = path.point(p);
            if (descr.orientToPath) t.LookAt(t.position * 2 - last);
        };
        descr.Start();
        return descr;
    }
}
