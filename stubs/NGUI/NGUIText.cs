// Stand-in for NGUI's NGUIText: only the text alignment values.
public static class NGUIText {
	public enum Alignment {
		Automatic,
		Left,
		Center,
		Right,
	}
}
