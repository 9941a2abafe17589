// Stands in for NGUI's tweeners: UITweener, TweenScale, TweenAlpha, TweenPosition (linear, over game time).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float elapsed;

	protected abstract void OnUpdate(float factor);

	/// <summary>
	/// Advances by Time.deltaTime, so it follows time scale, unlike NGUI, where tweens ignore time
	/// scale by default.
	/// </summary>
	protected void Update()
	{
		elapsed += Time.deltaTime;
		float f = duration > 0f ? elapsed / duration : 1f;
		if (style != Style.Once && duration > 0f)
		{
			int lap = (int)Math.Floor(f);
			f -= lap;
			if (style == Style.PingPong && (lap & 1) == 1) f = 1f - f;
			OnUpdate(f);
			return;
		}
		if (f < 1f)
		{
			OnUpdate(f);
			return;
		}
		OnUpdate(1f);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.style = Style.Once;
		comp.duration = duration;
		comp.elapsed = 0f;
		comp.enabled = true;
		return comp;
	}

	// Duration 0 applies the end at once (it finishes on the next update); otherwise the tween takes
	// its first frame's step as it begins, so the change shows from that frame whatever the update order.
	protected void FirstStep()
	{
		// With zero duration the tween stays enabled and fires onFinished on the next update,
		// unlike NGUI's Begin, which applies the end and disables the tween at once.
		if (duration <= 0f) OnUpdate(1f);
		else Update();
	}

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float f)
	{
		return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f) { transform.localScale = Lerp(from, to, f); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.FirstStep();
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	protected override void OnUpdate(float f) { transform.localPosition = Lerp(from, to, f); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.FirstStep();
		return comp;
	}
}

// Fades the UIWidget on the same object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		// Only a widget is faded here; NGUI's TweenAlpha also fades a panel.
		if (w != null) w.alpha = from + (to - from) * f;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		UIWidget w = go.GetComponent<UIWidget>();
		comp.from = w != null ? w.alpha : 1f;
		comp.to = alpha;
		comp.FirstStep();
		return comp;
	}
}
