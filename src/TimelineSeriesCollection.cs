using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// A collection of <see cref="TimelineSeries"/> elements which gets displayed by a <see cref="XamTimeline"/> control.
	/// </summary>
	public class TimelineSeriesCollection : ObservableCollection<TimelineSeries>
	{
		#region Constants

		/// <summary>
		/// A series uses overlap thinning for its points only when it has more than 40 items. With
		/// 40 or fewer, every point inside the window is added.
		/// </summary>
		private const int MinCountForUsingPerformance = 40;
		/// <summary>
		/// The visible window is split into 20 title slices. For a window of 0..100, a title looks
		/// back over 5 time units.
		/// </summary>
		private const double TitleIntervalsCount = 20;
		/// <summary>
		/// A new title is refused once more than 6 titles already lie in its look-back slice. So up
		/// to 6 earlier titles still let one more through.
		/// </summary>
		private const int MaxTitlesInInterval = 6;
		/// <summary>
		/// Each event point is given 8 pixels of axis width. An 800 pixel axis has 100 point slots.
		/// </summary>
		internal const int EventPointWidth = 8;
		#endregion

		#region Members

		private XamTimeline _timeline;

		private List<EventEntry> _topTitles;
		private List<EventEntry> _bottomTitles;

		private List<double> _topTitlesValues;
		private List<double> _bottomTitlesValues;
		private List<double> _axisPointsValues;

		private double _titlesInterval = 0;
		private double _pointsInterval = 0;

		private Pool _pool;
		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="TimelineSeriesCollection"/> class.
		/// </summary>
		public TimelineSeriesCollection()
		{
			this.Pool = new Pool();

		}
		#endregion

		#region Properties

		internal XamTimeline Timeline
		{
			get
			{
				return this._timeline;
			}
			set
			{
				this._timeline = value;
			}
		}

		internal List<EventEntry> TopTitles
		{
			get
			{
				return this._topTitles;
			}
			set
			{
				this._topTitles = value;
			}
		}

		internal List<EventEntry> BottomTitles
		{
			get
			{
				return this._bottomTitles;
			}
			set
			{
				this._bottomTitles = value;
			}
		}

		private List<double> TopTitlesValues
		{
			get
			{
				return this._topTitlesValues;
			}
			set
			{
				this._topTitlesValues = value;
			}
		}

		private List<double> BottomTitlesValues
		{
			get
			{
				return this._bottomTitlesValues;
			}
			set
			{
				this._bottomTitlesValues = value;
			}
		}

		private List<double> AxisPointsValues
		{
			get
			{
				return this._axisPointsValues;
			}
			set
			{
				this._axisPointsValues = value;
			}
		}

		private double TitlesInterval
		{
			get
			{
				return this._titlesInterval;
			}
			set
			{
				this._titlesInterval = value;
			}
		}

		private double PointsInterval
		{
			get
			{
				return this._pointsInterval;
			}
			set
			{
				this._pointsInterval = value;
			}
		}

		internal Pool Pool
		{
			get
			{
				return this._pool;
			}
			set
			{
				this._pool = value;
			}
		}


		/// <summary>
		/// Gets a value that represents the range of time values that span all series in the collection.
		/// </summary>
		public DataRange Range
		{
			// With no visible series, min stays Double.MaxValue and max stays Double.MinValue, so
			// the range returned has min greater than max.
			get
			{
				// find the total data range
				double min = Double.MaxValue;
				double max = Double.MinValue;
				foreach (TimelineSeries series in this)
				{
					if (series.Visibility == Visibility.Visible)
					{
						double minOfSeries = series.MinTimeValue;
						double maxOfSeries = series.MaxTimeValue;
						if (min > minOfSeries)
						{
							min = minOfSeries;
						}
						if (max < maxOfSeries)
						{
							max = maxOfSeries;
						}
					}
				}

				return new DataRange(min, max);
			}
		}

		#endregion

		#region Methods

		#region Internal

		/// <summary>
		/// Rebuilds the axis' visible entries for the current window. Points and titles are
		/// gathered first, then spans. The pool is reset before any entry is requested and pruned
		/// only after both passes, so entries reused across both passes are kept.
		/// </summary>
		internal void UpdateVisibleEntriesData()
		{
			// clean the pool for the newly visible entries
			this.Pool.ClearUsedSeriesItems();

			// If the axis is missing or invalid, the pool has already been reset but
			// VisibleEntries keeps its previous list.
			TimelineAxis axis = Timeline.Axis;
			if (axis == null || axis.IsValid == false)
			{
				return;
			}

			// This must be a fresh list before AddItemPoints, because AddItemPoint appends
			// straight to Timeline.Axis.VisibleEntries.
			axis.VisibleEntries = new List<EventEntry>();
			this.AddItemPoints(axis);
			this.AddItemSpans(axis);

			this.Pool.RemoveUnused();
		}

		/// <summary>
		/// Applies only to series without a valid data source. It drops the title and control
		/// references held by their own entries, so they can be built again for a new template.
		/// </summary>
		internal void CleanAddedEntries()
		{
			foreach (TimelineSeries series in this)
			{
				if (series.IsValidDataSource == false &&  series.EventEntries != null)
				{
					foreach (EventEntry entry in series.EventEntries)
					{
						entry.EventTitle = null;
						entry.Control = null;
					}
				}
			}
		}

		#endregion // Internal

		#region Private

		/// <summary>
		/// Resets the title and point bookkeeping on every pass. Titles are tracked separately for
		/// each side, while points share one list across all series.
		/// </summary>
		private void AddItemPoints(TimelineAxis axis)
		{
			// // IF the number of items per series is 40 or more
			//if -> use performance to get only the visible
			// else -> check for each item if visible


			this.TopTitles = new List<EventEntry>();
			this.BottomTitles = new List<EventEntry>();
			this.TopTitlesValues = new List<double>();
			this.BottomTitlesValues = new List<double>();
			this.AxisPointsValues = new List<double>();

			double axisRange = axis.WindowMaximum - axis.WindowMinimum;
			double titleInterval = axisRange / TitleIntervalsCount;

			this.TitlesInterval = titleInterval;

			// Example: a width of 800 gives 100 slots, and a window of 0..100 then gives a point
			// interval of 1.
			double pointsCount = axis.ActualWidth / EventPointWidth;
			double pointInterval = axisRange / pointsCount;

			this.PointsInterval = pointInterval;

			foreach (TimelineSeries series in this)
			{
				if (series.Visibility == Visibility.Visible)
				{
					bool usePerformanceImpl;
					if (series.IsValidDataSource && series.FastItemsSource != null)
					{
						FastItemsSource items = series.FastItemsSource;

						usePerformanceImpl = items.Count > MinCountForUsingPerformance;

						for (int i = 0; i < items.Count; i++)
						{
							// With no time column every item sits at 0. With no duration column,
							// endTime equals time and the item is treated as a point.
							double time = 0;
							if (series.FastTimeColumn != null)
							{
								time = series.FastTimeColumn[i];
							}

							double endTime = time;

							if (series.FastDurationColumn != null)
							{
								endTime = time + series.FastDurationColumn[i];
							}

							EventEntry entry = null;

							// An item is kept if its [time, endTime] overlaps the window, with
							// both ends inclusive.
							if (axis.WindowMinimum > endTime || axis.WindowMaximum < time)
							{
								// skip
								continue;
							}
							// this is inside the axis window

							entry = this.AddItemTitle(entry, series, items[i], time);

							// Spans are added to VisibleEntries in AddItemSpans.
							if (time != endTime)
							{
								// line
								continue;
							}

							// this is a point
							entry = this.AddItemPoint(entry, series, items[i], time, usePerformanceImpl);
						}
					}
					else // check for fast items source
					{
						if (series.EventEntries != null)
						{
							usePerformanceImpl = series.EventEntries.Count > MinCountForUsingPerformance;

							foreach (EventEntry entry in series.EventEntries)
							{
								double time = entry.TimeValue;

								double endTime = entry.EndTimeValue;

								if (axis.WindowMinimum > endTime || axis.WindowMaximum < time)
								{
									// out
									continue;
								}
								// in
								this.AddItemTitle(entry, series, null, time);

								if (entry.IsSpan == true)
								{
									// don't deal with spans here
									continue;
								}

								this.AddItemPoint(entry, series, null, time, usePerformanceImpl);
							}
						}
					}
				}

			}
		}

		/// <summary>
		/// Creates an entry lazily, only when the title is accepted. On the data source path it
		/// returns null when the title was refused.
		/// </summary>
		private EventEntry AddItemTitle(EventEntry entry, TimelineSeries series, object fastItem, double time)
		{
			// we do have a title
			if (series.Position == Position.TopOrLeft)
			{
				// check if we can add title
				if (CheckIfTitlePossible(this.TopTitlesValues, time - this.TitlesInterval, time))
				{
					if (entry == null)
					{
						entry = CreateEntry(series, fastItem);
					}

					this.TopTitles.Add(entry);
					this.TopTitlesValues.Add(time);
				}
			}
			else
			{
				if (CheckIfTitlePossible(this.BottomTitlesValues, time - this.TitlesInterval, time))
				{
					if (entry == null)
					{
						entry = CreateEntry(series, fastItem);
					}

					this.BottomTitles.Add(entry);
					this.BottomTitlesValues.Add(time);
				}
			}

			return entry;
		}

		/// <summary>
		/// When checkForOverlapping is false the point is always added.
		/// </summary>
		private EventEntry AddItemPoint(EventEntry entry, TimelineSeries series, object fastItem, double time, bool checkForOverlapping)
		{
			if (checkForOverlapping == false || CheckIfEventPointPossible(this.AxisPointsValues, time - this.PointsInterval, time))
			{
				if (entry == null)
				{
					entry = CreateEntry(series, fastItem);
				}

				this.Timeline.Axis.VisibleEntries.Add(entry);
				this.AxisPointsValues.Add(time);
			}

			return entry;
		}

		/// <summary>
		/// Collects spans for each side and then lets PreviewAxis pick which ones are shown. Data
		/// source items count as spans only when a duration column exists and the duration is
		/// non-zero. These items are not tested against the window here; the window is passed to
		/// GetVisibleSpanIndexes.
		/// </summary>
		private void AddItemSpans(TimelineAxis axis)
		{
			// gather all the span infos
			List<SpanInfo> topInfos = new List<SpanInfo>();
			List<SpanInfo> bottomInfos = new List<SpanInfo>();

			foreach (TimelineSeries series in this)
			{
				if (series.Visibility == System.Windows.Visibility.Visible)
				{
					if (series.IsValidDataSource == true && series.FastItemsSource != null)
					{
						for (int i = 0; i < series.FastItemsSource.Count; i++)
						{
							if (series.FastDurationColumn != null)
							{
								// this is a span

								double time = 0;
								if (series.FastTimeColumn != null)
								{
									time = series.FastTimeColumn[i];
								}

								double endTime = time + series.FastDurationColumn[i];

								if (time == endTime)
								{
									// not usually possible
									continue;
								}

								// do add
								SpanInfo info = new SpanInfo();
								info.Index = i;
								info.Series = series;
								info.Start = time;
								info.End = endTime;

								if (series.Position == Position.TopOrLeft)
								{
									topInfos.Add(info);
								}
								else
								{
									bottomInfos.Add(info);
								}
							}
						}
					}
					else
					{
						if (series.EventEntries != null)
						{
							for (int i = 0; i < series.EventEntries.Count; i++)
							{
								EventEntry entry = series.EventEntries[i] as EventEntry;

								if (entry.IsSpan == true)
								{
									// do add
									SpanInfo info = new SpanInfo();
									info.Series = series;
									info.Index = i;
									info.Start = entry.TimeValue;
									info.End = entry.EndTimeValue;

									if (series.Position == Position.TopOrLeft)
									{
										topInfos.Add(info);
									}
									else
									{
										bottomInfos.Add(info);
									}
								}
							}
						}
					}
				}
			}

			// The axis is split into 6 pixel slots. A width of 600 with a window of 0..100 gives
			// 100 slots and an interval of 1 per slot.
			double axisVisibleWidth = axis.ActualWidth / 6;
			double axisVisibleRange = axis.WindowMaximum - axis.WindowMinimum;
			double itemsInterval = axisVisibleRange / axisVisibleWidth;

			// The returned values are indexes into topInfos, not into the series.
			IEnumerable<int> positionIndexes = PreviewAxis.GetVisibleSpanIndexes(axis.WindowMinimum, axis.WindowMaximum, itemsInterval, topInfos);

			foreach (int i in positionIndexes)
			{
				SpanInfo info = topInfos[i];

				// Spans from a data source get pooled entries. Spans from entry based series add
				// their own EventEntry.
				if (info.Series.IsValidDataSource == true)
				{
					EventEntry entry = this.CreateEntry(info.Series, info.Series.FastItemsSource[info.Index]);

					axis.VisibleEntries.Add(entry);
				}
				else
				{
					if (info.Series.EventEntries != null)
					{
						axis.VisibleEntries.Add(info.Series.EventEntries[info.Index] as EventEntry);
					}
				}
			}

			positionIndexes = PreviewAxis.GetVisibleSpanIndexes(axis.WindowMinimum, axis.WindowMaximum, itemsInterval, bottomInfos);

			foreach (int i in positionIndexes)
			{
				SpanInfo info = bottomInfos[i];

				if (info.Series.IsValidDataSource == true)
				{
					EventEntry entry = this.CreateEntry(info.Series, info.Series.FastItemsSource[info.Index]);

					axis.VisibleEntries.Add(entry);
				}
				else
				{
					if (info.Series.EventEntries != null)
					{
						axis.VisibleEntries.Add(info.Series.EventEntries[info.Index] as EventEntry);
					}
				}
			}
		}

		/// <summary>
		/// Takes an entry from the pool when one exists and otherwise asks the series to build one.
		/// Either way it is registered with the pool, so it counts as used in this pass.
		/// </summary>
		private EventEntry CreateEntry(TimelineSeries series, object fastItem)
		{
			EventEntry entry = this.Pool.GetEntry(series, fastItem);
			if (entry == null)
			{
				// entry is not used, so we need new one
				entry = series.CreateEntry(fastItem);
			}

			this.Pool.AddSeriesEntry(series, fastItem, entry);
			return entry;
		}

		/// <summary>
		/// Bounds are inclusive. A title at exactly time minus the interval still counts against
		/// the limit.
		/// </summary>
		private static bool CheckIfTitlePossible(List<double> values, double min, double max)
		{
			int count = 0;
			foreach (double value in values)
			{
				if (value >= min && value <= max)
				{
					count++;
					if (count > MaxTitlesInInterval)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Bounds are exclusive. An earlier point at the same time, or exactly one interval back,
		/// does not block this point.
		/// </summary>
		private static bool CheckIfEventPointPossible(List<double> values, double min, double max)
		{
			foreach (double value in values)
			{
				if (value > min && value < max)
				{
					return false;
				}
			}

			return true;
		}
		#endregion // Private

		#endregion //Methods
	}
}
