/*
 * Orders strings in "natural" order: each string is split into alternating runs of ASCII digits
 * and non-digits, which are compared pairwise from the left. Digit runs compare by numeric value
 * and text runs by the culture's CompareInfo. The loop stops at the first pair that differs. The
 * public overloads handle nulls, then use invariant culture ignoring case, or a given culture with
 * no options.
 */
using System;

namespace Zalsabex
{
	public class TitleStringComparer : System.Collections.Generic.IComparer<string>
	{
		/// <summary>
		/// Holds no state, so one shared instance can serve every caller.
		/// </summary>
		public static readonly TitleStringComparer Instance = new TitleStringComparer();

		static bool IsLatinDigit(char c)
		{
			return c >= '0' && c <= '9';
		}

		static ulong _ConsumeNumber(ReadOnlySpan<char> x, ref int i)
		{
			ulong n = 0;
			while(i < x.Length && IsLatinDigit(x[i]))
			{
				ulong d = (ulong)(x[i] - '0');
				n = n * 10 + d;
				i = i + 1;
			}

			return n;
		}

		static ReadOnlySpan<char> _ConsumeString(ReadOnlySpan<char> x, ref int i)
		{
			int si = i;
			// Stops at the next ASCII digit, so the returned run pairs with the other string's
			// run.
			while(i < x.Length && !IsLatinDigit(x[i]))
			{
				i = i + 1;
			}

			int l = i - si;
			if(si == 0 && l == x.Length)
				return x;
			return x.Slice(si, l);
		}

		public int LanguageCompare(string x, string y, System.Globalization.CultureInfo ci)
		{
			if (ReferenceEquals(x, y))
				return 0;
			// Nulls sort after any string; the same reference, including two nulls, is equal.
			if (x == null)
				return 1;
			if (y == null)
				return -1;
			return Compare(x.AsSpan(), y.AsSpan(), ci, System.Globalization.CompareOptions.None);
		}
		public int Compare(string x, string y)
		{
			if (ReferenceEquals(x, y))
				return 0;
			if (x == null)
				return 1;
			if (y == null)
				return -1;
			return Compare(x.AsSpan(), y.AsSpan(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.CompareOptions.IgnoreCase);
		}
		public int Compare(ReadOnlySpan<char> x, ReadOnlySpan<char> y)
		{
			return Compare(x, y, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.CompareOptions.IgnoreCase);
		}

		private int Compare(ReadOnlySpan<char> x, ReadOnlySpan<char> y, System.Globalization.CultureInfo ci, System.Globalization.CompareOptions options)
		{
			int xi = 0;
			int yi = 0;

			for(; ; )
			{
				// A string that runs out first sorts before the other, so a prefix comes before
				// its longer form.
				if (xi == x.Length)
				{
					if (yi != y.Length)
						return -1;
					return 0;
				}
				if(yi == y.Length)
				{
					if (xi == x.Length)
						return 0;
					return 1;
				}
				char xc = x[xi];
				char yc = y[yi];
				bool xd = IsLatinDigit(xc);
				bool yd = IsLatinDigit(yc);
				// Numeric compare puts "Track 2" before "Track 10"; leading zeros drop out, so
				// "a007" equals "a7".
				if(xd & yd)
				{
					var xn = _ConsumeNumber(x, ref xi);
					var yn = _ConsumeNumber(y, ref yi);
					if (xn == yn)
						continue;
					if (xn < yn)
						return -1;
					return 1;
				}
				else if(xd | yd)
				{
					// A digit against a non-digit falls back to the char difference, e.g. '1' (49)
					// against 'a' (97) gives -48.
					return xc - yc;
				}
						
				var xs = _ConsumeString(x, ref xi);
				var ys = _ConsumeString(y, ref yi);

				var r = ci.CompareInfo.Compare(xs, ys, options);
				if (r != 0)
					return r;
			}
		}
	}
}
