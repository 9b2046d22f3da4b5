// Stand-in for NGUI's TweenColor: tweens the colour of the object's widget.
using UnityEngine;

public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value {
		get { return GetComponent<UIWidget>().color; }
		set { GetComponent<UIWidget>().color = value; }
	}

	protected override void Sample(float t) {
		value = Color.Lerp(from, to, t);
	}

	/// <summary>Turns go's colour from its current one to color over duration seconds of unscaled time.</summary>
	public static TweenColor Begin(GameObject go, float duration, Color color) {
		TweenColor tween = Begin<TweenColor>(go, duration);
		tween.from = tween.value;
		tween.to = color;
		return tween;
	}
}
