// A second position tween (the attack lunge) for an object that also carries a TweenPosition (the
// hit shake).
using UnityEngine;

/// <summary>
/// Tweens transform.localPosition as TweenPosition does. It derives from UITweener, not from
/// TweenPosition, so GetComponent&lt;TweenPosition&gt;() still finds the hit shake.
/// </summary>
public class TweenPosition2 : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}
