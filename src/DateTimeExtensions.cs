/*
 * Extension methods converting a DateTime to and from seconds since the UTC epoch field, with
 * fractions of a second kept.
 */
using System;

namespace BulkyPix.CoreLib
{
	//! Unix time (seconds since 1970-01-01 UTC) <-> DateTime
	public static class DateTimeExtensions
	{
		static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static double ConvertToUnixTimestamp(this DateTime a_date)
		{
			// DateTime subtraction ignores DateTimeKind, so a local time is counted as if it were
			// UTC.
			return (a_date - UNIX_EPOCH).TotalSeconds;
		}

		public static DateTime ConvertFromUnixTimestamp(this double a_timestamp)
		{
			return UNIX_EPOCH.AddSeconds(a_timestamp);
		}
	}
}
