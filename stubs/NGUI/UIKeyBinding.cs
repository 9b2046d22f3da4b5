// Stand-in for NGUI's UIKeyBinding: a key that clicks this object's button.
using UnityEngine;

public class UIKeyBinding : MonoBehaviour {
	public KeyCode keyCode = KeyCode.None;

	void Update() {
		if (keyCode != KeyCode.None && Input.GetKeyDown(keyCode)) {
			gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
