using System;
using System.Linq;

using Eldelin;

namespace Zalsabex
{
	public class NullDateRange
	{
		public NullDate Start { get; private set; }
		public NullDate End { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="start">Start.</param>
		/// <param name="end">End.</param>
		public NullDateRange(NullDate start, NullDate end)
		{
			Start = start;
			End = end;
		}

		/// <summary>
		/// A null date is never in range. Both ends are inclusive.
		/// </summary>
		public bool InRange(NullDate date)
		{
			if (date == (NullDate)null)
				return false;

			return date >= this.Start && date <= this.End;
		}

		public override string ToString()
		{
			return string.Format("{0} - {1}", Start, End);
		}
	}

	/// <summary>
	/// A class for representing a range of years
	/// </summary>
	public class YearRange
	{
		// Year ranges like "1300-1600" are much more commonly used than other
		// date ranges, so store these in a special class.
		private readonly static char[] _rangeseparator = new char[] { '-' };

		public readonly int StartYear;
		public readonly int EndYear;

		public int Length
		{
			get
			{
				// Both ends count: 1300-1600 has length 301.
				return EndYear - StartYear + 1;
			}
		}

		public int ToBinary()
		{
			// Start goes in the high 16 bits and length in the low 16: 1300 with length 301 gives
			// (1300 << 16) | 301.
			return (StartYear << 16) | Length;
		}

		public static YearRange FromBinary(int i)
		{
			// Shifting the unsigned value keeps the sign bit from spreading into the start year.
			uint ui = (uint)i;
			int StartYear = (int)(ui >> 16);
			int Length = i & 0xffff;

			return new YearRange(StartYear, Length);
		}


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="startyear">Startyear.</param>
		/// <param name="length">Number of years.</param>
		public YearRange(int startyear, int length)
		{
			this.StartYear = startyear;
			this.EndYear = startyear+length-1;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="spec">Spec, e.g. "1201-1511".</param>
		public YearRange(string spec)
		{
			// A spec without '-' throws IndexOutOfRangeException. A non-number throws
			// FormatException.
			var years = spec.Split(_rangeseparator);
			this.StartYear = Convert.ToInt32 (years [0]);
			this.EndYear = Convert.ToInt32 (years [1]);
		}

		public bool InRange(int year)
		{
			return year >= StartYear && year <= EndYear;
		}

		public bool InRange(NullDate d)
		{
			if (d == (NullDate)null)
				return false;

			return d.Year >= StartYear && d.Year <= EndYear;
		}

		public override string ToString()
		{
			return string.Format("{0} - {1}", StartYear, EndYear);
		}
	}

	/// <summary>
	/// A struct for representing a range of years fitting into 4 bytes
	/// </summary>
	public struct YearRangeValue
	{
		// Year ranges like "1300-1600" are much more commonly used than other
		// date ranges, so store these in a special struct.
		private readonly static char[] _rangeseparator = new char[] { '-' };

		/// <summary>
		/// Both years are 0, so Empty has neither Exists nor HasValue.
		/// </summary>
		public readonly static YearRangeValue Empty=default(YearRangeValue);

		public readonly ushort StartYear;
		public readonly ushort EndYear;

		public bool Exists
		{
			get
			{
				// True only when both ends are set. HasValue below is true when either end is set.
				return StartYear != 0 && EndYear != 0;
			}
		}

		public bool HasValue
		{
			get
			{
				return StartYear != 0 || EndYear != 0;
			}
		}

		public int Length
		{
			get
			{
				return EndYear - StartYear + 1;
			}
		}

		public YearRange ToYearRange()
		{
			return new YearRange(StartYear, Length);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="startyear">Startyear.</param>
		/// <param name="length">Number of years.</param>
		public YearRangeValue(int startyear, int length)
		{
			// This exact pair maps to start 0 and end 0xffff instead of being cast.
			if (startyear == int.MinValue && length == int.MaxValue)
			{
				this.StartYear = 0;
				this.EndYear = 0xffff; // anachr date
			}
			else
			{
				this.StartYear = (ushort)startyear;
				this.EndYear = (ushort)(startyear + length - 1);
			}
		}

		public static YearRangeValue FromStartEnd(int start, int end)
		{
			// The values are clamped to 0..65535 before the cast so they don't wrap. Being ushort,
			// they select the private start/end constructor, not the start/length one.
			ushort ustart = (ushort)Math.Max(0, start);
			ushort uend = (ushort)Math.Min(65535, end);
			return new YearRangeValue(ustart, uend);
		}

		private YearRangeValue(ushort ustart, ushort uend)
		{
			this.StartYear = ustart;
			this.EndYear = uend;
		}


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="spec">Spec, e.g. "1201-1511".</param>
		public YearRangeValue(string spec)
		{
			var years = spec.Split(_rangeseparator);
			// Each year is cast to ushort without clamping.
			this.StartYear = (ushort) Convert.ToInt32(years[0]);
			this.EndYear = (ushort) Convert.ToInt32(years[1]);
		}

		public bool InRange(int year)
		{
			return year >= StartYear && year <= EndYear;
		}

		public bool InRange(NullDateValue d)
		{
			// An unset date is never in range.
			if (!d.HasValue)
				return false;

			return d.Year >= StartYear && d.Year <= EndYear;
		}

		public override string ToString()
		{
			return string.Format("{0} - {1}", StartYear, EndYear);
		}
	}
}
