// Small working replacement for the iTween tweening library, written from its callers: MoveTo,
// ScaleTo and ValueTo with "x", "y", "z", "time", "easetype", "islocal", "from", "to", "onupdate"
// and "onupdatetarget". A tween is a component on its object, run by that object's Update.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInCubic, easeOutCubic, easeOutBack }

    string kind, onupdate;
    bool local;
    EaseType ease;
    float start, duration;
    Vector3 from, to;
    Color fromColor, toColor;
    GameObject target;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject go, Hashtable args) => Begin(go, "move", args);
    public static void ScaleTo(GameObject go, Hashtable args) => Begin(go, "scale", args);
    public static void ValueTo(GameObject go, Hashtable args) => Begin(go, "value", args);

    // A new tween of the same kind on an object replaces its old one.
    static void Begin(GameObject go, string kind, Hashtable args)
    {
        iTween t = go.GetComponents<iTween>().FirstOrDefault(c => c.kind == kind) ?? go.AddComponent<iTween>();
        t.kind = kind;
        t.local = args["islocal"] is true;
        // A missing easetype gives linear in this stub, unlike iTween, whose default ease is
        // easeOutExpo.
        t.ease = args["easetype"] is EaseType e ? e : EaseType.linear;
        t.start = Time.time;
        t.duration = Convert.ToSingle(args["time"] ?? 1);
        if (kind == "value")
        {
            t.fromColor = (Color)args["from"];
            t.toColor = (Color)args["to"];
            t.onupdate = (string)args["onupdate"];
            // Without onupdatetarget the target stays null here and Update throws, while iTween
            // sends the update to the tweened object itself.
            t.target = (GameObject)args["onupdatetarget"];
            return;
        }
        t.from = t.Current;
        t.to = new Vector3(Axis(args, "x", t.from.x), Axis(args, "y", t.from.y), Axis(args, "z", t.from.z));
    }

    static float Axis(Hashtable args, string axis, float keep) => args.ContainsKey(axis) ? Convert.ToSingle(args[axis]) : keep;

    Vector3 Current
    {
        get => kind == "scale" ? transform.localScale : local ? transform.localPosition : transform.position;
        set
        {
            if (kind == "scale") transform.localScale = value;
            else if (local) transform.localPosition = value;
            else transform.position = value;
        }
    }

    float Ease(float p)
    {
        switch (ease)
        {
            case EaseType.easeInCubic: return p * p * p;
            case EaseType.easeOutCubic: return 1 - (1 - p) * (1 - p) * (1 - p);
            case EaseType.easeOutBack: return 1 + 2.70158f * (p - 1) * (p - 1) * (p - 1) + 1.70158f * (p - 1) * (p - 1);
            default: return p;
        }
    }

    void Update()
    {
        float p = duration <= 0 ? 1 : Math.Min(1, (Time.time - start) / duration);
        float e = Ease(p);
        if (kind == "value")
        {
            Color c = p >= 1 ? toColor : new Color(fromColor.r + (toColor.r - fromColor.r) * e, fromColor.g + (toColor.g - fromColor.g) * e,
                fromColor.b + (toColor.b - fromColor.b) * e, fromColor.a + (toColor.a - fromColor.a) * e);
            target.SendMessage(onupdate, c);
        }
        else Current = p >= 1 ? to : from + (to - from) * e;
        if (p >= 1) Destroy(this);
    }
}
