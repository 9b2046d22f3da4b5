// Stand-in for NGUI's UISprite: a widget whose collider can be fitted to its size.
using UnityEngine;

public class UISprite : UIWidget {
	/// <summary>Fits the object's box collider to the widget's size, centred on the object.</summary>
	public void ResizeCollider() {
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) {
			box.center = new Vector3(0f, 0f, box.center.z);
			box.size = new Vector3(width, height, box.size.z);
		}
		BoxCollider2D box2D = GetComponent<BoxCollider2D>();
		if (box2D != null) {
			box2D.offset = Vector2.zero;
			box2D.size = new Vector2(width, height);
		}
	}
}
