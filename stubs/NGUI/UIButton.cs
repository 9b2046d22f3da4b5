// Stand-in for NGUI's UIButton: a click (the "OnClick" message) runs onClick while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();
	// Multiplied into the button's widget colour while it is disabled.
	private static readonly Color disabledTint = new Color(0.5f, 0.5f, 0.5f, 1f);

	[SerializeField] private bool buttonEnabled = true;
	[SerializeField] private Color enabledWidgetColor = Color.white;

	public bool isEnabled {
		get { return buttonEnabled; }
		set {
			if (buttonEnabled == value) return;
			buttonEnabled = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget == null) return;
			if (value) {
				widget.color = enabledWidgetColor;
			} else {
				enabledWidgetColor = widget.color;
				widget.color = enabledWidgetColor * disabledTint;
			}
		}
	}

	void OnClick() {
		if (buttonEnabled && gameObject.activeInHierarchy) EventDelegate.Execute(onClick);
	}
}
