// Shared by the stand-ins for DOTween, iTween and LeanTween: a value moving from start to end over
// time with an ease, advanced by the stand-in engine's frame loop.
using System;
using UnityEngine;

namespace Stubs
{
    public class Motion
    {
        internal float elapsed, delay, duration;
        internal bool paused, from;
        internal Func<float, float> ease = Eases.Linear;
        /// <summary>Makes apply when the motion starts, after its delay, so that it starts from the value then.</summary>
        internal Func<Action<float>> begin;
        /// <summary>Sets the value for a progress from 0 (start) to 1 (end).</summary>
        internal Action<float> apply;
        internal Action complete;

        internal void Start() => Engine.motions.Add(this);

        /// <summary>Returns the time left over once complete, or -1 while it still runs.</summary>
        internal virtual float Advance(float dt)
        {
            if (paused) return -1;
            elapsed += dt;
            if (elapsed < delay) return -1;
            apply ??= begin?.Invoke();
            float t = duration > 0 ? Math.Min(1, (elapsed - delay) / duration) : 1;
            float p = t < 1 ? ease(t) : 1;
            apply?.Invoke(from ? 1 - p : p);
            if (t < 1) return -1;
            complete?.Invoke();
            return Math.Max(0, elapsed - delay - duration);
        }

        /// <summary>Exactly a at 0 and b at 1.</summary>
        internal static float Mix(float a, float b, float p) => a * (1 - p) + b * p;
        internal static Vector3 Mix(Vector3 a, Vector3 b, float p) => a * (1 - p) + b * p;
    }

    static class Eases
    {
        public static float Linear(float t) => t;
        public static float InOutQuart(float t) => t < 0.5f ? 8 * MathF.Pow(t, 4) : 1 - 8 * MathF.Pow(1 - t, 4);
        public static float OutSine(float t) => MathF.Sin(t * MathF.PI / 2);
        public static float InOutSine(float t) => (1 - MathF.Cos(t * MathF.PI)) / 2;
        public static float InBounce(float t) => 1 - OutBounce(1 - t);

        /// <summary>Falls onto 1 and bounces three times, each lower.</summary>
        public static float OutBounce(float t)
        {
            const float k = 7.5625f, d = 2.75f;
            if (t < 1 / d) return k * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
            t -= 2.625f / d;
            return k * t * t + 0.984375f;
        }
    }
}
