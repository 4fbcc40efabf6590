/*
 * Extension returning whole seconds since 1970, truncated toward zero.
 */
using System;

namespace Base
{
	public static class DateTimeUtils
	{
		public static long UtcToTimeT(this DateTime d)
		{
			var ts = d - new DateTime(1970, 1, 1);
			return (long)ts.TotalSeconds;
		}
	}
}
