// Stand-in for NGUI's tweens: TweenAlpha and TweenPosition. Begin puts the tween component on the
// object (or reuses the one there) and moves its value, from where it is to the target, over the
// duration; a duration of 0 sets it at once.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration;
    float elapsed;

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.duration = duration;
        comp.elapsed = 0f;
        comp.enabled = true;
        return comp;
    }

    protected void Finish(float duration)
    {
        if (duration > 0f) return;
        Sample(1f);
        enabled = false;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float factor = duration > 0f ? Clamp01(elapsed / duration) : 1f;
        Sample(factor);
        if (factor >= 1f) enabled = false;
    }

    static float Clamp01(float f) { return f < 0f ? 0f : f > 1f ? 1f : f; }

    protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    /// <summary>The object's alpha.</summary>
    public float value = 1f;

    protected override void Sample(float factor) { value = from + (to - from) * factor; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.Finish(duration);
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.transform.localPosition;
        comp.to = pos;
        comp.Finish(duration);
        return comp;
    }
}
