// Stand-in for DOTween (DG.Tweening), which no registry here serves: the tweens, sequences and
// Transform shortcuts that the scripts call, moving values for real on the engine's frame loop.
using System;
using System.Collections.Generic;
using Stubs;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { InOutQuart, OutBounce }

    /// <summary>Plays by itself unless it is paused or appended to a sequence.</summary>
    public class Tween : Motion
    {
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetEase(Ease ease) { this.ease = ease == Ease.OutBounce ? Eases.OutBounce : Eases.InOutQuart; return this; }
        public Tween Play() { paused = false; return this; }

        /// <summary>Jumps to the end value now and tweens back to the start value.</summary>
        public Tween From()
        {
            from = true;
            apply(1);
            return this;
        }
    }

    /// <summary>Plays its tweens, intervals and callbacks one after another; a tween's delay is a wait before it.</summary>
    public class Sequence : Tween
    {
        readonly List<Motion> items = new List<Motion>();

        public Sequence Append(Tween t)
        {
            Engine.motions.Remove(t);
            items.Add(t);
            return this;
        }

        public Sequence PrependInterval(float interval) { items.Insert(0, new Motion { duration = interval }); return this; }
        public Sequence AppendCallback(Action callback) { items.Add(new Motion { complete = callback }); return this; }

        internal override float Advance(float dt)
        {
            if (paused) return -1;
            for (; items.Count > 0; items.RemoveAt(0))
                if ((dt = items[0].Advance(dt)) < 0) return -1;
            return dt;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => Begin(new Sequence());
        public static void Pause(Tween t) => t.paused = true;
        public static void Play(Tween t) => t.Play();
        public static Tween To(Action<float> setter, float startValue, float endValue, float duration) =>
            Begin(new Tween { duration = duration, apply = p => setter(Motion.Mix(startValue, endValue, p)) });

        public static Tween DOMoveZ(this Transform target, float endValue, float duration)
        {
            float start = target.position.z;
            return To(z => target.position = new Vector3(target.position.x, target.position.y, z), start, endValue, duration);
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.position;
            return Begin(new Tween { duration = duration, apply = p => target.position = Motion.Mix(start, endValue, p) });
        }

        static T Begin<T>(T t) where T : Tween
        {
            t.Start();
            return t;
        }
    }
}
