using System;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Represents an object that has a time property.
    /// </summary>
    public class DateTimeEntry : EventEntry
    {
        #region Construction
        /// <summary>
        /// Constructs the entry.
        /// </summary>
        public DateTimeEntry()
        {
        }
        #endregion //Construction

        #region Properties

        #region Time

        /// <summary>
        /// Identifies the Time dependency property
        /// </summary>
        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register("Time", typeof(DateTime), typeof(DateTimeEntry), new PropertyMetadata(DateTime.MinValue, OnTimeChanged));

        /// <summary>
        /// Gets or sets the value dont he time object.
        /// </summary>
        [TypeConverter(typeof(Infragistics.DateTimeConverter))]
        public DateTime Time
        {
            get
            {
                return (DateTime)GetValue(TimeProperty);
            }
            set
            {
                SetValue(TimeProperty, value);
            }
        }

        /// <summary>
        /// The cast holds because the property is registered with DateTimeEntry as its owner.
        /// </summary>
        private static void OnTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DateTimeEntry)d).OnTimeChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
        }

        private void OnTimeChanged(DateTime oldValue, DateTime newValue)
        {
            // Only EntryChanged is raised here, because Time does not affect IsSpan and the cached
            // Control and PreviewAxisEvent are kept.
            EntryChanged();
        }

        #endregion Time

        #region Duration

        /// <summary>
        /// Identifies the Duration dependency property
        /// </summary>
        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register("Duration", typeof(TimeSpan), typeof(DateTimeEntry), new PropertyMetadata(TimeSpan.Zero, OnDurationChanged));

        /// <summary>
        /// Gets or sets the duration for event entries that represent an event on the time axis
        /// </summary>
        [TypeConverter(typeof(Infragistics.TimeSpanConverter))]
        public TimeSpan Duration
        {
            get
            {
                return (TimeSpan)GetValue(DurationProperty);
            }
            set
            {
                SetValue(DurationProperty, value);
            }
        }

        private static void OnDurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DateTimeEntry)d).OnDurationChanged((TimeSpan)e.OldValue, (TimeSpan)e.NewValue);
        }

        private void OnDurationChanged(TimeSpan oldValue, TimeSpan newValue)
        {
            // Duration decides IsSpan, so the cached Control and PreviewAxisEvent are dropped
            // before EntryChanged is raised, and nothing reacting to it sees objects built for the
            // old duration.
            Control = null;
            PreviewAxisEvent = null;
            EntryChanged();
        }

        #endregion Duration

        /// <summary>
        /// Gets the end time.
        /// </summary>
        public DateTime EndTime
        {
            // For example, Time 10:00 with Duration 1:30 gives 11:30. A negative Duration puts
            // EndTime before Time, and a sum beyond the DateTime range throws
            // ArgumentOutOfRangeException.
            get { return Time + Duration; }
        }

        /// <summary>
        /// Gets the value values of this object as a double
        /// </summary>
        internal override double TimeValue
        {
            get { return DateTimeHelper.ToDouble(Time); }
        }

        /// <summary>
        /// Gets the value of the end time as a double.
        /// </summary>
        internal override double EndTimeValue
        {
            get 
            {
                // This can throw when EndTime overflows the DateTime range.
                return DateTimeHelper.ToDouble(EndTime);
            }
        }

        /// <summary>
        /// Gets if this entry is a span
        /// </summary>
        internal override bool IsSpan
        {
            get 
            {
                // Any nonzero Duration, including a negative one, makes this a span. Only exactly
                // zero is a point entry.
                return Duration != TimeSpan.Zero;
            }
        }

        internal override object TimeObject
        {
            get { return Time; }
        }

        internal override object DurationObject
        {
            get { return Duration; }
        }

        internal override object EndTimeObject
        {
            get { return EndTime; }
        }
        #endregion //Properties
    }
}
