// Stand-in for NGUI's UICamera: the controller focus (selectedObject), moved by the axes and clicked by a submit key.
using UnityEngine;

public class UICamera : MonoBehaviour {
	public enum ControlScheme {
		Mouse,
		Touch,
		Controller,
	}

	public static ControlScheme currentScheme = ControlScheme.Mouse;

	private static GameObject selected;
	private static int processedFrame = -1;
	private static int lastHorizontal;
	private static int lastVertical;

	/// <summary>
	/// The object with controller focus. Reading it first handles this frame's controller input
	/// (see ProcessInput), so a script sees this frame's move whatever its Update order.
	/// </summary>
	public static GameObject selectedObject {
		get {
			ProcessInput();
			return selected != null ? selected : null;
		}
		set {
			GameObject old = selected;
			if (old == value) return;
			selected = value;
			// The focus highlight changes, so the panels of both objects redraw.
			if (old != null) UIPanel.SetDirty(old.transform);
			if (value != null) UIPanel.SetDirty(value.transform);
		}
	}

	/// <summary>
	/// Once a frame, with the Controller scheme (which controller input selects) and an active selected object: an axis pushed past
	/// 0.5 ("Vertical" up/down, then "Horizontal" right/left) moves the focus one step along the
	/// selected object's UIKeyNavigation, and Return or JoystickButton0 sends "OnClick" to it.
	/// </summary>
	private static void ProcessInput() {
		if (processedFrame == Time.frameCount) return;
		// A smaller frame count means a fresh engine: no axis is held from before.
		if (Time.frameCount < processedFrame) lastVertical = lastHorizontal = 0;
		processedFrame = Time.frameCount;
		int vertical = AxisStep("Vertical");
		int horizontal = AxisStep("Horizontal");
		bool verticalPushed = vertical != 0 && vertical != lastVertical;
		bool horizontalPushed = horizontal != 0 && horizontal != lastHorizontal;
		lastVertical = vertical;
		lastHorizontal = horizontal;
		bool submit = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.JoystickButton0);

		// Controller input switches to the controller scheme.
		if (verticalPushed || horizontalPushed || submit) currentScheme = ControlScheme.Controller;
		if (currentScheme != ControlScheme.Controller || selected == null || !selected.activeInHierarchy) return;
		if (verticalPushed) Move(new Vector3(0f, vertical, 0f));
		if (horizontalPushed) Move(new Vector3(horizontal, 0f, 0f));
		if (submit) {
			selected.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	private static int AxisStep(string axis) {
		float v = Input.GetAxis(axis);
		return v >= 0.5f ? 1 : (v <= -0.5f ? -1 : 0);
	}

	private static void Move(Vector3 direction) {
		UIKeyNavigation nav = selected.GetComponent<UIKeyNavigation>();
		if (nav == null || !nav.enabled) return;
		GameObject next = nav.GetNeighbour(direction);
		if (next != null) selectedObject = next;
	}
}
