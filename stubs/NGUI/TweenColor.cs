// Stand-in for NGUI's TweenColor: tweens the colour of the object's widget.
using UnityEngine;

public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	// Used when the object has no widget.
	private Color ownColor = Color.white;

	public Color value {
		get {
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.color : ownColor;
		}
		set {
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) widget.color = value;
			else ownColor = value;
		}
	}

	protected override void Sample(float t) {
		value = Color.Lerp(from, to, t);
	}

	/// <summary>Turns go's colour from its current one to color over duration seconds of unscaled time (0 = at once).</summary>
	public static TweenColor Begin(GameObject go, float duration, Color color) {
		TweenColor tween = Begin<TweenColor>(go, duration);
		tween.from = tween.value;
		tween.to = color;
		if (duration <= 0f) tween.Sample(1f);
		return tween;
	}
}
