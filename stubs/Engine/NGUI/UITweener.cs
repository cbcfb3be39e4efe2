// Stand-in for NGUI's UITweener and TweenPosition/TweenScale/TweenRotation/TweenAlpha/TweenColor: each frame of the
// engine's loop moves its value from `from` to `to` over duration (after delay); a Once tween then disables itself and
// sends callWhenFinished to eventReceiver by SendMessage. Loop starts over; PingPong goes back and forth.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mDirection = 1f;
	float mDelayLeft = -1f;

	void Update()
	{
		if (mDelayLeft < 0f) mDelayLeft = delay;
		if (mDelayLeft > 0f) { mDelayLeft -= Time.deltaTime; return; }
		mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
		bool finished = false;
		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.FloorToInt(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
		}
		else if (mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = Mathf.Clamp(mFactor, 0f, 1f);
			finished = true;
		}
		Apply(method == Method.EaseIn ? mFactor * mFactor : mFactor);
		if (!finished) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	// Sets the value for a point of the way, 0 = from, 1 = to.
	protected abstract void Apply(float factor);

	public void Play() { Play(true); }

	// Plays toward `to` (forward) or back toward `from`; a tween already at that end starts over from the other end.
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		if (forward && mFactor >= 1f) mFactor = 0f;
		if (!forward && mFactor <= 0f) mFactor = 1f;
		enabled = true;
	}

	// The tween of type T on go (added if missing), reset to run once from the start over duration.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.style = Style.Once;
		tween.mFactor = 0f;
		tween.mDirection = 1f;
		tween.mDelayLeft = -1f;
		tween.enabled = true;
		return tween;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float f) { transform.localPosition = from + (to - from) * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Apply(float f) { transform.localScale = from + (to - from) * f; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		return tween;
	}
}

// from and to are Euler angles, interpolated per axis (so 0 to 360 is a full turn).
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float f) { transform.localRotation = Quaternion.Euler(from + (to - from) * f); }
}

// Fades the UIRect (widget or panel) on the object, or else the first one below it.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect Target()
	{
		UIRect rect = GetComponent<UIRect>();
		return rect != null ? rect : GetComponentInChildren<UIRect>();
	}

	protected override void Apply(float f)
	{
		UIRect rect = Target();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, f);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		UIRect rect = tween.Target();
		tween.from = rect != null ? rect.alpha : 1f;
		tween.to = alpha;
		return tween;
	}
}

// Tints the UIWidget on the object, or else the first one below it.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Apply(float f)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) widget = GetComponentInChildren<UIWidget>();
		if (widget != null)
			widget.color = new Color(Mathf.Lerp(from.r, to.r, f), Mathf.Lerp(from.g, to.g, f), Mathf.Lerp(from.b, to.b, f), Mathf.Lerp(from.a, to.a, f));
	}
}
