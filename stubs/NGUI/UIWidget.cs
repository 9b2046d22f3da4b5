// Stand-in for NGUI's UIWidget: size, colour and depth of a UI element (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour {
	[SerializeField] protected int widgetWidth = 100;
	[SerializeField] protected int widgetHeight = 100;
	[SerializeField] protected int widgetDepth = 0;
	[SerializeField] protected Color widgetColor = Color.white;

	public int width {
		get { return widgetWidth; }
		set { if (widgetWidth != value) { widgetWidth = value; MarkChanged(); } }
	}

	public int height {
		get { return widgetHeight; }
		set { if (widgetHeight != value) { widgetHeight = value; MarkChanged(); } }
	}

	public int depth {
		get { return widgetDepth; }
		set { if (widgetDepth != value) { widgetDepth = value; MarkChanged(); } }
	}

	public Color color {
		get { return widgetColor; }
		set { if (widgetColor != value) { widgetColor = value; MarkChanged(); } }
	}

	public float alpha {
		get { return widgetColor.a; }
		set { Color c = widgetColor; c.a = value; color = c; }
	}

	/// <summary>Tells the panel that holds this widget that its geometry changed.</summary>
	protected void MarkChanged() {
		UIPanel.SetDirty(transform);
	}
}
