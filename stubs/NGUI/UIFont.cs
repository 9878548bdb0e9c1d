// Stand-in for the NGUI plug-in's UIFont (NGUI is not on any registry): a bitmap font; here without a glyph atlas,
// every glyph advances by glyphWidth times the font size (a monospace measure), which is what labels are measured by.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public float glyphWidth = 0.5f;     // advance of one glyph, in units of the font size

	// Size of the printed text in units of the font size (as NGUI's UIFont.CalculatePrintedSize).
	public Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return new Vector2(0f, 0f);
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string line in lines)
			longest = System.Math.Max(longest, line.Replace("\r", "").Length);
		return new Vector2(longest * glyphWidth, lines.Length);
	}
}
