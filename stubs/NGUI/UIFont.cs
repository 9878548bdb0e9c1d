// Stand-in for the NGUI plug-in's UIFont (NGUI is not on any registry): a bitmap font; here without a glyph atlas,
// every glyph advances by glyphWidth times the font size (a monospace measure), which is what labels are measured by.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public int size = 32;               // line height in pixels
	public float glyphWidth = 0.5f;     // advance of one glyph, in units of size

	// Size of the printed text in units of the font size (as NGUI's UIFont.CalculatePrintedSize).
	public Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text) || size <= 0) return new Vector2(0f, 0f);
		string[] lines = text.Split('\n');
		float maxX = 0f;
		foreach (string line in lines)
		{
			float x = 0f;
			for (int i = 0; i < line.Length; i++)
			{
				if (line[i] == '\r') continue;
				x += glyphWidth * size;
			}
			if (x > maxX) maxX = x;
		}
		return new Vector2(maxX / size, lines.Length);
	}
}
