using System;

namespace Eldelin
{
	/// <summary>A partial date (year, or year and month, or a full date) as a value; default means no date.</summary>
	public readonly struct NullDateValue
	{
		public readonly ushort Year;
		public readonly byte Month;
		public readonly byte Day;

		public NullDateValue(int year, int month = 0, int day = 0)
		{
			Year = (ushort)year;
			Month = (byte)month;
			Day = (byte)day;
		}

		public bool HasValue => Year != 0;

		public DateTime ToDateTime() => new DateTime(Year, Math.Max((int)Month, 1), Math.Max((int)Day, 1));

		public static implicit operator NullDateValue(DateTime d) => new NullDateValue(d.Year, d.Month, d.Day);

		public override string ToString() => !HasValue ? "" : Day != 0 ? $"{Year:0000}-{Month:00}-{Day:00}" : Month != 0 ? $"{Year:0000}-{Month:00}" : $"{Year:0000}";
	}
}
