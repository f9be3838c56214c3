// Stand-in for the iTween tween library: Hash, MoveTo and ScaleTo, tweened evenly over "time"
// seconds by a component on the object, ending exactly at the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    [NonSerialized] string kind;
    [NonSerialized] Hashtable args;
    [NonSerialized] bool running, begun;
    [NonSerialized] float elapsed;
    [NonSerialized] Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves to x, y, z (local where "islocal" is true); an axis not given stays.</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

    /// <summary>A new tween of the same kind on the object replaces the old one.</summary>
    static void Launch(GameObject target, string kind, Hashtable args)
    {
        iTween tween = null;
        foreach (Component c in target.components)
            if (c is iTween t && t.kind == kind) tween = t;
        if (tween is null) tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.elapsed = 0;
        tween.running = true;
        tween.begun = false;
    }

    float Get(string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

    bool Local { get { return kind == "scale" || args.ContainsKey("islocal") && (bool)args["islocal"]; } }

    Vector3 Current
    {
        get { return kind == "scale" ? transform.localScale : Local ? transform.localPosition : transform.position; }
        set
        {
            if (kind == "scale") transform.localScale = value;
            else if (Local) transform.localPosition = value;
            else transform.position = value;
        }
    }

    void Update()
    {
        if (!running) return;
        if (!begun)
        {
            begun = true;
            from = Current;
            to = new Vector3(Get("x", from.x), Get("y", from.y), Get("z", from.z));
        }
        elapsed += Time.deltaTime;
        float time = Get("time", 1f);
        float t = time <= 0 ? 1f : Math.Min(1f, elapsed / time);
        Current = t >= 1f ? to : Vector3.Lerp(from, to, t);
        running = t < 1f;
    }
}
