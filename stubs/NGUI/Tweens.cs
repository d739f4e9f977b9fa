// Stand-in for NGUI (UI toolkit): tweens that move scale, position or widget alpha from `from` to `to` over frames while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1;
    public AnimationCurve animationCurve = new AnimationCurve();
    float factor;

    /// <summary>
    /// This only rewinds the factor. NGUI also samples the start value at once.
    /// </summary>
    public void ResetToBeginning() => factor = 0;
    public void PlayForward() => enabled = true;

    void Update()
    {
        factor += duration > 0 ? Time.deltaTime / duration : 1;
        float t = style == Style.Loop ? factor %= 1 : style == Style.PingPong ? 1 - Mathf.Abs((factor %= 2) - 1) : Mathf.Clamp01(factor);
        Sample(animationCurve.Evaluate(t));
        if (style == Style.Once && factor >= 1) enabled = false;
    }

    protected abstract void Sample(float t);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float t) => transform.localScale = from + (to - from) * t;
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float t) => transform.localPosition = from + (to - from) * t;
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;

    protected override void Sample(float t)
    {
        var w = GetComponent<UIWidget>();
        if (w) w.alpha = from + (to - from) * t;
    }
}
