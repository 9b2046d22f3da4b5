// Stand-in for NGUI's UIKeyNavigation: the neighbours that controller focus moves to from this object.
using System.Collections.Generic;
using UnityEngine;

public class UIKeyNavigation : MonoBehaviour {
	/// <summary>Takes the focus when the component starts, or when it or its object is enabled.</summary>
	public bool startsSelected = false;
	public GameObject onUp;
	public GameObject onDown;
	public GameObject onLeft;
	public GameObject onRight;

	private static readonly List<UIKeyNavigation> active = new List<UIKeyNavigation>();

	void OnEnable() {
		active.Add(this);
		if (startsSelected) UICamera.selectedObject = gameObject;
	}

	void Start() {
		if (startsSelected) UICamera.selectedObject = gameObject;
	}

	void OnDisable() {
		active.Remove(this);
	}

	/// <summary>
	/// The linked neighbour in direction (up, down, left or right) if it is active; without a link,
	/// the nearest other enabled navigation object that lies within 45 degrees of that direction.
	/// </summary>
	internal GameObject GetNeighbour(Vector3 direction) {
		GameObject link = direction.y > 0f ? onUp : direction.y < 0f ? onDown : direction.x < 0f ? onLeft : onRight;
		if (link != null) return link.activeInHierarchy ? link : null;
		active.RemoveAll(n => n == null);
		GameObject best = null;
		float bestScore = float.MaxValue;
		foreach (UIKeyNavigation other in active) {
			if (other == this || !other.gameObject.activeInHierarchy) continue;
			Vector3 d = other.transform.position - transform.position;
			float along = d.x * direction.x + d.y * direction.y;
			float across = Mathf.Abs(d.x * direction.y - d.y * direction.x);
			if (along <= 0f || across > along) continue;
			float score = along * along + 4f * across * across;
			if (score < bestScore) {
				bestScore = score;
				best = other.gameObject;
			}
		}
		return best;
	}
}
