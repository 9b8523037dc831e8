using System;
using Infragistics.Controls.Timelines;
using Xunit;

namespace XamTimeline.Tests
{
	public class DateTimeHelperTests
	{
		[Fact]
		public void ADateTimeComesBackFromItsDoubleUnchanged()
		{
			DateTime time = new DateTime(2026, 12, 10, 13, 45, 30);

			// The round trip has to be exact. Assert.Equal compares DateTime values to the tick.
			Assert.Equal(time, DateTimeHelper.FromDouble(DateTimeHelper.ToDouble(time)));
		}

		[Fact]
		public void ANegativeValueIsTheEarliestDateTime()
		{
			// A negative double gives DateTime.MinValue rather than an exception.
			Assert.Equal(DateTime.MinValue, DateTimeHelper.FromDouble(-1000));
		}
	}
}
