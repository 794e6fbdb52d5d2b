// Stand-in for iTween: each call puts a tween component on the object that, after "delay", moves
// it over "time" (1 s when not given) and then removes itself. ColorTo and ColorFrom tint the
// material colour toward, or back from, the given r, g, b (nothing without a renderer); MoveBy
// moves the object by x, y, z along its own axes; PunchScale shakes its scale and returns it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInOutBounce }

    public enum LoopType { pingPong }

    enum Kind { ColorTo, ColorFrom, MoveBy, PunchScale }

    Kind kind;
    float time = 1f, delay, elapsed, applied;
    bool begun;
    Hashtable args;
    Color fromColor, toColor;
    Vector3 amount, scale;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ColorTo); }

    public static void ColorFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.ColorFrom); }

    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }

    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.PunchScale); }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        bool colour = kind == Kind.ColorTo || kind == Kind.ColorFrom;
        if (colour && target.GetComponent<Renderer>() == null) return;
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.time = Number(args, "time", 1f);
        tween.delay = Number(args, "delay", 0f);
        tween.amount = new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f));
        // ColorFrom returns to the colour the object has when it is called.
        if (kind == Kind.ColorFrom) tween.toColor = target.GetComponent<Renderer>().material.color;
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    Color Given(Color c)
    {
        return new Color(Number(args, "r", c.r), Number(args, "g", c.g), Number(args, "b", c.b), Number(args, "a", c.a));
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!begun)
        {
            begun = true;
            if (kind == Kind.ColorTo) { fromColor = renderer.material.color; toColor = Given(fromColor); }
            if (kind == Kind.ColorFrom) fromColor = Given(toColor);
            scale = transform.localScale;
        }
        float t = time > 0f ? Math.Min(1f, (elapsed - delay) / time) : 1f;
        switch (kind)
        {
            case Kind.ColorTo:
            case Kind.ColorFrom:
                renderer.material.color = Color.Lerp(fromColor, toColor, t);
                break;
            case Kind.MoveBy:
                transform.Translate(amount * (t - applied));
                break;
            case Kind.PunchScale:
                transform.localScale = scale + amount * ((float)Math.Sin(t * Math.PI * 4) * (1f - t));
                break;
        }
        applied = t;
        if (t >= 1f) Destroy(this);
    }
}
