using System;

namespace Eldelin
{
	/// <summary>A partial date as a value; default means no date.</summary>
	public readonly struct NullDateValue
	{
		public readonly ushort Year;

		/// <summary>
		/// Year zero marks the default value, so any nonzero year counts as a date.
		/// </summary>
		public bool HasValue => Year != 0;
	}
}
