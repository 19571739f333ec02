// Stand-in for the iTween plug-in: a tween is a component on its object that moves, scales,
// rotates or shakes it over scaled time. It starts from where the object is on its first frame,
// and a new tween of the same kind on that object replaces the old one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInBack, easeOutExpo }
    public enum LoopType { none, loop }

    enum Kind { Move, Scale, Rotate, Shake }

    Kind _kind;
    Vector3 _from, _to;
    float _time, _elapsed;
    EaseType _ease = EaseType.easeOutExpo;
    LoopType _loop = LoopType.none;
    bool _local, _begun;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        // An odd last argument is dropped silently, whereas iTween's Hash logs an error for an odd
        // count.
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, "position", args); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, "scale", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, "rotation", args); }
    /// <summary> Shakes up to amount away from where it is, less and less, then puts it back. </summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Shake, "amount", Hash("amount", amount, "time", time, "easetype", EaseType.linear)); }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) End(t);
    }

    static void End(iTween t)
    {
        t.enabled = false;
        Destroy(t);
    }

    static void Launch(GameObject target, Kind kind, string key, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old._kind == kind) End(old);
        iTween t = target.AddComponent<iTween>();
        t._kind = kind;
        t._to = (Vector3)args[key];
        // Without a time key this gives 0 and the tween ends on its first frame, whereas iTween
        // itself defaults to one second.
        t._time = Convert.ToSingle(args["time"]);
        if (args.ContainsKey("easetype")) t._ease = (EaseType)args["easetype"];
        if (args.ContainsKey("looptype")) t._loop = (LoopType)args["looptype"];
        if (args.ContainsKey("islocal")) t._local = (bool)args["islocal"];
    }

    void Update()
    {
        if (!_begun)
        {
            _begun = true;
            _from = _kind == Kind.Scale ? transform.localScale
                : _kind == Kind.Rotate ? transform.eulerAngles
                : _local ? transform.localPosition : transform.position;
        }
        _elapsed += Time.deltaTime;
        float t = _time <= 0 ? 1 : Mathf.Clamp01(_elapsed / _time);
        float e = Ease(t);
        Vector3 v = _from + (_to - _from) * e;
        if (_kind == Kind.Shake)
            v = t < 1 ? _from + new Vector3(Shake(_to.x), Shake(_to.y), Shake(_to.z)) * (1 - t) : _from;
        Apply(v);
        if (t < 1) return;
        if (_loop == LoopType.loop) _elapsed = 0;
        else End(this);
    }

    static float Shake(float amount) { return UnityEngine.Random.Range(-amount, amount); }

    void Apply(Vector3 v)
    {
        if (_kind == Kind.Scale) transform.localScale = v;
        else if (_kind == Kind.Rotate) transform.eulerAngles = v;
        else if (_local) transform.localPosition = v;
        else transform.position = v;
    }

    float Ease(float t)
    {
        switch (_ease)
        {
            case EaseType.easeInBack:
                return t * t * (2.70158f * t - 1.70158f);
            case EaseType.easeOutExpo:
                return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
            default:
                return t;
        }
    }
}
