// Stand-in for iTween, which no registry here serves: the calls and hash keys that the scripts use,
// moving values for real on the engine's frame loop. Absent keys: time 1, delay 0, a linear ease,
// the tweened object as the callbacks' target.
using System;
using System.Collections;
using Stubs;
using UnityEngine;

public class iTween
{
    public enum EaseType { easeOutSine, easeInOutSine, easeInBounce, linear }

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void Init(GameObject target) { }

    public static void FadeTo(GameObject target, float alpha, float time) => FadeTo(target, Hash("alpha", alpha, "time", time));

    /// <summary>Fades the alpha of the object's text.</summary>
    public static void FadeTo(GameObject target, Hashtable args)
    {
        var text = target.GetComponent<TextMesh>();
        Run(target, args, () =>
        {
            float start = text.color.a;
            return p => text.color.a = Motion.Mix(start, Number(args, "alpha"), p);
        });
    }

    /// <summary>Sends onupdate the value every frame, last exactly the "to" value.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        var receiver = args["onupdatetarget"] as GameObject ?? target;
        Run(target, args, () => p => receiver.SendMessage((string)args["onupdate"], Motion.Mix(Number(args, "from"), Number(args, "to"), p)));
    }

    public static void MoveAdd(GameObject target, Vector3 amount, float time) => MoveAdd(target, Hash("amount", amount, "time", time));
    public static void MoveAdd(GameObject target, Hashtable args) { var t = target.transform; Add(target, args, () => t.position, v => t.position = v); }
    public static void RotateAdd(GameObject target, Hashtable args) { var t = target.transform; Add(target, args, () => t.eulerAngles, v => t.eulerAngles = v); }
    public static void ScaleAdd(GameObject target, Hashtable args) { var t = target.transform; Add(target, args, () => t.localScale, v => t.localScale = v); }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        var t = target.transform;
        Run(target, args, () =>
        {
            var start = t.eulerAngles;
            return p => t.eulerAngles = Motion.Mix(start, (Vector3)args["rotation"], p);
        });
    }

    /// <summary>Adds "amount", or "y" alone, to the value that the tween starts from.</summary>
    static void Add(GameObject target, Hashtable args, Func<Vector3> get, Action<Vector3> set)
    {
        var amount = args["amount"] as Vector3? ?? new Vector3(0, Number(args, "y"), 0);
        Run(target, args, () =>
        {
            var start = get();
            return p => set(Motion.Mix(start, start + amount, p));
        });
    }

    static float Number(Hashtable args, string key, float absent = 0) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : absent;

    static void Run(GameObject target, Hashtable args, Func<Action<float>> begin)
    {
        var motion = new Motion { duration = Number(args, "time", 1), delay = Number(args, "delay"), begin = begin };
        if (args["easetype"] is EaseType ease)
            motion.ease = ease switch
            {
                EaseType.easeOutSine => Eases.OutSine,
                EaseType.easeInOutSine => Eases.InOutSine,
                EaseType.easeInBounce => Eases.InBounce,
                _ => Eases.Linear,
            };
        if (args["oncomplete"] is string method)
        {
            var receiver = args["oncompletetarget"] as GameObject ?? target;
            motion.complete = () => receiver.SendMessage(method);
        }
        motion.Start();
    }
}
