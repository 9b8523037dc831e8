/*
 * Checks the DataRange rules the timeline code relies on. A range built with no bounds holds no
 * data: Add returns the other range unchanged, it equals only another such range, and it neither
 * contains nor intersects anything. Contains and IntersectsWith both count the ends of a range.
 */
using Infragistics.Controls.Timelines;
using Xunit;

namespace XamTimeline.Tests
{
	public class DataRangeTests
	{
		/// <summary>
		/// The range with no data, built by the parameterless constructor.
		/// </summary>
		private static readonly DataRange NoData = new DataRange();

		[Fact]
		public void AddTakesTheOtherRangeWhenOneHasNoDataAndTheUnionOfTwo()
		{
			DataRange range = new DataRange(2, 5);

			Assert.True(NoData.Add(range) == range);
			Assert.True(range.Add(NoData) == range);
			// The union takes the lower start and the higher end: (2, 5) with (-1, 3) gives (-1,
			// 5).
			Assert.True(range.Add(new DataRange(-1, 3)) == new DataRange(-1, 5));
		}

		[Fact]
		public void RangesWithoutDataAreEqualOnlyToEachOther()
		{
			Assert.True(NoData == new DataRange());
			// (0, 0) holds the single value 0, so it has data and is not equal to NoData.
			Assert.False(NoData == new DataRange(0, 0));
			Assert.True(new DataRange(0, 0) != NoData);
		}

		[Fact]
		public void ContainsTakesTheEndsOfTheRange()
		{
			DataRange range = new DataRange(0, 10);

			Assert.True(range.Contains(0d));
			Assert.True(range.Contains(10d));
			Assert.False(range.Contains(10.5));
			Assert.True(range.Contains(new DataRange(0, 10)));
			Assert.False(range.Contains(new DataRange(5, 11)));
			Assert.False(NoData.Contains(0d));
			Assert.False(NoData.Contains(new DataRange(0, 0)));
			Assert.False(range.Contains(NoData));
		}

		[Fact]
		public void IntersectsWithOverlappingRangesOnly()
		{
			DataRange range = new DataRange(0, 10);

			// (0, 10) and (10, 20) share only the value 10, and this still counts as intersecting
			// because the ends are included.
			Assert.True(range.IntersectsWith(new DataRange(10, 20)));
			Assert.True(range.IntersectsWith(new DataRange(-5, 15)));
			Assert.True(new DataRange(2, 3).IntersectsWith(range));
			Assert.False(range.IntersectsWith(new DataRange(11, 20)));
			Assert.False(range.IntersectsWith(NoData));
		}

		[Fact]
		public void TheRangeOfNoSeriesIsEmpty()
		{
			// TimelineSeriesCollection.Range starts from these bounds and keeps them while no series is visible.
			Assert.True(new DataRange(double.MaxValue, double.MinValue).IsEmpty);
			Assert.False(new DataRange(-1, 1).IsEmpty);
		}
	}
}
