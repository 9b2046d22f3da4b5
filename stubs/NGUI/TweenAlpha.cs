// Stand-in for NGUI's TweenAlpha: tweens the alpha of the object's widget.
using UnityEngine;

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	public float value {
		get { return GetComponent<UIWidget>().alpha; }
		set { GetComponent<UIWidget>().alpha = value; }
	}

	protected override void Sample(float t) {
		value = Mathf.Lerp(from, to, t);
	}

	/// <summary>Fades go from its current alpha to alpha over duration seconds of unscaled time.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = tween.value;
		tween.to = alpha;
		return tween;
	}
}
