// Stand-in for NGUI's UITweener: the base of the tweens. While enabled it waits delay seconds, then
// moves its factor from 0 to 1 (or back when reversed) over duration seconds, one frame at a
// time, and disables itself at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay = 0f;
    public float duration = 1f;

    bool mStarted = false;
    float mStartTime = 0f;
    float mFactor = 0f;
    float mDirection = 1f;

    float amountPerDelta
    {
        get { return (duration > 0f ? 1f / duration : 1000f) * mDirection; }
    }

    protected void Update()
    {
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = Time.time + delay;
        }
        if (Time.time < mStartTime)
            return;

        mFactor += amountPerDelta * Time.deltaTime;
        if (duration == 0f || mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor, true);
            enabled = false;
        }
        else
        {
            OnUpdate(mFactor, false);
        }
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
    }

    /// <summary>
    /// Puts the value back at the start of the current direction: from when playing forward, to
    /// when reversed.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}
