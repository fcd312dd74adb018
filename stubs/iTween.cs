// Stand-in for iTween: each tween is a component on its object that moves its value over its time to its end
// while the object is active, then sends its "oncomplete" message to its "oncompletetarget".
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private string kind;
    private Hashtable args;
    private Vector3 from, to;
    private float elapsed, delay, time;
    private bool stopped;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Add(target, "move", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Add(target, "scale", args); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Add(target, "scalefrom", args); }
    /// <summary>
    /// The shake here follows a fixed sine swing, unlike iTween, which shakes by random offsets.
    /// </summary>
    public static void ShakeRotation(GameObject target, Hashtable args) { Add(target, "shake", args); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.components.OfType<iTween>().ToArray())
        {
            tween.stopped = true;
            Destroy(tween);
        }
    }

    private static void Add(GameObject target, string kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0;
        Transform t = target.transform;
        if (kind == "move")
        {
            tween.from = Get(args, "islocal") ? t.localPosition : t.position;
            tween.to = new Vector3(Value(args, "x", tween.from.x), Value(args, "y", tween.from.y), Value(args, "z", tween.from.z));
        }
        else if (kind == "shake")
        {
            tween.from = t.localEulerAngles;
            tween.to = new Vector3(Value(args, "x", 0), Value(args, "y", 0), Value(args, "z", 0));
        }
        else
        {
            tween.from = kind == "scale" ? t.localScale : (Vector3)args["scale"];
            tween.to = kind == "scale" ? (Vector3)args["scale"] : t.localScale;
            t.localScale = tween.from;
        }
    }

    private static bool Get(Hashtable args, string key) { return args.ContainsKey(key) && (bool)args[key]; }

    private static float Value(Hashtable args, string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    private void Update()
    {
        if (stopped) return;
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        elapsed += Time.deltaTime;
        float p = Math.Min(1, elapsed / time);
        Apply(Ease(p), p);
        if (p < 1) return;
        if (args["looptype"] as string == "loop") elapsed = 0;
        else
        {
            stopped = true;
            Destroy(this);
        }
        if (args.ContainsKey("oncomplete"))
            ((GameObject)args["oncompletetarget"] ?? gameObject).SendMessage((string)args["oncomplete"]);
    }

    private float Ease(float p)
    {
        const float s = 1.70158f;
        string type = args["easetype"] as string;
        if (type == "easeOutBack") return (p - 1) * (p - 1) * ((s + 1) * (p - 1) + s) + 1;
        if (type == "easeInBack") return p * p * ((s + 1) * p - s);
        // Any other or missing ease type moves linearly here, while iTween knows many more curves
        // and defaults to easeOutExpo.
        return p;
    }

    private void Apply(float e, float p)
    {
        Transform t = transform;
        if (kind == "shake")
        {
            // A swing that dies away over the tween's time and ends where it began.
            float swing = (1 - p) * (float)Math.Sin(p * Math.PI * 8);
            t.localEulerAngles = from + to * swing;
            return;
        }
        Vector3 value = from + (to - from) * e;
        if (kind != "move") t.localScale = value;
        else if (Get(args, "islocal")) t.localPosition = value;
        else t.position = value;
    }
}
