using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// An event entry specifies an individual event in the <see cref="XamTimeline"/>.
	/// </summary>
	[StyleTypedProperty(Property = "DetailsStyle", StyleTargetType = typeof(EventDetails))]
    [StyleTypedProperty(Property = "TitleStyle", StyleTargetType = typeof(EventTitle))]
    [StyleTypedProperty(Property = "SpanStyle", StyleTargetType = typeof(EventSpan))]
    [StyleTypedProperty(Property = "PointStyle", StyleTargetType = typeof(EventPoint))]
    [DesignTimeVisible(false)]
	public abstract class EventEntry : FrameworkElement
	{
        /// <summary>
        /// Start of the entry as a double, the form the axis works with. EventSpan passes this
        /// value to SelectedTimeValue.
        /// </summary>
        internal abstract double TimeValue
        {
            get;
        }
        /// <summary>
        /// End of the entry as a double. For a point entry it equals TimeValue.
        /// </summary>
        internal abstract double EndTimeValue
        {
            get;
        }
        /// <summary>
        /// Decides whether the entry is drawn as an EventSpan (true) or as an EventPoint (false).
        /// </summary>
        internal abstract bool IsSpan
        {
            get;
        }
        /// <summary>
        /// The start value as an object. The numeric implementation returns the boxed Time.
        /// </summary>
        internal abstract object TimeObject
        {
            get;
        }
        /// <summary>
        /// The duration as an object, matching TimeObject.
        /// </summary>
        internal abstract object DurationObject
        {
            get;
        }
        /// <summary>
        /// The end value as an object, matching TimeObject.
        /// </summary>
        internal abstract object EndTimeObject
        {
            get;
        }
        /// <summary>
        /// These names match the Property names given in the StyleTypedProperty attributes on this
        /// class.
        /// </summary>
        private const string TitleStyleName = "TitleStyle";
        private const string DetailsStyleName = "DetailsStyle";
        private const string PointStyleName = "PointStyle";
        private const string SpanStyleName = "SpanStyle";

        #region Properties

        #region Title

        /// <summary>
        /// Identifies the <see cref="Title"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title",
                                                                                              typeof(object),
                                                                                              typeof(EventEntry),
                                                                                              new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the title for the event.
        /// </summary>
        /// <remarks>
        /// <p class="body">The title fills in for the heading above the description.</p>
        /// </remarks>
        [TypeConverter(typeof(ObjectConverter))]
        public object Title
        {
            get
            {
                return GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        #endregion // Title

        #region Details

        /// <summary>
        /// Identifies the <see cref="Details"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DetailsProperty = DependencyProperty.Register("Details",
                                                                                              typeof(object),
                                                                                              typeof(EventEntry),
                                                                                              new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the Details for the event.
        /// </summary>
        /// <remarks>
        /// <p class="body">The details fill in description for the event entry.</p>
        /// </remarks>
        [TypeConverter(typeof(ObjectConverter))]
        public object Details
        {
            get
            {
                return GetValue(DetailsProperty);
            }
            set
            {
                SetValue(DetailsProperty, value);
            }
        }

        #endregion // Details

        #region ToolTip

        /// <summary>
        /// Identifies the <see cref="ToolTip"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register("ToolTip",
                                                                                              typeof(object),
                                                                                              typeof(EventEntry),
                                                                                              new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the ToolTip for the event.
        /// </summary>
        /// <remarks>
        /// <p class="body">This will be the value of the <see cref="ToolTipService.ToolTip"/> attached DependencyProperty.</p>
        /// </remarks>
        [TypeConverter(typeof(ObjectConverter))]
        public object ToolTip
        {
            get
            {
                return GetValue(ToolTipProperty);
            }
            set
            {
                SetValue(ToolTipProperty, value);
            }
        }

        #endregion // ToolTip

        #region TitleStyle

        /// <summary>
        /// Identifies the <see cref="TitleStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleStyleProperty = DependencyProperty.Register("TitleStyle",
                                                                                                    typeof(Style),
                                                                                                    typeof(EventEntry),
                                                                                                    new PropertyMetadata(null, OnTitleStyleChanged));
        /// <summary>
        /// Gets or sets the TitleStyle that overrides any style set on the <see cref="XamTimeline.EventTitle"/> element.
        /// </summary>
        /// <remarks>
        /// <p class="body">The TitleStyle allows for overriding further than just the control level for styles which could be set
        /// in xamTimeline.EventTitle. If you have two event entries within your collection private styling is responsible 
        /// to meet your modifications on every item <see cref="XamTimeline.EventEntries"/> you should utilize the EventEntry
        /// more precise style call in merge of making your modifications separate from the type modification you want available across
        /// all event items in your collection as defined by xamTimeline.EventTitle. 
        /// This also allows for much more direct individual styling then others might be overwriting your xamTimeline.EventTitle 
        /// to iterate through all event item in an ItemsTemplate for example which would incite a much more significant 
        /// and cumbersome operation to do on every event item you loop through versus just directly interfacing at control runtime.</p>
        /// </remarks>
        /// <seealso cref="ToolTip"/>
        /// <seealso cref="Details"/>
        /// <seealso cref="Title"/>
        /// <seealso cref="DetailsStyle"/>
        /// <seealso cref="SpanStyle"/>
        /// <seealso cref="PointStyle"/>
        public Style TitleStyle
        {
            get
            {
                return (Style)GetValue(TitleStyleProperty);
            }
            set
            {
                SetValue(TitleStyleProperty, value);
            }
        }

        private static void OnTitleStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventEntry)d).OnTitleStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        /// <summary>
        /// Every per-entry style change goes through EntryChanged. The timeline can then rerun
        /// EnsureContent, which gives these styles precedence over series and timeline styles.
        /// </summary>
        private void OnTitleStyleChanged(Style oldValue, Style newValue) 
        {
            this.EntryChanged();
        }

        #endregion // TitleStyle

        #region DetailsStyle

        /// <summary>
        /// Identifies the <see cref="DetailsStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DetailsStyleProperty = DependencyProperty.Register("DetailsStyle",
                                                                                                    typeof(Style),
                                                                                                    typeof(EventEntry),
                                                                                                    new PropertyMetadata(null, OnDetailsStyleChanged));
        /// <summary>
        /// Gets or sets the DetailsStyle that overrides any style set on the <see cref="XamTimeline.EventDetails"/> element.
        /// </summary>
        /// <remarks>
        /// <p class="body">The DetailsStyle allows for overriding further than just the control level for styles which could be set
        /// in xamTimeline.EventDetails. If you have two event entries within your collection private styling is responsible 
        /// to meet your modifications on every item <see cref="XamTimeline.EventEntries"/> you should utilize the EventEntry
        /// more precise style call in merge of making your modifications separate from the type modification you want available across
        /// all event items in your collection as defined by xamTimeline.EventDetails. 
        /// This also allows for much more direct individual styling then others might be overwriting your xamTimeline.EventDetails 
        /// to iterate through all event item in an ItemsTemplate for example which would incite a much more significant 
        /// and cumbersome operation to do on every event item you loop through versus just directly interfacing at control runtime.</p>
        /// </remarks>
        /// <seealso cref="ToolTip"/>
        /// <seealso cref="Details"/>
        /// <seealso cref="Title"/>
        /// <seealso cref="TitleStyle"/>
        /// <seealso cref="SpanStyle"/>
        /// <seealso cref="PointStyle"/>
        public Style DetailsStyle
        {
            get
            {
                return (Style)GetValue(DetailsStyleProperty);
            }
            set
            {
                SetValue(DetailsStyleProperty, value);
            }
        }

        private static void OnDetailsStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventEntry)d).OnDetailsStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        /// <summary>
        /// Same as OnTitleStyleChanged. Nothing is reported until the entry has a series whose
        /// timeline is initialized.
        /// </summary>
        private void OnDetailsStyleChanged(Style oldValue, Style newValue)
        {
            this.EntryChanged();
        }

        #endregion // DetailsStyle

        #region PointStyle

        /// <summary>
        /// Identifies the <see cref="PointStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointStyleProperty = DependencyProperty.Register("PointStyle",
                                                                                                    typeof(Style),
                                                                                                    typeof(EventEntry),
                                                                                                    new PropertyMetadata(null, OnPointStyleChanged));
        /// <summary>
        /// Gets or sets the PointStyle that overrides any style set on the <see cref="XamTimeline.EventPoint"/> element.
        /// </summary>
        /// <remarks>
        /// <p class="body">The PointStyle allows for overriding further than just the control level for styles which could be set
        /// in xamTimeline.EventPoint. If you have two event entries within your collection private styling is responsible 
        /// to meet your modifications on every item <see cref="XamTimeline.EventEntries"/> you should utilize the EventEntry
        /// more precise style call in merge of making your modifications separate from the type modification you want available across
        /// all event items in your collection as defined by xamTimeline.EventPoint. 
        /// This also allows for much more direct individual styling then others might be overwriting your xamTimeline.EventPoint 
        /// to iterate through all event item in an ItemsTemplate for example which would incite a much more significant 
        /// and cumbersome operation to do on every event item you loop through versus just directly interfacing at control runtime.</p>
        /// </remarks>
        /// <seealso cref="ToolTip"/>
        /// <seealso cref="Details"/>
        /// <seealso cref="Title"/>
        /// <seealso cref="TitleStyle"/>
        /// <seealso cref="DetailsStyle"/>
        /// <seealso cref="SpanStyle"/>
        public Style PointStyle
        {
            get
            {
                return (Style)GetValue(PointStyleProperty);
            }
            set
            {
                SetValue(PointStyleProperty, value);
            }
        }

        private static void OnPointStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventEntry)d).OnPointStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        /// <summary>
        /// Same as OnTitleStyleChanged. Nothing is reported until the entry has a series whose
        /// timeline is initialized.
        /// </summary>
        private void OnPointStyleChanged(Style oldValue, Style newValue)
        {
            this.EntryChanged();
        }

        #endregion // PointStyle

        #region SpanStyle

        /// <summary>
        /// Identifies the <see cref="SpanStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SpanStyleProperty = DependencyProperty.Register("SpanStyle",
                                                                                                    typeof(Style),
                                                                                                    typeof(EventEntry),
                                                                                                    new PropertyMetadata(null, OnSpanStyleChanged));
        /// <summary>
        /// Gets or sets the SpanStyle that overrides any style set on the <see cref="XamTimeline.EventSpan"/> element.
        /// </summary>
        /// <remarks>
        /// <p class="body">The SpanStyle allows for overriding further than just the control level for styles which could be set
        /// in xamTimeline.EventSpan. If you have two event entries within your collection private styling is responsible 
        /// to meet your modifications on every item <see cref="XamTimeline.EventEntries"/> you should utilize the EventEntry
        /// more precise style call in merge of making your modifications separate from the type modification you want available across
        /// all event items in your collection as defined by xamTimeline.EventSpan. 
        /// This also allows for much more direct individual styling then others might be overwriting your xamTimeline.EventSpan 
        /// to iterate through all event item in an ItemsTemplate for example which would incite a much more significant 
        /// and cumbersome operation to do on every event item you loop through versus just directly interfacing at control runtime.</p>
        /// </remarks>
        /// <seealso cref="ToolTip"/>
        /// <seealso cref="Details"/>
        /// <seealso cref="Title"/>
        /// <seealso cref="TitleStyle"/>
        /// <seealso cref="DetailsStyle"/>
        /// <seealso cref="PointStyle"/>
        public Style SpanStyle
        {
            get
            {
                return (Style)GetValue(SpanStyleProperty);
            }
            set
            {
                SetValue(SpanStyleProperty, value);
            }
        }

        private static void OnSpanStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventEntry)d).OnSpanStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        /// <summary>
        /// Same as OnTitleStyleChanged. Nothing is reported until the entry has a series whose
        /// timeline is initialized.
        /// </summary>
        private void OnSpanStyleChanged(Style oldValue, Style newValue)
        {
            this.EntryChanged();
        }

        #endregion // SpanStyle

        #region Series

        /// <summary>
        /// Stays null until the owning series assigns it. EntryChanged treats null as "not attached
        /// yet". The EnsureContent methods dereference it, so they require it to be set.
        /// </summary>
        private TimelineSeries _series = null;

        /// <summary>
        /// Gets the series that owns this event entry.
        /// </summary>
        public TimelineSeries Series
        {
            get
            {
                return _series;
            }
            internal set
            {
                _series = value;
            }
        }

        #endregion // Series

        #region EventTitle

        /// <summary>
        /// The title element created for this entry. It stays null until assigned.
        /// </summary>
        private EventTitle _eventTitle = null;

        internal EventTitle EventTitle
        {
            get
            {
                return this._eventTitle;
            }
            set
            {
                this._eventTitle = value;
            }
        }

        #endregion // EventTitle

        #region EventDetails

        /// <summary>
        /// The details element created for this entry. It stays null until assigned.
        /// </summary>
        private EventDetails _eventDetails = null;

        internal EventDetails EventDetails
        {
            get
            {
                return this._eventDetails;
            }
            set
            {
                this._eventDetails = value;
            }
        }

        #endregion // EventDetails

        #region Control

        /// <summary>
        /// The axis element for this entry, an EventPoint or EventSpan depending on IsSpan.
        /// NumericTimeEntry sets it to null when Duration changes, so its kind always matches the
        /// current duration.
        /// </summary>
        private EventControl _axisEvent;

        public EventControl Control
        {
            get 
            {
                return this._axisEvent;
            }
            internal set 
            {
                this._axisEvent = value;
            }
        }
        #endregion // Control

        #region PreviewAxisEvent

        /// <summary>
        /// Cleared together with Control whenever Duration changes.
        /// </summary>
        private EventControl _previewAxisEvent;

        internal EventControl PreviewAxisEvent
        {
            get
            {
                return this._previewAxisEvent;
            }
            set
            {
                _previewAxisEvent = value;
            }
        }
        #endregion // PreviewAxisEvent

        #endregion // Properties

        #region HasTitle

        /// <summary>
        /// An entry only shows a title when the Title is set, the entry is Visible, and the Title
        /// is not an empty string.
        /// </summary>
        internal bool HasTitle()
        {
            if (Title == null || Visibility != Visibility.Visible)
                return false;

            // Only the exact empty string is rejected. A whitespace-only string counts as a title,
            // and so does any non-string object, whatever it renders as.
            if (Title is string && Title as string == string.Empty)
                return false;

            return true;
        }

        #endregion // HasTitle

        #region EntryChanged
        
        /// <summary>
        /// This method is called by all the dependency properties for this class
        /// to notify the owner the series that the chart is dirty.
        /// </summary>
        protected internal void EntryChanged()
        {
            // Changes made before the entry belongs to a series, or before the timeline is
            // initialized, are not reported from here. Setting values during construction
            // therefore does not call into the timeline.
            if (Series != null)
            {
                XamTimeline timeline = Series.Timeline;
                if (timeline != null && timeline.Initialized)
                    timeline.EntryChanged(this);
            }
        }
        #endregion // EntryChanged
    }

	/// <summary>
	/// Represents an <see cref="EventEntry"/> where time is represented by a simple Time and Duration (optional).
	/// </summary>
    public class NumericTimeEntry : EventEntry
    {
        #region Properties

        #region Time

        /// <summary>
        /// Gets or sets the time for the event entry.
        /// </summary>
        public double Time
        {
            get { return (double)GetValue(TimeProperty); }
            // The default is 0, so an entry with no Time set sits at 0 on the axis.
            set { SetValue(TimeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Time"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TimeProperty =
            DependencyProperty.Register("Time", typeof(double), typeof(NumericTimeEntry), new PropertyMetadata(0d, OnTimeChanged));

        private static void OnTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NumericTimeEntry)d).OnTimeChanged((double)e.OldValue, (double)e.NewValue);
        }

        private void OnTimeChanged(double oldValue, double newValue)
        {
            // Time only moves the entry and does not change its kind, so the cached Control is
            // kept.
            this.EntryChanged();
        }

        #endregion //Time

        #region Duration

        /// <summary>
        /// Gets or sets the duration for the event entry.
        /// </summary>
        /// <remarks>
        /// <p class="note"><b>Note: </b>If duration is set to 0 the event entry will be <see cref="EventPoint"/>; 
        /// otherwise, it will be a <see cref="EventSpan"/>. If this property is not set the end time for a <see cref="XamTimeline"/> 
        /// will be the minimum time for the series.</p>
        /// </remarks>
        public double Duration
        {
            get { return (double)GetValue(DurationProperty); }
            // The default is 0, so an entry with no Duration set is a point.
            set { SetValue(DurationProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Duration"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration", typeof(double), typeof(NumericTimeEntry), new PropertyMetadata(0d, OnDurationChanged));

        private static void OnDurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NumericTimeEntry)d).OnDurationChanged((double)e.OldValue, (double)e.NewValue);
        }

        private void OnDurationChanged(double oldValue, double newValue)
        {
            // clear the cached event control since it may need to be recreated
            // if the control changed from being an eventpoint to a eventspan or vice-versa
            this.Control = null;
            // The preview element is dropped for the same reason as Control. Both are cleared on
            // every Duration change, even from one nonzero value to another.
            this.PreviewAxisEvent = null;
            this.EntryChanged();
        }

        #endregion //Duration

        #region EndTime

        /// <summary>
        /// Gets the end time for the event entry, which is the determined from the Time plus the Duration.
        /// </summary>
        public double EndTime
        {
            get
            {
                // For example, Time 10 and Duration 5 give 15, and Duration 0 gives Time itself. A
                // negative Duration gives an end before Time.
                return Time + Duration;
            }
        }

        #endregion 
        #endregion //Properties        
  
        #region Base class overrides

        internal override double TimeValue
        {
            get
            {
                return Time;
            }
        }
        
        internal override double EndTimeValue
        {
            get
            {
                return EndTime;
            }
        }

        internal override bool IsSpan
        {
            get
            {
                // This is an exact comparison with zero, so any nonzero Duration, however small,
                // makes a span.
                return Duration != 0d;
            }
        }

        internal override object TimeObject
        {
            get
            {
                // Boxes the double each time it is read.
                return Time;
            }
        }

        internal override object DurationObject
        {
            get
            {
                return Duration;
            }
        }

        internal override object EndTimeObject
        {
            get
            {
                return EndTime;
            }
        }

        #endregion
    }
}
