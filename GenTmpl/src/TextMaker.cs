using System;
using System.Text;

/// <summary>
/// Makes the text of $Text(length): sentences of random lower-case words, cut to the length.
/// </summary>
public sealed class TextMaker
{
	public String Text(Int32 length)
	{
		StringBuilder sb = new StringBuilder(length + 12);
		Boolean start = true;
		while (sb.Length < length)
		{
			Int32 n = 1 + Mask.rand.Next(9);
			for (Int32 i = 0; i < n; i++)
			{
				Char c = (Char)('a' + Mask.rand.Next(26));
				sb.Append(start ? Char.ToUpper(c) : c);
				start = false;
			}
			if (Mask.rand.Next(8) == 0)
			{
				sb.Append('.');
				start = true;
			}
			sb.Append(' ');
		}
		return sb.ToString(0, Math.Max(length, 0));
	}
}
