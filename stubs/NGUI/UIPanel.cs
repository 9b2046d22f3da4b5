// Stand-in for NGUI's UIPanel: a clip rectangle (width x height around the panel's origin + clipOffset) and a geometry-updated event.
using UnityEngine;

public class UIPanel : MonoBehaviour {
	public delegate void OnGeometryUpdated();

	/// <summary>Runs in LateUpdate of a frame in which the panel or its content changed (and after the panel is enabled).</summary>
	public OnGeometryUpdated onGeometryUpdated;
	/// <summary>Size of the clip area; 0 means no clipping.</summary>
	public float width;
	public float height;

	[SerializeField] private Vector2 panelClipOffset;
	[System.NonSerialized] private bool geometryChanged = true;

	public Vector2 clipOffset {
		get { return panelClipOffset; }
		set { panelClipOffset = value; geometryChanged = true; }
	}

	/// <summary>Whether the world position lies inside the clip area.</summary>
	public bool IsVisible(Vector3 worldPos) {
		if (width <= 0f || height <= 0f) return true;
		Vector3 local = transform.InverseTransformPoint(worldPos);
		return Mathf.Abs(local.x - panelClipOffset.x) <= width / 2f && Mathf.Abs(local.y - panelClipOffset.y) <= height / 2f;
	}

	/// <summary>Marks the panel on t or on its nearest parent (if any) as changed.</summary>
	internal static void SetDirty(Transform t) {
		for (; t != null; t = t.parent) {
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel != null) {
				panel.geometryChanged = true;
				return;
			}
		}
	}

	void OnEnable() {
		geometryChanged = true;
	}

	void LateUpdate() {
		if (!geometryChanged) return;
		geometryChanged = false;
		if (onGeometryUpdated != null) onGeometryUpdated();
	}
}
