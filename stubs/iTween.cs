// Stand-in for iTween, a Unity add-on that no registry serves: a component on the target eases the
// value over the time, lands on the end value exactly, then sends "oncomplete" to
// "oncompletetarget" (the target by default) and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInSine }

    Hashtable args;
    Action<float> apply;
    float duration, elapsed;
    EaseType ease;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    // Adds "x", "y", "z" degrees in local space over "time", or at "speed" degrees a second.
    public static void RotateAdd(GameObject target, Hashtable args)
    {
        Vector3 amount = new Vector3(Get(args, "x", 0), Get(args, "y", 0), Get(args, "z", 0));
        Quaternion from = target.transform.localRotation;
        float time = args.ContainsKey("speed") ? amount.magnitude / Get(args, "speed", 1) : Get(args, "time", 1);
        Launch(target, args, time, t => target.transform.localRotation = from * Quaternion.Euler(amount * t));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.localScale, to = (Vector3)args["scale"];
        Launch(target, args, Get(args, "time", 1), t => target.transform.localScale = Vector3.Lerp(from, to, t));
    }

    // Moves to "x", "y", "z" in world space; an axis not given stays.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.position, to = from;
        for (int i = 0; i < 3; i++) to[i] = Get(args, "xyz"[i].ToString(), from[i]);
        Launch(target, args, Get(args, "time", 1), t => target.transform.position = Vector3.Lerp(from, to, t));
    }

    static float Get(Hashtable args, string key, float fallback) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;

    static void Launch(GameObject target, Hashtable args, float time, Action<float> apply)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.apply = apply;
        tween.duration = time;
        tween.ease = args["easeType"] is EaseType e ? e : EaseType.linear;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(duration > 0 ? elapsed / duration : 1);
        apply(ease == EaseType.easeInSine ? 1 - Mathf.Cos(t * Mathf.PI / 2) : t);
        if (t < 1) return;
        if (args["oncomplete"] is string message)
            ((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(message, SendMessageOptions.DontRequireReceiver);
        Destroy(this);
    }
}
