using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Automation.Peers;
using Infragistics.Controls.Timelines.AutomationPeers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections;
using System.ComponentModel;
using Infragistics;


namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// A type of a Timeline axis that is displayed horizontally and which displays DateTime values.
	/// </summary>
	public class DateTimeAxis : TimelineAxis
	{
		#region Event Declarations

		/// <summary>
		/// Occurs when the SelectedTime changes.
		/// </summary>
		public event EventHandler<DateTimeChangedEventArgs> SelectedTimeChanged;

		#endregion Event Declarations

		#region Member Variables
		private DateTimeUnitType _actualUnitType;


		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="DateTimeAxis"/> class.
		/// </summary>
		public DateTimeAxis()
		{

		}

		#endregion Constructor

		#region Properties

		#region Public

		#region SelectedTime

		/// <summary>
		/// Identifies the <see cref="SelectedTime"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedTimeProperty =
			DependencyProperty.Register(
			"SelectedTime",
			typeof(DateTime),
			typeof(DateTimeAxis),
			new PropertyMetadata(DateTime.MinValue, OnSelectedTimeChanged));

		/// <summary>
		/// Gets/sets the selected time.
		/// </summary>
		[TypeConverter(typeof(Infragistics.DateTimeConverter))]
		public DateTime SelectedTime
		{
			get
			{
				return (DateTime)this.GetValue(SelectedTimeProperty);
			}
			set
			{
				this.SetValue(SelectedTimeProperty, value);
			}
		}

		private static void OnSelectedTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as DateTimeAxis).OnSelectedTimeChanged((DateTime)e.NewValue);
		}

		private void OnSelectedTimeChanged(DateTime newTime)
		{
			// Without a Timeline, or while updates are suspended, neither layout runs nor the
			// event is raised.
			if (Timeline == null || SuspendPropertyUpdates)
				return;

			// Before the Timeline is initialized, layout is skipped but the event is still raised.
			if (Timeline.Initialized)
			{
				//the axis thumb needs to be updated 
				this.ArrangeThumb();
				//Since the details layout depends on the axis thumb position, we need to recalculate the details
				this.Timeline.ArrangeDetails();
			}

			DateTimeChangedEventArgs args = new DateTimeChangedEventArgs(newTime);
			OnSelectedTimeChanged(args);
		}

		/// <summary>
		/// Fires the <see cref="SelectedTimeChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelectedTimeChanged(DateTimeChangedEventArgs e)
		{
			if (SelectedTimeChanged != null)
			{
				SelectedTimeChanged(this, e);
			}
		}
		#endregion SelectedTime

		#region Maximum

		/// <summary>
		/// Identifies the <see cref="Maximum"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaximumProperty =
			DependencyProperty.Register("Maximum",
			typeof(DateTime),
			typeof(DateTimeAxis),
			new PropertyMetadata(DateTime.MinValue, OnPropertyChanged));

		/// <summary>
		/// Gets/sets the maximum DateTime value for the axis
		/// </summary>
		[TypeConverter(typeof(Infragistics.DateTimeConverter))]
		public DateTime Maximum
		{
			get { return (DateTime)GetValue(MaximumProperty); }
			set { this.SetValue(MaximumProperty, value); }
		}

		#endregion Maximum

		#region Minimum

		/// <summary>
		/// Identifies the <see cref="Minimum"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinimumProperty =
			DependencyProperty.Register("Minimum",
			typeof(DateTime),
			typeof(DateTimeAxis),
			new PropertyMetadata(DateTime.MinValue, OnPropertyChanged));

		/// <summary>
		/// Gets/sets the minimum DateTime value for the axis
		/// </summary>
		[TypeConverter(typeof(Infragistics.DateTimeConverter))]
		public DateTime Minimum
		{
			get { return (DateTime)GetValue(MinimumProperty); }
			set { this.SetValue(MinimumProperty, value); }
		}
		#endregion Minimum

		#region UnitType

		/// <summary>
		/// Identifies the <see cref="UnitType"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UnitTypeProperty =
			DependencyProperty.Register("UnitType",
			typeof(DateTimeUnitType),
			typeof(DateTimeAxis),
			new PropertyMetadata(DateTimeUnitType.Auto, OnPropertyChanged));

		/// <summary>
		/// Gets/sets the unit type to use when displaying the axis and laying out the axis.
		/// </summary>
		public DateTimeUnitType UnitType
		{
			get
			{
				return (DateTimeUnitType)GetValue(UnitTypeProperty);
			}
			set
			{
				this.SetValue(UnitTypeProperty, value);
			}
		}
		#endregion UnitType
		#endregion Public
		#region Internal

		/// <summary>
		/// Gets the actual unit type used based on the UnitType.
		/// </summary>
		public DateTimeUnitType ActualUnitType
		{
			get { return _actualUnitType; }
			private set { _actualUnitType = value; }
		}

		#endregion 
		#region Protected
		/// <summary>
		/// Gets the actual minimum value used by the axis.
		/// </summary>
		public DateTime ActualMinimum
		{
			get { return DateTimeHelper.FromDouble(this.InternalMinimum); }
		}

		/// <summary>
		/// Gets the actual maximum value used by the axis.
		/// </summary>
		public DateTime ActualMaximum
		{
			get { return DateTimeHelper.FromDouble(this.InternalMaximum); }
		}

		/// <summary>
		/// Gets the minimum value of visible window
		/// </summary>
		public DateTime VisibleMinimum
		{
			get { return DateTimeHelper.FromDouble(this.WindowMinimum); }
		}

		/// <summary>
		/// Gets the maximum value of the visible window
		/// </summary>
		public DateTime VisibleMaximum
		{
			get { return DateTimeHelper.FromDouble(this.WindowMaximum); }
		}
		#endregion

		#endregion Properties

		#region Methods

		#region Internal
		protected internal override void SetDataTypeInfo(AxisLabel axisLabel)
		{
			base.SetDataTypeInfo(axisLabel);
			// Labels take whatever unit type was resolved last.
			axisLabel.DateTimeUnitType = ActualUnitType;
		}

		protected internal override void SetMinMax()
		{
			this.InternalMinimum = DateTimeHelper.ToDouble(this.Minimum);
			this.InternalMaximum = DateTimeHelper.ToDouble(this.Maximum);
		}

		protected override double DetermineAutoInterval(double minimum, double maximum)
		{
			// This writes _actualUnitType as a side effect. Any caller that reads ActualUnitType
			// afterwards depends on this call having run first.
			return CalculateDateTimeInterval(minimum, maximum, out _actualUnitType);
		}

		internal override DataRange GetEmptyAxisRange()
		{
			// With no data, the axis spans two days centered on the current local time.
			return new DataRange(DateTimeHelper.ToDouble(DateTime.Now.AddDays(-1)), DateTimeHelper.ToDouble(DateTime.Now.AddDays(1)));
		}

		internal override double FindRoundedMaximum(DataRange range)
		{
			if (this.AutoRange)
			{
				double interval = DetermineAutoInterval(range.Minimum, range.Maximum);
				// The maximum is pushed one full step past the data. This relies on the line above
				// having just set _actualUnitType.
				return GetNextPosition(range.Maximum, false, interval, _actualUnitType);
			}

			return InternalMaximum;
		}

		internal override double FindRoundedMinimum(DataRange range)
		{
			if (this.AutoRange)
			{
				double interval = DetermineAutoInterval(range.Minimum, range.Maximum);

				double nextMinimum = GetNextPosition(range.Minimum, false, interval, _actualUnitType);

				// The distance to the next tick is mirrored below the data, so the minimum drops
				// by one step. With a 1-day step and a noon minimum, the result is noon of the day
				// before. The result is not aligned to a tick.
				return range.Minimum - (nextMinimum - range.Minimum);
			}
			return InternalMinimum;
		}

		/// <summary>
		/// Maps the width-scaled span to a step count and unit through fixed thresholds. The unit
		/// is returned through type; callers use this out value as the unit for every later
		/// GetNextPosition step.
		/// </summary>
		private double CalculateDateTimeInterval(double minimum, double maximum, out DateTimeUnitType type)
		{
			DateTime minDate = DateTimeHelper.FromDouble(minimum);
			DateTime maxDate = DateTimeHelper.FromDouble(maximum);

			TimeSpan span = maxDate.Subtract(minDate);
			// The span is divided by ActualWidth / (2000 / 6.4), which is ActualWidth / 312.5. At
			// 625 px a 20-day range is rated as 10 days, giving one tick per day; at 312.5 px or
			// less the span is used as is.
			double minWidth = 64.0 / 10.0;

			double divideFactor = Math.Max(1, ActualWidth) / (2000.0 / minWidth);

			span = new TimeSpan((long)(span.Ticks / divideFactor));

			double totalMinutes = span.TotalMinutes;
			if (totalMinutes <= 1)
			{
				double total = span.TotalMilliseconds;
				if (total <= 10)
				{
					type = DateTimeUnitType.Milliseconds;
					return 1;
				}
				if (total <= 50)
				{
					type = DateTimeUnitType.Milliseconds;
					return 4;
				}
				if (total <= 200)
				{
					type = DateTimeUnitType.Milliseconds;
					return 20;
				}
				if (total <= 500)
				{
					type = DateTimeUnitType.Milliseconds;
					return 50;
				}

				total = span.TotalSeconds;
				if (total <= 7)
				{
					type = DateTimeUnitType.Seconds;
					return 1;
				}
				if (total <= 15)
				{
					type = DateTimeUnitType.Seconds;
					return 2;
				}
				if (total <= 30)
				{
					type = DateTimeUnitType.Seconds;
					return 5;
				}
				if (total <= 60)
				{
					type = DateTimeUnitType.Seconds;
					return 10;
				}
			}
			else // > 1 min
			{
				if (totalMinutes <= 2)
				{
					type = DateTimeUnitType.Seconds;
					return 20;
				}

				if (totalMinutes <= 3)
				{
					type = DateTimeUnitType.Seconds;

					return 30;
				}

				if (totalMinutes <= 10)
				{
					type = DateTimeUnitType.Minutes;
					return 1;
				}
				if (totalMinutes <= 20)
				{
					type = DateTimeUnitType.Minutes;
					return 2;
				}
				if (totalMinutes <= 60)
				{
					type = DateTimeUnitType.Minutes;
					return 5;
				}
				if (totalMinutes <= 120)
				{
					type = DateTimeUnitType.Minutes;

					return 10;
				}
				if (totalMinutes <= 180)
				{
					type = DateTimeUnitType.Minutes;
					return 30;
				}
				if (totalMinutes <= 12 * 60)
				{
					type = DateTimeUnitType.Hours;
					return 1;
				}
				if (totalMinutes <= 1 * 24 * 60)
				{
					type = DateTimeUnitType.Hours;
					return 4;
				}
				if (totalMinutes <= 2 * 24 * 60)
				{
					type = DateTimeUnitType.Hours;
					return 6;
				}
				if (totalMinutes <= 3 * 24 * 60)
				{
					type = DateTimeUnitType.Hours;
					return 12;
				}
				if (totalMinutes <= 10 * 24 * 60)
				{
					type = DateTimeUnitType.Days;
					return 1;
				}
				if (totalMinutes <= 20 * 24 * 60)
				{
					type = DateTimeUnitType.Days;
					return 2;
				}
				if (totalMinutes <= 30 * 24 * 60)
				{
					type = DateTimeUnitType.Days;
					return 3;
				}
				if (totalMinutes <= 61 * 24 * 60)
				{
					type = DateTimeUnitType.Weeks;
					return 1;
				}
				if (totalMinutes <= 152.5 * 24 * 60)
				{
					type = DateTimeUnitType.Weeks;
					return 2;
				}
				if (totalMinutes <= 366 * 24 * 60)
				{
					type = DateTimeUnitType.Months;
					return 1;
				}
				if (totalMinutes <= 732 * 24 * 60)
				{
					type = DateTimeUnitType.Months;
					return 3;
				}
				if (totalMinutes <= 1464 * 24 * 60)
				{
					type = DateTimeUnitType.Months;
					return 6;
				}
			}

			// This point is reached only when the scaled span exceeds 1464 days. Years are counted
			// as 365 days, so a scaled span of 30 years gives floor(30 / 5) = 6.
			type = DateTimeUnitType.Years;

			double years = totalMinutes / 60 / 24 / 365;
			if (years < 5) return 1;
			if (years < 10) return 2;

			return Math.Floor(years / 5);
		}

		protected internal override void SetRoundValues(DataRange range)
		{
			double minimum = FindRoundedMinimum(range);
			double maximum = FindRoundedMaximum(range);

			if (AutoRange)
			{
				DateTimeUnitType type;
				// The unit found here goes only into the local type, so ActualUnitType is left as
				// the rounding calls above set it.
				CalculateDateTimeInterval(minimum, maximum, out type);

				if (type == DateTimeUnitType.Years)
				{
					DateTime min = DateTimeHelper.FromDouble(minimum);
					if (min.Month > 7)
					{
						min = min.AddYears(1);
					}
					//Make sure the minimum is on the first day of the month
					min = min.AddDays(-min.Day + 1);
					//Make sure the minimum is in January
					min = min.AddMonths(-min.Month + 1);
					minimum = DateTimeHelper.ToDouble(min);
				}
			}

			InternalMinimum = minimum;
			InternalMaximum = maximum;
		}

		internal override IEnumerable<double> GetIntervals(double interval)
		{

			List<double> intervals = new List<double>();

			// With no pixel size there is nothing to lay out, so an empty list is returned.
			if (this.SizeInPixels == 0)
			{
				return intervals;
			}

			double maxIntervals = Math.Max(100, this.SizeInPixels / 5);

			int totalIntervals = 0;
			for (double i = InternalMinimum; i <= InternalMaximum; i = GetNextPosition(i, false, interval, ActualUnitType))
			{
				// The cap is max(100, SizeInPixels / 5), so 1000 px allows 200. The check runs
				// before each add, so up to cap + 1 values are kept. The cap also ends the loop if
				// a step fails to advance the position.
				if (totalIntervals++ > maxIntervals)
				{
					//Too many intervals will cause performance issues. (because you are trying to view in a lot of detail, showing days and hours
					ArgumentException ex = new ArgumentException(global::SR.GetString("Error_DateTimeAxis_Intervals"));

					if (this.Timeline == null)
					{
						break;
					}
					this.Timeline.ErrorMessage(ex);

					break;
				}
				intervals.Add(i);
			}

			return intervals;
		}

		internal static double GetNextPosition(double current, bool alignToInterval, double interval, DateTimeUnitType intervalType)
		{

			double nextPosition = current;

			DateTime date = DateTimeHelper.FromDouble(current);
			TimeSpan nextSpan = new TimeSpan(0);
			switch (intervalType)
			{
				case DateTimeUnitType.Days:
					nextSpan = TimeSpan.FromDays(interval);
					break;
				case DateTimeUnitType.Hours:
					nextSpan = TimeSpan.FromHours(interval);
					break;
				case DateTimeUnitType.Milliseconds:
					nextSpan = TimeSpan.FromMilliseconds(interval);
					break;
				case DateTimeUnitType.Seconds:
					nextSpan = TimeSpan.FromSeconds(interval);
					break;
				case DateTimeUnitType.Minutes:
					nextSpan = TimeSpan.FromMinutes(interval);
					break;
				case DateTimeUnitType.Weeks:
					nextSpan = TimeSpan.FromDays(7 * interval);
					break;
				case DateTimeUnitType.Months:
					bool isEndOfMonth = false;
					if (date.Day == DateTime.DaysInMonth(date.Year, date.Month))
					{
						isEndOfMonth = true;
					}
					int daysInMonth = DateTime.DaysInMonth(date.Year, date.Month);
					date = date.AddMonths((int)Math.Floor(interval));
					// A fractional month is measured in days of the starting month. Stepping 1.5
					// months from Jan 10 gives Feb 10 plus 15.5 days, since January has 31 days.
					nextSpan = TimeSpan.FromDays(daysInMonth * (interval - Math.Floor(interval)));
					// When stepping whole months from a month's last day, the result snaps to the
					// last day of the target month. Feb 28 plus 1 month gives Mar 31, not Mar 28,
					// so end-of-month ticks stay at month end.
					if (isEndOfMonth && nextSpan.Ticks == 0)
					{
						daysInMonth = DateTime.DaysInMonth(date.Year, date.Month);
						date = date.AddDays(daysInMonth - date.Day);
					}
					break;
				case DateTimeUnitType.Years:
					date = date.AddYears((int)Math.Floor(interval));
					// A fractional year is counted as 365 days, whatever the leap year.
					nextSpan = TimeSpan.FromDays(365 * (interval - Math.Floor(interval)));
					break;
			}

			// For None or Auto, nextSpan stays zero and the date is unchanged, so the returned
			// position equals current.
			nextPosition = DateTimeHelper.ToDouble(date.Add(nextSpan));

			//Graphs have interval alignment set to true so we want the spike values to align with the next interval.
			//For example, if the interval was a month (Jan, Feb, Mar), and a data point was Jan 2, 2007, we want the data point
			//on the Jan,Feb, Mar interval line, not on the Jan 2, 2007, interval.  This only works if the axis if it has an interval otherwise
			//it will just move the time to the beginning of the year.
			if (alignToInterval)
			{
				nextPosition = AlignIntervalStart(nextPosition, interval, intervalType);
			}

			return nextPosition;
		}

		private static double AlignIntervalStart(double start, double intervalSize, DateTimeUnitType type)
		{
			if (type == DateTimeUnitType.None)
				return start;

			DateTime val = DateTimeHelper.FromDouble(start);
			// For a month step of more than 1 and up to 12, ticks are counted from Jan 1 of the
			// same year. With a 3-month step, May 20 aligns to Apr 1. The step is truncated to
			// whole months.
			if (intervalSize > 0 && intervalSize != 1 && type == DateTimeUnitType.Months && intervalSize <= 12 && intervalSize > 1)
			{
				DateTime value = val;

				for (DateTime time = new DateTime(val.Year, 1, 1, 0, 0, 0);
					 time <= val;
					 time = time.AddMonths((int)intervalSize))
				{
					value = time;
				}

				val = value;

				return DateTimeHelper.ToDouble(val);
			}

			switch (type)
			{
				// Each case floors the component to a multiple of the step. Year, month and day
				// start at 1, so a result of 0 is raised to 1. With a 2-day step, day 1 gives 0,
				// which becomes day 1.
				case DateTimeUnitType.Years:
					var years = (int)((int)(val.Year / intervalSize) * intervalSize);
					if (years <= 0) years = 1;
					val = new DateTime(years, 1, 1, 0, 0, 0);
					break;
				case DateTimeUnitType.Months:
					// This branch is reached only for a step of 1 or less, or more than 12. A
					// 24-month step turns any month into 0, which becomes January.
					var months = (int)((int)(val.Month / intervalSize) * intervalSize);
					if (months <= 0) months = 1;
					val = new DateTime(val.Year, months, 1, 0, 0, 0);
					break;
				case DateTimeUnitType.Days:
					var days = (int)((int)(val.Day / intervalSize) * intervalSize);
					if (days <= 0) days = 1;
					val = new DateTime(val.Year, val.Month, days, 0, 0, 0);
					break;
				case DateTimeUnitType.Hours:
					var hours = (int)((int)(val.Hour / intervalSize) * intervalSize);
					val = new DateTime(val.Year, val.Month, val.Day, hours, 0, 0);
					break;
				case DateTimeUnitType.Minutes:
					var minutes = (int)((int)(val.Minute / intervalSize) * intervalSize);
					val = new DateTime(val.Year, val.Month, val.Day, val.Hour, minutes, 0);
					break;
				case DateTimeUnitType.Seconds:
					var seconds = (int)((int)(val.Second / intervalSize) * intervalSize);
					val = new DateTime(val.Year, val.Month, val.Day, val.Hour, val.Minute, seconds, 0);
					break;
				case DateTimeUnitType.Milliseconds:
					var ms = (int)((int)(val.Millisecond / intervalSize) * intervalSize);
					val = new DateTime(val.Year, val.Month, val.Day, val.Hour, val.Minute, val.Second, ms);
					break;
				case DateTimeUnitType.Weeks:
					//When weeks start, roll back to the beginning of the week
					val = val.AddDays(-(int)val.DayOfWeek);

					val = new DateTime(val.Year, val.Month, val.Day, 0, 0, 0);
					break;
				default:

					break;
			}
			return DateTimeHelper.ToDouble(val);
		}

		protected internal override DataRange CalculateRounding(DataRange range)
		{
			double first = range.Minimum;
			double last = range.Maximum;

			double difference = Math.Abs(last - first);

			// A zero-width range has no span to lay ticks over. It is widened by one hour's tick
			// count on each side. If the lower side would not stay above zero, only the maximum is
			// raised.
			if (difference == 0)
			{
				// go +/- an hour

				difference = TimeSpan.FromHours(1).Ticks;


				if (first - difference > 0)
				{
					first -= difference;
					last += difference;
				}
				else
				{
					last += difference;
				}
			}

			return new DataRange(first, last);
		}
		protected internal override void CalculateActualUnit(double min, double max)
		{
			//If we are set to automatically determine the range, use the interval value to determine the rounding amount

			if (this.AutoRange || this.Unit == 0 || this.UnitType == DateTimeUnitType.Auto)
			{
				this.ActualUnit = DetermineAutoInterval(min, max);

			}
			else
			{
				// Called only to set the resolved unit type, and the explicit UnitType then
				// overrides it. ActualUnit is left unchanged.
				DetermineAutoInterval(this.InternalMinimum, this.InternalMaximum);
				if (this.UnitType != DateTimeUnitType.Auto)
				{
					ActualUnitType = UnitType;
				}
			}
		}
		internal override DataType DataType
		{
			get
			{
				return Timelines.DataType.DateTime;
			}
		}

		internal override double SelectedTimeValue
		{
			get
			{
				// The default DateTime.MinValue means no selection, and it maps to double.MinValue
				// instead of being converted.
				if (this.SelectedTime == DateTime.MinValue)
				{
					return double.MinValue;
				}
				return DateTimeHelper.ToDouble(this.SelectedTime);
			}
			set
			{
				this.SelectedTime = DateTimeHelper.FromDouble(value);
			}
		}

		internal override bool ValidateRange()
		{
			//Don't validate before axis assigned to Timeline so the user has time to set all the properties.
			if (Parent == null) return true;

			// A fixed range is checked only when AutoRange is off; with AutoRange on, Minimum and
			// Maximum may be in any order.
			if (!this.AutoRange && this.Minimum >= this.Maximum)
			{
#pragma warning disable 612, 618
				ArgumentException ex = new ArgumentException(global::SR.GetString("Error_If_AutoRange_False"));

				this.Timeline.ErrorMessage(ex);
#pragma warning restore 612, 618
				return false;
			}

			return true;
		}

		#endregion Internal

		#region Protected

		internal override void DrawStripes()
		{
			Timeline.Scene.StripesPanel.Children.Clear();

			double maxPosition = GetWindowBasedPosition(this.WindowMaximum);

			foreach (StripeGroup stripeGroup in this.Stripes)
			{
				double stripeWidth;
				// A NaN or zero width falls back to the axis unit.
				if (double.IsNaN(stripeGroup.Width) || stripeGroup.Width == 0)
				{
					stripeWidth = this.ActualUnit;
				}
				else
				{
					stripeWidth = stripeGroup.Width;
				}

				foreach (double time in GetStripeIntervals(stripeGroup))
				{
					double position = GetWindowBasedPosition(time);

					double next = GetNextPosition(time, false, stripeWidth, this.ActualUnitType);

					double stripeTransitionWidth = GetWindowBasedPosition(next) - position;

					double stripeUnitWidth = next - time;

					//The stripe may be shifted by its unit offset
					double startPositionOffset = stripeTransitionWidth * stripeGroup.UnitOffset;

					position += startPositionOffset;

					stripeTransitionWidth = stripeTransitionWidth * (stripeWidth);

					// Skip stripes outside the visible area
					if (position + stripeTransitionWidth < 0) continue;

					if (position > maxPosition) continue;

					Stripe stripe = new Stripe();

					// Store start time in stripe 



					stripe.StripeValue = time + (stripeUnitWidth * stripeGroup.UnitOffset);
					stripe.ActualUnit = stripeUnitWidth;

					// Bindings keep each stripe following later changes to its group's brushes and
					// thickness.
					stripe.SetBinding(Stripe.FillProperty, new Binding("Fill") { Source = stripeGroup });
					stripe.SetBinding(Stripe.StrokeProperty, new Binding("Stroke") { Source = stripeGroup });
					stripe.SetBinding(Stripe.StrokeThicknessProperty, new Binding("StrokeThickness") { Source = stripeGroup });

					if (stripeGroup.Style != null)
					{
						stripe.Style = stripeGroup.Style;
					}



					Timeline.Scene.StripesPanel.Children.Add(stripe);

				}
			}
		}

		/// <summary>
		/// Instantiates and returns the automation peer for this instance of the <see cref="DateTimeAxis"/> class.
		/// </summary>
		/// <returns>The automation peer for this instance of the <see cref="DateTimeAxis"/> class.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new Infragistics.Controls.Timelines.AutomationPeers.DateTimeAxisAutomationPeer(this);
		}
		#endregion Protected
		#region Private

		/// <summary>
		/// Returns a collection of unit line values in doubles to draw.
		/// </summary>
		private IEnumerable<double> GetStripeIntervals(StripeGroup stripeGroup)
		{
			// With no stripe unit, stripes use every second axis unit, so bands fall on alternate
			// steps.
			double interval = stripeGroup.Unit != 0 ? stripeGroup.Unit : this.ActualUnit * 2;
			return GetIntervals(interval);
		}

		#endregion Private
		#endregion Methods
	}

	/// <summary>
	/// Represents the event arguments used by the <see cref="DateTimeAxis"/> for notifications.
	/// </summary>
	public class DateTimeChangedEventArgs : EventArgs
	{
		private DateTime _newTime;

		/// <summary>
		/// Initializes a new instance of the <see cref="DateTimeChangedEventArgs"/> class.
		/// </summary>
		/// <param name="newTime">The new time.</param>
		public DateTimeChangedEventArgs(DateTime newTime)
		{
			NewTime = newTime;
		}

		/// <summary>
		/// Indicates the new time of the axis.
		/// </summary>
		public DateTime NewTime
		{
			get { return _newTime; }
			set { _newTime = value; }
		}


	}
}
