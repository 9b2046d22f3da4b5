// Stand-in for NGUI's UILabel: a widget that keeps its text (BBCode colour tags stay in the text).
using UnityEngine;

public class UILabel : UIWidget {
	[SerializeField] private string labelText = "";
	[SerializeField] private int labelFontSize = 16;
	[SerializeField] private NGUIText.Alignment labelAlignment = NGUIText.Alignment.Automatic;

	public string text {
		get { return labelText; }
		set { if (labelText != value) { labelText = value; MarkChanged(); } }
	}

	public int fontSize {
		get { return labelFontSize; }
		set { if (labelFontSize != value) { labelFontSize = value; MarkChanged(); } }
	}

	public NGUIText.Alignment alignment {
		get { return labelAlignment; }
		set { if (labelAlignment != value) { labelAlignment = value; MarkChanged(); } }
	}
}
