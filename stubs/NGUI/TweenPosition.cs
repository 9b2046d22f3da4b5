// Stand-in for NGUI's TweenPosition: tweens the object's localPosition.
using UnityEngine;

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	public Vector3 value {
		get { return transform.localPosition; }
		set {
			transform.localPosition = value;
			UIPanel.SetDirty(transform);
		}
	}

	protected override void Sample(float t) {
		value = Vector3.Lerp(from, to, t);
	}

	/// <summary>Moves go from where it is to pos over duration seconds of unscaled time.</summary>
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) {
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = tween.value;
		tween.to = pos;
		return tween;
	}
}
