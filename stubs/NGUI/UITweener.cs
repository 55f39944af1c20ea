// Stand-in for part of the NGUI user-interface library: UITweener and the tweens (position, alpha, scale, color, field of view), run each frame by simulated time.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseInOut }

	public Method method = Method.Linear;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mWait;
	bool mForward = true;

	// A tween that is enabled at its end starts over; the delay counts from here.
	protected void OnEnable()
	{
		Restart();
	}

	void Restart()
	{
		if (mForward ? mFactor >= 1f : mFactor <= 0f)
			mFactor = mForward ? 0f : 1f;
		mWait = delay;
	}

	public void Play()
	{
		Play(true);
	}

	public void Play(bool forward)
	{
		mForward = forward;
		Restart();
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	protected void Update()
	{
		// Time.deltaTime follows Time.timeScale, unlike NGUI's UITweener, which by default
		// (ignoreTimeScale) steps by real time.
		float dt = Time.deltaTime;
		if (mWait > 0f)
		{
			mWait -= dt;
			if (mWait > 0f)
				return;
			dt = -mWait;
			mWait = 0f;
		}
		float step = duration > 0f ? dt / duration : 1f;
		mFactor = Mathf.Clamp(mFactor + (mForward ? step : -step), 0f, 1f);
		Sample(Ease(mFactor));
		if (mForward ? mFactor < 1f : mFactor > 0f)
			return;
		enabled = false;
		EventDelegate.Execute(onFinished);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// EaseIn here is t squared and EaseInOut the smoothstep curve; NGUI shapes both with sine
	/// curves and also offers EaseOut and bounce methods.
	/// </summary>
	float Ease(float t)
	{
		switch (method)
		{
		case Method.EaseIn:
			return t * t;
		case Method.EaseInOut:
			return t * t * (3f - 2f * t);
		}
		return t;
	}

	protected static float Lerp(float a, float b, float f)
	{
		return a + (b - a) * f;
	}

	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f)
	{
		transform.localPosition = Vector3.Lerp(from, to, f);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float f)
	{
		transform.localScale = Vector3.Lerp(from, to, f);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
			w.alpha = Lerp(from, to, f);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
			w.color = new Color(Lerp(from.r, to.r, f), Lerp(from.g, to.g, f), Lerp(from.b, to.b, f), Lerp(from.a, to.a, f));
	}
}

public class TweenFOV : UITweener
{
	public float from = 45f;
	public float to = 45f;

	protected override void Sample(float f)
	{
		Camera c = GetComponent<Camera>();
		if (c != null)
			c.fieldOfView = Lerp(from, to, f);
	}
}
