using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// A <see cref="RangeAxis"/> for previewing the <see cref="XamTimeline"/>.
	/// </summary>
	public class PreviewAxis : RangeAxis
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="PreviewAxis"/> class.
		/// </summary>
		public PreviewAxis()
		{
			this.DefaultStyleKey = typeof(PreviewAxis);
			this.SizeChanged += new SizeChangedEventHandler(PreviewAxis_SizeChanged);
		}
		#endregion

		#region Properties
		#region Public

		#region ActualUnit
		/// <summary>
		/// Gets the unit between the visible labels.
		/// </summary>
		/// <value>A <see cref="Double"/> value.</value>
		public override double ActualUnit
		{
			// Mirrors the main axis unit and ignores assignments. Requires Timeline.Axis to be
			// set.
			get
			{
				return this.Timeline.Axis.ActualUnit;
			}
			protected internal set { }
		}
		#endregion ActualUnit
		#endregion Public

		#region Private
		#region PointsValues

		private List<double> _pointsValues;

		private List<double> PointsValues
		{
			get
			{
				return this._pointsValues;
			}
			set
			{
				this._pointsValues = value;
			}
		}
		#endregion PointsValues

		#region PointsInterval

		private double _pointsInterval;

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
		#endregion PointsInterval

		#region WindowMaximum

		/// <summary>
		/// The preview always spans the main axis' full internal range, and the setter does
		/// nothing, so this axis never zooms or scrolls.
		/// </summary>
		internal override double WindowMaximum
		{
			get
			{
				if ( null == this.Timeline.Axis )
					return 0;

				return this.Timeline.Axis.InternalMaximum;
			}
			set
			{
			}
		}
		#endregion WindowMaximum

		#region WindowMinimum

		/// <summary>
		/// Same rule as WindowMaximum: returns 0 with no main axis, and assignments are ignored.
		/// </summary>
		internal override double WindowMinimum
		{
			get
			{
				if ( null == this.Timeline.Axis )
					return 0;

				return this.Timeline.Axis.InternalMinimum;
			}
			set
			{
			}
		}
		#endregion WindowMinimum

		#region DataType

		internal override DataType DataType
		{
			get
			{
				return this.Timeline.Axis.DataType;
			}
		}
		#endregion DataType
		#endregion Private
		#endregion Properties

		#region Methods
		#region Protected

		#region MeasureOverride
		/// <summary>
		/// Returns the desired size.
		/// </summary>
		/// <param name="availableSize"></param>
		/// <returns></returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			Size desiredSize = base.MeasureOverride(availableSize);
			// Unbounded constraints fall back to the desired size, so the returned size is finite.
			if (double.IsInfinity(availableSize.Width))
			{
				availableSize.Width = desiredSize.Width;
			}
			if (double.IsInfinity(availableSize.Height))
			{
				availableSize.Height = desiredSize.Height;
			}
			return availableSize;
		}
		#endregion MeasureOverride
		#endregion Protected

		#region Private

		#region PreviewAxis_SizeChanged
		/// <summary>
		/// Applies clipping whenever the size has changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void PreviewAxis_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Clips drawing to the current bounds so elements placed outside them do not show.
			RectangleGeometry clip = new RectangleGeometry();
			clip.Rect = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
			this.Clip = clip;

			// GetPosition and GetPixelValue read SizeInPixels, so it must be updated before
			// ArrangeElements runs.
			this.SizeInPixels = e.NewSize.Width;

			if (this.Timeline != null && 
				this.Timeline.Initialized &&
				this.Timeline.Axis.IsValid)
			{
				this.ArrangeElements();
			}
		}
		#endregion PreviewAxis_SizeChanged

		/// <summary>
		/// Binds appearance properties to the main axis. A property that already has a local value
		/// on the preview keeps that value.
		/// </summary>
		internal void SetAxisBindings(TimelineAxis axis)
		{
			if (DependencyProperty.UnsetValue == this.ReadLocalValue(Control.FontFamilyProperty))
			{
			this.SetBinding(Control.FontFamilyProperty, 
				new Binding() { Source = axis, Path = new PropertyPath("FontFamily") });
			}
			if (DependencyProperty.UnsetValue == this.ReadLocalValue(Control.FontSizeProperty))
			{
			this.SetBinding(Control.FontSizeProperty, 
				new Binding() { Source = axis, Path = new PropertyPath("FontSize") });
			}
			if (DependencyProperty.UnsetValue == this.ReadLocalValue(Control.FontStretchProperty))
			{
			this.SetBinding(Control.FontStretchProperty, 
				new Binding() { Source = axis, Path = new PropertyPath("FontStretch") });
			}
			if (DependencyProperty.UnsetValue == this.ReadLocalValue(Control.FontStyleProperty))
			{
			this.SetBinding(Control.FontStyleProperty, 
				new Binding() { Source = axis, Path = new PropertyPath("FontStyle") });
			}
			if (DependencyProperty.UnsetValue == this.ReadLocalValue(Control.FontWeightProperty))
			{
			this.SetBinding(Control.FontWeightProperty, 
				new Binding() { Source = axis, Path = new PropertyPath("FontWeight") });
			}
			if (DependencyProperty.UnsetValue == this.ReadLocalValue(Control.ForegroundProperty))
			{
			this.SetBinding(Control.ForegroundProperty, 
				new Binding() { Source = axis, Path = new PropertyPath("Foreground") });
			}
			if (DependencyProperty.UnsetValue == this.ReadLocalValue(RangeAxis.ShowMajorTickMarksProperty))
			{
			this.SetBinding(RangeAxis.ShowMajorTickMarksProperty,
				new Binding() { Source = axis, Path = new PropertyPath("ShowMajorTickMarks") });
			}
			if (DependencyProperty.UnsetValue == this.ReadLocalValue(RangeAxis.MajorTickMarkStyleProperty))
			{
			this.SetBinding(RangeAxis.MajorTickMarkStyleProperty,
				new Binding() { Source = axis, Path = new PropertyPath("MajorTickMarkStyle") });
			}
			if (DependencyProperty.UnsetValue == this.ReadLocalValue(RangeAxis.ShowMinorTickMarksProperty))
			{
			this.SetBinding(RangeAxis.ShowMinorTickMarksProperty,
				new Binding() { Source = axis, Path = new PropertyPath("ShowMinorTickMarks") });
			}
			if (DependencyProperty.UnsetValue == this.ReadLocalValue(RangeAxis.MinorTickMarkStyleProperty))
			{
			this.SetBinding(RangeAxis.MinorTickMarkStyleProperty,
				new Binding() { Source = axis, Path = new PropertyPath("MinorTickMarkStyle") });
			}
			if (DependencyProperty.UnsetValue == this.ReadLocalValue(RangeAxis.AxisPaneStyleProperty))
			{
			this.SetBinding(RangeAxis.AxisPaneStyleProperty,
				new Binding() { Source = axis, Path = new PropertyPath("AxisPaneStyle") });
			}
			if (DependencyProperty.UnsetValue == this.ReadLocalValue(RangeAxis.ShowLabelsProperty))
			{
			this.SetBinding(RangeAxis.ShowLabelsProperty,
				new Binding() { Source = axis, Path = new PropertyPath("ShowLabels") });
			}
			if (DependencyProperty.UnsetValue == this.ReadLocalValue(RangeAxis.LabelStyleProperty))
			{
			this.SetBinding(RangeAxis.LabelStyleProperty,
				new Binding() { Source = axis, Path = new PropertyPath("LabelStyle") });
			}
			if (DependencyProperty.UnsetValue == this.ReadLocalValue(RangeAxis.PaneStyleProperty))
			{
			this.SetBinding(RangeAxis.PaneStyleProperty,
				new Binding() { Source = axis, Path = new PropertyPath("PaneStyle") });
			}
		}

		#region GetPixelValue
		/// <summary>
		/// Returns the event value corresponding to the specified pixel position.
		/// </summary>
		/// <param name="pixelPosition">Position in pixels.</param>
		/// <returns>Event value.</returns>
		public override double GetPixelValue(double pixelPosition)
		{
			// Linear map over the main axis' full range: with 0..100 over 200 px, pixel 50 gives
			// 25. Requires a non-zero SizeInPixels.
			TimelineAxis axis = this.Timeline.Axis;
			return (pixelPosition * (axis.InternalMaximum - axis.InternalMinimum) / this.SizeInPixels
				+ axis.InternalMinimum);
		}
		#endregion GetPixelValue

		#region GetWindowBasedPixelValue
		/// <summary>
		/// Returns the event value corresponding to the specified pixel position in a window based axis.
		/// <para></para>
		/// Window based axis can have scaling applied to it. To convert the value to a pixel position
		/// on un-windowed axis you can use the GetPixelValue method. For preview axis, this method
		/// and the GetPixelvalue methods do the same thing.
		/// </summary>
		/// <param name="pixelPosition"></param>
		/// <returns></returns>
		/// <seealso cref="RangeAxis.GetPixelValue"/>
		public override double GetWindowBasedPixelValue(double pixelPosition)
		{
			return this.GetPixelValue(pixelPosition);
		}
		#endregion GetWindowBasedPixelValue

		#region GetPosition
		/// <summary>
		/// Get the pixel position corresponding to the specified event value.
		/// </summary>
		/// <param name="valuePosition">Event value</param>
		/// <returns>Pixel position.</returns>
		public override double GetPosition(double valuePosition)
		{
			// Inverse of GetPixelValue: value 25 gives 50 px. Requires InternalMaximum to differ
			// from InternalMinimum.
			TimelineAxis axis = this.Timeline.Axis;
			return ((this.SizeInPixels / (axis.InternalMaximum - axis.InternalMinimum)) 
				* (valuePosition - axis.InternalMinimum));
		}
		#endregion GetPosition

		#region GetWindowBasedPosition
		/// <summary>
		/// Returns the pixel position corresponding to the specified event value in a window
		/// based axis.
		/// <para></para>
		/// Window based axis can have scaling applied to it. To convert the value to a pixel position
		/// on un-windowed axis you can use the GetPosition method. For preview axis, this method and
		/// the GetPosition method do the same thing.
		/// </summary>
		/// <param name="valuePosition"></param>
		/// <returns></returns>
		/// <seealso cref="RangeAxis.GetPosition"/>
		public override double GetWindowBasedPosition(double valuePosition)
		{
			return this.GetPosition(valuePosition);
		}
		#endregion GetWindowBasedPosition

		#region SetDataTypeInfo
		/// <summary>
		/// Passes info to the axis label that are dependant on the type of data in the underlying axis
		/// This is necessary for the axis label to do necessary data type specific formatting.
		/// </summary>
		/// <param name="axisLabel"></param>
		protected internal override void SetDataTypeInfo(AxisLabel axisLabel)
		{
			this.Timeline.Axis.SetDataTypeInfo(axisLabel);
		}
		#endregion SetDataTypeInfo

		#region GetIntervals
		internal override IEnumerable<double> GetIntervals(double interval)
		{
			return this.Timeline.Axis.GetIntervals(interval);
		}
		#endregion GetIntervals

		#region ArrangeElements
		/// <summary>
		/// Arranges the elements of the <see cref="PreviewAxis"/>.
		/// </summary>
		internal override void ArrangeElements()
		{
			if (this.AxisPane == null)
				return;

			// This sets the main axis' ActualUnit for its full range, and the preview then reads
			// that unit through ActualUnit.
			this.Timeline.Axis.CalculateActualUnit(this.WindowMinimum, this.WindowMaximum);

			this.UpdateVisiblePreviewEntriesData();
			this.AxisPane.ArrangeElements();
		}
		#endregion ArrangeElements

		#region UpdateVisiblePreviewEntriesData
		/// <summary>
		/// Order matters. The pool's preview marks are cleared first. Entries made through
		/// CreateEntry are registered while points and spans are added. RemoveUnused runs last.
		/// </summary>
		internal void UpdateVisiblePreviewEntriesData()
		{
			if (!this.IsValid)
				return;

			this.VisibleEntries = new List<EventEntry>();
			if ( null != this.Timeline.Series )
				this.Timeline.Series.Pool.ClearUsedPreviewAxisItems();

			this.AddItemPoints();
			this.AddItemSpans();

			if ( null != this.Timeline.Series )
				this.Timeline.Series.Pool.RemoveUnused();
		}
		#endregion UpdateVisiblePreviewEntriesData

		#region AddItemPoints
		/// <summary>
		/// Above this many items, points are thinned and spans are sampled; at or below it,
		/// everything visible is shown.
		/// </summary>
		private const int MinCountForUsingPerformance = 40;

		private void AddItemPoints()
		{
			this.PointsValues = new List<double>();
			double totalRange = WindowMaximum - WindowMinimum;
			// PointsInterval is the value range covered by the width of one point marker.
			double pointsCount = this.ActualWidth / TimelineSeriesCollection.EventPointWidth;
			this.PointsInterval = totalRange / pointsCount;

			if ( null == this.Timeline.Series )
				return;

			foreach (TimelineSeries series in this.Timeline.Series)
			{
				if (series.Visibility != System.Windows.Visibility.Visible)
					continue;

				if ( series.IsValidDataSource && null != series.FastItemsSource )
				{
					FastItemsSource itemsSource = series.FastItemsSource;
					bool checkForOverlapping = itemsSource.Count > MinCountForUsingPerformance;

					for (int i = 0; i < itemsSource.Count; i++)
					{
						// A missing time column places items at 0, and a missing duration column
						// makes every item a point.
						double timeValue = null != series.FastTimeColumn
							? series.FastTimeColumn[i]
							: 0;

						double endTime = null != series.FastDurationColumn
							? timeValue + series.FastDurationColumn[i]
							: timeValue;

						bool isSpan = timeValue != endTime;

						// Handles points only; spans go through AddItemSpans. Since a point's
						// start equals its end, this keeps points strictly inside the window.
						if (WindowMinimum < endTime && WindowMaximum > timeValue && !isSpan)
							this.AddItemPoint(null, series, itemsSource[i], timeValue, checkForOverlapping);
					}
				}
				else if (null != series.EventEntries)
				{
					bool checkForOverlapping = series.EventEntries.Count > MinCountForUsingPerformance;

					foreach (EventEntry entry in series.EventEntries)
					{
						double timeValue = entry.TimeValue;
						double endTime = entry.EndTimeValue;

						if (WindowMinimum < endTime && WindowMaximum > timeValue && !entry.IsSpan)
							this.AddItemPoint(entry, series, null, timeValue, checkForOverlapping);
					}
				}
			}
		}
		#endregion AddItemPoints

		#region AddItemSpans
		private void AddItemSpans()
		{
			if ( null == this.Timeline.Series )
				return;

			// Spans are split into two rows by series Position, and each row is sampled on its
			// own.
			List<SpanInfo> spanIntervalsRow0 = new List<SpanInfo>();
			List<SpanInfo> spanIntervalsRow1 = new List<SpanInfo>();

			foreach (TimelineSeries series in this.Timeline.Series)
			{
				if (series.Visibility != System.Windows.Visibility.Visible)
					continue;

				if ( series.IsValidDataSource && null != series.FastItemsSource )
				{
					for (int i = 0; i < series.FastItemsSource.Count; i++)
					{
						if ( null != series.FastDurationColumn )
						{
							double timeValue = null != series.FastTimeColumn
								? series.FastTimeColumn[i]
								: 0;

							double endTime = timeValue +
								series.FastDurationColumn[i];


							if ( timeValue != endTime )
							{
								SpanInfo spanInfo = new SpanInfo();

								spanInfo.Index = i;
								spanInfo.Series = series;
								spanInfo.Start = timeValue;
								spanInfo.End = endTime;

								if (series.Position == Position.TopOrLeft)
									spanIntervalsRow0.Add(spanInfo);
								else
									spanIntervalsRow1.Add(spanInfo);
							}
						}
					}
				}
				else if (null != series.EventEntries)
				{
					for (int i = 0; i < series.EventEntries.Count; i++)
					{
						EventEntry entry = series.EventEntries[i] as EventEntry;
						if (entry.IsSpan)
						{
							SpanInfo spanInfo = new SpanInfo();

							spanInfo.Series = series;
							spanInfo.Index = i;
							spanInfo.Start = entry.TimeValue;
							spanInfo.End = entry.EndTimeValue;

							if (series.Position == Position.TopOrLeft)
								spanIntervalsRow0.Add(spanInfo);
							else
								spanIntervalsRow1.Add(spanInfo);
						}
					}
				}
			}

			// windowSpan is the value width of 6 pixels: 600 px over a range of 1000 gives 10. It
			// is passed as the smallest cell size for sampling.
			double resolution = this.ActualWidth / 6;
			double windowSpan = (WindowMaximum - WindowMinimum) / resolution;

			var visibleSpanIndexes = GetVisibleSpanIndexes(WindowMinimum, WindowMaximum, windowSpan, spanIntervalsRow0);
			foreach (int index in visibleSpanIndexes)
			{
				SpanInfo info = spanIntervalsRow0[index];

				// Data-bound series get pooled entries; other series reuse their EventEntries
				// directly.
				if ( info.Series.IsValidDataSource )
				{
					EventEntry added = this.CreateEntry( info.Series, info.Series.FastItemsSource[ info.Index ] );

					this.VisibleEntries.Add( added );
				}
				else if (info.Series.EventEntries != null)
				{
					this.VisibleEntries.Add(info.Series.EventEntries[info.Index] as EventEntry);
				}
			}
			visibleSpanIndexes = GetVisibleSpanIndexes(WindowMinimum, WindowMaximum, windowSpan, spanIntervalsRow1);
			foreach (int index in visibleSpanIndexes)
			{
				SpanInfo info = spanIntervalsRow1[index];

				if ( info.Series.IsValidDataSource )
				{
					EventEntry added = this.CreateEntry( info.Series, info.Series.FastItemsSource[ info.Index ] );

					this.VisibleEntries.Add( added );
				}
				else if (info.Series.EventEntries != null)
				{
					this.VisibleEntries.Add(info.Series.EventEntries[info.Index] as EventEntry);
				}
			}

		}
		#endregion AddItemSpans

		#region AddItemPoint
		private EventEntry AddItemPoint(EventEntry entry, TimelineSeries series, object fastItem, double time, bool checkForOverlapping)
		{
			// A point is dropped when an already accepted point lies strictly between time -
			// PointsInterval and time. Points at exactly the same time are not rejected, and which
			// points survive depends on item order.
			if (!checkForOverlapping ||
				CheckIfEventPointPossible(this.PointsValues, time - this.PointsInterval, time))
			{
				if ( null == entry )
					entry = this.CreateEntry( series, fastItem );

				this.VisibleEntries.Add(entry);
				this.PointsValues.Add(time);
			}
			return entry;
		}
		#endregion AddItemPoint

		private EventEntry CreateEntry( TimelineSeries series, object fastItem )
		{
			TimelineSeriesCollection seriesCollection = this.Timeline.Series;
			EventEntry entry = seriesCollection.Pool.GetEntry( series, fastItem );
			if ( null == entry )
				entry = series.CreateEntry( fastItem );

			seriesCollection.Pool.AddPreviewAxisEntry( series, fastItem, entry );

			return entry;
		}

		#region CheckIfEventPointPossible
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

		#endregion CheckIfEventPointPossible

		#region Partition
		/// <summary>
		/// Reorders indices[begin..end] so entries whose value is at most pivot come first. Returns
		/// the absolute index of the first entry above pivot, or end + 1 when there is none.
		/// </summary>
		static int Partition(Func<int,double> value, List<int> indices, double pivot, int begin, int end)
		{
			int i = begin;
			int j = end;

			for (; true; )
			{
				while (i < j && pivot.CompareTo(value(indices[i])) >= 0) i++;
				while (i < j && pivot.CompareTo(value(indices[j])) < 0) j--;

				if (i >= j)
					break;
	
				int swapped = indices[j];
				indices[j] = indices[i];
				indices[i] = swapped;
				j--;
				i++;
			}

			// The boundary is found by a fresh scan from begin rather than taken from i.
			i = begin;
			for (; i <= end; i++)
			{
				if (value(indices[i]) > pivot)
					break;
			}
	
			return i;
		}
		#endregion // Partition

		#region GetVisibleSpanIndexes

		/// <summary>
		/// Samples the spans that overlap the window. Each span is treated as a point (Start, End).
		/// The points' bounding box is split k-d style, and each final cell contributes its median
		/// entry, so a dense cluster yields one span per cell. Results come out in queue order, not
		/// time order.
		/// </summary>
		internal static List<int> GetVisibleSpanIndexes(double windowStart, double windowEnd, double resolution, List<SpanInfo> spanIntervals)
		{
			List<int> values = new List<int>();
			List<int> result = new List<int>();
			Rect visibleSpanRect = Rect.Empty;

			for (int i = 0; i < spanIntervals.Count; i++)
			{
				// The overlap test is inclusive at both ends.
				if ( spanIntervals[ i ].Start <= windowEnd && spanIntervals[ i ].End >= windowStart )
				{
					values.Add(i);
					// Union of Rect.Empty with the first point gives a zero-size rect at that
					// point; later points grow it.
					visibleSpanRect.Union(new Point(spanIntervals[i].Start, spanIntervals[i].End));
				}
			}
			
			// Below 40 visible spans, all of them are returned unsampled.
			if (values.Count < MinCountForUsingPerformance)
				return values;

			PriorityQueue<PositionInfo> queue = new PriorityQueue<PositionInfo>();
			queue.Enqueue(new PositionInfo() 
				{
					rect = visibleSpanRect,
					position = 0,
					count = values.Count
				},
				// the priority scheme doesn't handle double.MaxValue
				double.PositiveInfinity);

			while (queue.Count != 0)
			{
				PositionInfo positionInfo = queue.Dequeue();

				if (positionInfo.count == 0)
					continue;

				// return the positionInfo's median value if:
				//
				//   a. we can only split once
				//   b. the positionInfo's size is below our min resolution (so no point in splitting further)
				//   c. the total positionInfo area is below our min resolution
				//
				if (positionInfo.count == 1 || positionInfo.rect.Width < resolution || positionInfo.rect.Height < resolution)
				{
					// Takes the median of the slice values[position .. position + count - 1].
					int index = values[positionInfo.position + positionInfo.count / 2];
					result.Add(index);
					continue;
				}

				// Split the positionInfo in half, along its biggest dimension
				//
				// a. partition it
				// b. create two new child positionInfos: one for everything to the left of the pivot, and one for everything starting at the pivot 
				//
				int pivot;
				Rect a, b;

				// Splits the longer side at its midpoint; X is Start and Y is End.
				if (positionInfo.rect.Width > positionInfo.rect.Height)
				{
					double split = positionInfo.rect.Left + 0.5f * positionInfo.rect.Width;

					pivot = Partition(delegate(int i) { return spanIntervals[i].Start; },
						values, split, positionInfo.position, positionInfo.position + positionInfo.count - 1);

					a = new Rect(positionInfo.rect.Left, positionInfo.rect.Top, split - positionInfo.rect.Left, positionInfo.rect.Height);
					b = new Rect(split, positionInfo.rect.Top, positionInfo.rect.Right - split, positionInfo.rect.Height);
				}
				else
				{
					double split = positionInfo.rect.Top + 0.5f * positionInfo.rect.Height;

					pivot = Partition(delegate(int i) { return spanIntervals[i].End; },
						values, split, positionInfo.position, positionInfo.position + positionInfo.count - 1);

					a = new Rect(positionInfo.rect.Left, positionInfo.rect.Top, positionInfo.rect.Width, split - positionInfo.rect.Top);
					b = new Rect(positionInfo.rect.Left, split, positionInfo.rect.Width, positionInfo.rect.Bottom - split);
				}
								
				// pivot is an absolute index, so position is subtracted. If every item falls on
				// one side, that child still gets half the cell, so repeated splits shrink it
				// below resolution and the loop ends.
				int aCount = pivot - positionInfo.position;
				int bCount = positionInfo.count - aCount;

				// Only add the sub-positionInfos that have data in them
				if (aCount > 0)
				{
					// The priority is the cell area divided by the distance of its centre from the
					// bounding box origin, so both size and placement affect the split order.
					double cx = a.Left + 0.5f * a.Width;
					double cy = a.Top + 0.5f * a.Height;

					// pass it to the queue with the area, so we sort them by their area: we want to split up the
					// positionInfos with the bigger areas first
					double area = RectUtil.GetArea(a) / MathUtil.Hypot(cx - visibleSpanRect.Left, cy - visibleSpanRect.Top);

					queue.Enqueue(new PositionInfo()
						{
							rect = a,
							position = positionInfo.position,
							count = aCount
						},
						area);
				}
				if (bCount > 0)
				{
					double cx = b.Left + 0.5f * b.Width;
					double cy = b.Top + 0.5f * b.Height;

					// pass it to the queue with the area, so we sort them by their area: we want to split up the
					// positionInfos with the bigger areas first
					double area = RectUtil.GetArea(b) / MathUtil.Hypot(cx - visibleSpanRect.Left, cy - visibleSpanRect.Top);

					queue.Enqueue(new PositionInfo()
						{
							rect = b,
							position = positionInfo.position + aCount,
							count = bCount
						},
						area);
				}
			}
			return result;
		}
		#endregion GetVisibleSpanIndexes
		#endregion Private
		#endregion Methods
	}

	#region SpanInfo
	/// <summary>
	/// One span; Index points into its series' FastItemsSource or EventEntries.
	/// </summary>
	internal class SpanInfo
	{
		public TimelineSeries Series;
		public int Index;
		public double Start;
		public double End;
	}
	#endregion SpanInfo

	#region PositionInfo
	/// <summary>
	/// A k-d cell: rect bounds the entries values[position .. position + count - 1].
	/// </summary>
	internal class PositionInfo
	{
		public Rect rect;
		public int position;
		public int count;
	}
	#endregion
}
