/*
 * Produces one random value on each call to Value. The value is either an integer in a range,
 * optionally formatted, or a string of random length built from a run of consecutive characters.
 */
using System;
using System.Text;

public class Precompiled
{
	public enum OP_CODE
	{
		OP_RINT,
		OP_STRING,
	};
	public string Pattern;
	OP_CODE op;
	string sVal;
	int iVal1;// from
	int iVal2;// to
	int iVal3;// max
	char chVal;
	public Precompiled(OP_CODE op, int from, int to, string fmt)
	{
		iVal1 = from;
		iVal2 = to;
		sVal = fmt;
		this.op = op;
	}
	/// <summary>
	/// size is how many consecutive characters from baseV may appear; baseV 'a' with size 26, min 3
	/// and max 5 yields 3 to 5 letters from a to z.
	/// </summary>
	public Precompiled(int min, int max, char baseV, int size)
	{
		iVal1 = size;
		iVal2 = min;
		iVal3 = max;
		chVal = baseV;
		op = OP_CODE.OP_STRING;
	}
	public string Value()
	{
		switch (op)
		{
			case OP_CODE.OP_RINT:
				if (iVal2 < iVal1)
					iVal2 = iVal1;
				// Both bounds are inclusive: from 5 to 10 gives 5..10; if to is below from the
				// range becomes just from.
				int i = Mask.rand.Next(iVal2 - iVal1 + 1) + iVal1;
				return sVal.Length == 0 ? i.ToString() : string.Format(sVal, i);
			case OP_CODE.OP_STRING:
				if (iVal3 < iVal2)
					iVal3 = iVal2;
				int len = iVal2 + Mask.rand.Next(1 + iVal3 - iVal2);
				StringBuilder sb = new StringBuilder(len + 1);
				for (int i1 = 0; i1 < len; i1++)
					sb.Append(Convert.ToChar(chVal + Mask.rand.Next(iVal1)));
				return sb.ToString();
		}
		return "";
	}
}
