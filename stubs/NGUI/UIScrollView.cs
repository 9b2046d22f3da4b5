// Stand-in for NGUI's UIScrollView: puts the scrolled panel back where it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour {
	private bool startKept;
	private Vector3 startPosition;
	private Vector2 startClipOffset;

	public UIPanel panel {
		get { return GetComponent<UIPanel>(); }
	}

	void Awake() {
		KeepStart();
	}

	private void KeepStart() {
		if (startKept) return;
		startKept = true;
		startPosition = transform.localPosition;
		if (panel != null) startClipOffset = panel.clipOffset;
	}

	/// <summary>Stops any spring and moves the panel and its clip offset back to where they were when the scroll view woke.</summary>
	public void ResetPosition() {
		KeepStart();
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null) spring.enabled = false;
		transform.localPosition = startPosition;
		UIPanel clip = panel;
		if (clip != null) clip.clipOffset = startClipOffset;
	}
}
