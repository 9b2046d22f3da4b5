// Stand-in for NGUI's UITweener: a linear tween on unscaled time that runs onFinished when it ends.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	// 0 = the from value, 1 = the to value; direction is +1 forward and -1 in reverse.
	private float factor;
	private int direction = 1;

	/// <summary>Applies the value that lies at t (0..1) between from and to.</summary>
	protected abstract void Sample(float t);

	public void SetOnFinished(EventDelegate.Callback del) {
		onFinished.Clear();
		AddOnFinished(del);
	}

	public void AddOnFinished(EventDelegate.Callback del) {
		AddOnFinished(new EventDelegate(del));
	}

	/// <summary>Adds the delegate unless an equal one is already in the list.</summary>
	public void AddOnFinished(EventDelegate del) {
		if (del != null && !onFinished.Contains(del)) onFinished.Add(del);
	}

	public void RemoveOnFinished(EventDelegate del) {
		onFinished.RemoveAll(d => del != null && del.Equals(d));
	}

	public void ClearOnFinished() {
		onFinished.Clear();
	}

	public void PlayForward() {
		direction = 1;
		enabled = true;
	}

	public void PlayReverse() {
		direction = -1;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction and applies that value.</summary>
	public void ResetToBeginning() {
		factor = direction > 0 ? 0f : 1f;
		Sample(factor);
	}

	protected void Update() {
		float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
		factor = Mathf.Clamp01(factor + step * direction);
		Sample(factor);
		if ((direction > 0 && factor >= 1f) || (direction < 0 && factor <= 0f)) {
			// Disabled first: the callbacks may start this tween again.
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	/// <summary>The object's tween of type T (added when missing), restarted forward over duration.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.factor = 0f;
		tween.PlayForward();
		return tween;
	}
}
