/*
 * Converts a DateTime to whole Unix-epoch seconds, truncated toward zero.
 */
using System;

namespace Base
{
	public static class DateTimeUtil
	{
		private static readonly DateTime __epoch = new DateTime(1970, 1, 1, 0, 0, 0,
			DateTimeKind.Utc);

		public static long GetUnixTime(DateTime dt)
		{
			return (long)(dt - __epoch).TotalSeconds;
		}
	}
}
