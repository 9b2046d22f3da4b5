// Stand-in for NGUI's UIButton: a click (the "OnClick" message) runs onClick while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled = true;

	void OnClick() {
		if (isEnabled && gameObject.activeInHierarchy) EventDelegate.Execute(onClick);
	}
}
