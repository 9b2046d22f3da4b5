// Stand-in for NGUI's TweenAlpha: tweens the alpha of the object's widget (or panel).
using UnityEngine;

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	// Used when the object has neither a widget nor a panel.
	private float ownAlpha = 1f;

	public float value {
		get {
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) return widget.alpha;
			UIPanel panel = GetComponent<UIPanel>();
			return panel != null ? panel.alpha : ownAlpha;
		}
		set {
			UIWidget widget = GetComponent<UIWidget>();
			UIPanel panel = GetComponent<UIPanel>();
			if (widget != null) widget.alpha = value;
			else if (panel != null) panel.alpha = value;
			else ownAlpha = value;
		}
	}

	protected override void Sample(float t) {
		value = Mathf.Lerp(from, to, t);
	}

	/// <summary>Fades go from its current alpha to alpha over duration seconds of unscaled time (0 = at once).</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = tween.value;
		tween.to = alpha;
		if (duration <= 0f) tween.Sample(1f);
		return tween;
	}
}
