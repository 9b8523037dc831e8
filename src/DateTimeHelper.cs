/*
 * Maps DateTime values to and from their tick counts stored as doubles.
 */
using System;

namespace Infragistics.Controls.Timelines
{
	internal static class DateTimeHelper
	{
		public static double ToDouble(DateTime dateTime)
		{
			return dateTime.Ticks;
		}

		public static DateTime FromDouble(double value)
		{
			// Negative input is clamped to zero ticks, which is DateTime.MinValue.
			if (value < 0)
				value = 0;

			return new DateTime((long)value);
		}
	}
}
