// Stand-in for NGUI's UILabel: its text, and a width measured from that text (no font, no drawing).
using System.Text.RegularExpressions;

public class UILabel : UIWidget
{
	const int FontSize = 20;
	public string text = "";

	// The label resizes to its text (NGUI's ResizeFreely): the widest line, colour codes like
	// [ff0000] and [-] left out; a full-width character takes FontSize pixels, any other half of it.
	public override int width
	{
		get
		{
			int widest = 0;
			foreach (string line in Regex.Replace(text ?? "", @"\[([0-9a-fA-F]{6}|-)\]", "").Split('\n'))
			{
				int w = 0;
				foreach (char c in line) w += c > 0xFF ? FontSize : FontSize / 2;
				if (w > widest) widest = w;
			}
			return widest;
		}
		set { }
	}
}
