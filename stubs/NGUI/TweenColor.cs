// Stand-in for NGUI's TweenColor: blends a widget's colour from its current one to a target over a duration.
using UnityEngine;

public class TweenColor : MonoBehaviour
{
	public Color from = Color.white;
	public Color to = Color.white;
	public float duration = 1f;

	float mFactor = 0f;
	float mLastRealTime;
	UIWidget mWidget;

	// the colour of the widget on this object or, failing one, of the first in its children
	public Color color
	{
		get
		{
			if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
			return mWidget != null ? mWidget.color : Color.black;
		}
		set
		{
			if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
			if (mWidget != null) mWidget.color = value;
		}
	}

	// as NGUI, the tween ignores the time scale, so it also runs while the game is paused
	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = now - mLastRealTime;
		mLastRealTime = now;

		mFactor = duration > 0f ? Mathf.Clamp01(mFactor + delta / duration) : 1f;
		color = Color.Lerp(from, to, mFactor);
		if (mFactor >= 1f) enabled = false;
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = go.GetComponent<TweenColor>();
		if (comp == null) comp = go.AddComponent<TweenColor>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mLastRealTime = Time.realtimeSinceStartup;
		comp.from = comp.color;
		comp.to = color;
		comp.enabled = true;
		if (duration <= 0f)
		{
			comp.color = color;
			comp.enabled = false;
		}
		return comp;
	}
}
