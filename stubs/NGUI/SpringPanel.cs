// Stand-in for NGUI's SpringPanel: springs a panel to a local position on unscaled time; the content stays put in the clip area.
using UnityEngine;

public class SpringPanel : MonoBehaviour {
	public delegate void OnFinished();

	private Vector3 target;
	private float strength = 10f;
	/// <summary>Runs once when the panel arrives at target.</summary>
	public OnFinished onFinished;

	/// <summary>Starts (or restarts) the spring of go towards the local position pos.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength) {
		SpringPanel spring = go.GetComponent<SpringPanel>();
		if (spring == null) spring = go.AddComponent<SpringPanel>();
		spring.target = pos;
		spring.strength = strength;
		spring.onFinished = null;
		spring.enabled = true;
		return spring;
	}

	void Update() {
		Vector3 before = transform.localPosition;
		// Closes the fraction 1 - e^(-strength * dt) of the gap each frame.
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime));
		bool arrived = Vector3.Distance(after, target) < 0.5f;
		if (arrived) after = target;
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) {
			Vector2 offset = panel.clipOffset;
			panel.clipOffset = new Vector2(offset.x - (after.x - before.x), offset.y - (after.y - before.y));
		}
		if (arrived) {
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}
}
