// Stand-in for NGUI's UIGrid: lays the active children out in cells, left to right and top to bottom.
using UnityEngine;

public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Cells per row; 0 puts all children in one row.</summary>
	public int maxPerLine = 0;

	/// <summary>Puts the n-th active child at (column * cellWidth, -row * cellHeight), keeping its z.</summary>
	public void Reposition() {
		int index = 0;
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			int column = maxPerLine > 0 ? index % maxPerLine : index;
			int row = maxPerLine > 0 ? index / maxPerLine : 0;
			child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, child.localPosition.z);
			index++;
		}
		UIPanel.SetDirty(transform);
	}
}
