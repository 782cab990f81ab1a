using System;
using System.Globalization;

namespace GenTmpl
{
	// Operand of a mask expression: a number, or a date or time value that keeps the format the
	// mask gave it. A date counts in days and a time in seconds, so a date plus a number of days
	// is a date in the same format, and a date minus a date is a number of days.
	sealed class ExpOperand
	{
		private double val;
		private string fmt = "";
		private bool isDate;

		public ExpOperand()
		{
		}

		public ExpOperand(string s)
		{
			double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out val);
		}

		public ExpOperand(string s, string format, Mask mask) : this(s)
		{
			int a, b, c;
			if (format.Contains("DD") || format.Contains("YY"))
			{
				Mask.ScanDate(s, format, out a, out b, out c);
				val = c * 365 + a - 1;
				for (int m = 1; m < b; m++) val += Mask.DaysInMonth(m);
				isDate = true;
				fmt = format;
			}
			else if (format.Contains("HH"))
			{
				Mask.ScanTime(s, format, out a, out b, out c);
				val = a * 3600 + b * 60 + c;
				fmt = format;
			}
		}

		private static ExpOperand Make(double v, ExpOperand like)
		{
			ExpOperand r = new ExpOperand();
			r.val = v;
			r.fmt = like.fmt;
			r.isDate = like.isDate;
			return r;
		}

		public static ExpOperand operator +(ExpOperand x, ExpOperand y)
		{
			return Make(x.val + y.val, x.fmt.Length > 0 ? x : y);
		}

		public static ExpOperand operator -(ExpOperand x, ExpOperand y)
		{
			// A date or time minus another one is a plain number.
			return Make(x.val - y.val, y.fmt.Length > 0 ? new ExpOperand() : x);
		}

		public static ExpOperand operator -(ExpOperand x)
		{
			return Make(-x.val, x);
		}

		public static ExpOperand operator *(ExpOperand x, ExpOperand y)
		{
			return Make(x.val * y.val, new ExpOperand());
		}

		public static ExpOperand operator /(ExpOperand x, ExpOperand y)
		{
			return Make(x.val / y.val, new ExpOperand());
		}

		public override string ToString()
		{
			if (fmt.Length == 0)
				return val.ToString(CultureInfo.InvariantCulture);
			int n = (int)Math.Floor(val);
			if (isDate)
			{
				int y = n / 365, d = n % 365, m = 1;
				while (d >= Mask.DaysInMonth(m)) d -= Mask.DaysInMonth(m++);
				string s = fmt.Contains("YYYY") ? fmt.Replace("YYYY", string.Format("{0:D4}", y)) : fmt.Replace("YY", string.Format("{0:D2}", y % 100));
				return s.Replace("MM", string.Format("{0:D2}", m)).Replace("DD", string.Format("{0:D2}", d + 1));
			}
			n = ((n % 86400) + 86400) % 86400;
			return fmt.Replace("HH", string.Format("{0:D2}", n / 3600)).Replace("MM", string.Format("{0:D2}", n / 60 % 60)).Replace("SS", string.Format("{0:D2}", n % 60));
		}
	}
}
