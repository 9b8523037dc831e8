using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents a visual element that is displayed on a <see cref="TimelineAxis"/> by a <see cref="XamTimeline"/> control.
	/// </summary>
    [DesignTimeVisible(false)]
	public class EventControl : Control
	{
		#region Members

		private EventEntry _eventEntry;
        private RangeAxis _axis;
		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="EventControl"/> class.
		/// </summary>
		public EventControl() : base()
		{
            this.DefaultStyleKey = typeof(EventControl);
		}

		#endregion

		#region Public Properties

		#region Time dependency property

		/// <summary>
		/// Gets or sets the point in time that the <see cref="EventControl"/> represents.
		/// </summary>
		/// <value>Determines time of the <see cref="EventControl"/>.</value>
		public object Time
		{
			get
			{
				return GetValue(TimeProperty);
			}
			set
			{
				SetValue(TimeProperty, value);
			}
		}

        /// <summary>
        /// Time and Duration are bound to the entry, so a change on the entry reaches this callback
        /// and reformats the text.
        /// </summary>
        private static void OnTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventControl)d).OnTimeChanged(e.OldValue, e.NewValue);
        }
        private void OnTimeChanged(object oldValue, object newValue)
        {
            UpdateFormattedText();
        }

        /// <summary>
		/// Identifies the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.Time"/> dependency property.
		/// </summary>
		/// <value></value>
		/// <returns>The identifier for the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.Time"/> dependency property.</returns>
		public static readonly DependencyProperty TimeProperty =

			DependencyProperty.Register(

				"Time",

				typeof(object),

				typeof(EventControl),

				new PropertyMetadata(null, new PropertyChangedCallback(OnTimeChanged)));

		#endregion

		#region Duration

		/// <summary>
		/// Gets or sets the duration that the <see cref="EventControl"/> will be visible.
		/// </summary>
		/// <value>Determines duration time of the <see cref="EventControl"/>.</value>
		public object Duration
		{
			get
			{
				return GetValue(DurationProperty);
			}
			set
			{
				SetValue(DurationProperty, value);
			}
		}

		private static void OnDurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((EventControl)d).OnDurationChanged(e.OldValue, e.NewValue);
		}
		private void OnDurationChanged(object oldValue, object newValue)
		{
			UpdateFormattedText();
		}

		/// <summary>
		/// Identifies the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.Duration"/> dependency property.
		/// </summary>
		/// <value></value>
		/// <returns>The identifier for the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.Duration"/> dependency property.</returns>
		public static readonly DependencyProperty DurationProperty =

			DependencyProperty.Register(

				"Duration",

				typeof(object),

				typeof(EventControl),

				new PropertyMetadata(null, new PropertyChangedCallback(OnDurationChanged)));

		#endregion // duration

		#region Title

		/// <summary>
		/// Gets or sets the Title that the <see cref="EventControl"/> represents.
		/// </summary>
		/// <value></value>
		/// <returns>The value of the title.</returns>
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

		/// <summary>
		/// Identifies the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.Title"/> dependency property.
		/// </summary>
		/// <value></value>
		/// <returns>The identifier for the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.Title"/> dependency property.</returns>
		public static readonly DependencyProperty TitleProperty =

			DependencyProperty.Register(

				"Title",

				typeof(object),

				typeof(EventControl),

				null);

		#endregion

		#region Details

		/// <summary>
		/// Gets or sets the description of the <see cref="EventControl"/>.
		/// </summary>
		/// <value>Determines the description of <see cref="EventControl"/>.</value>
		public object Details
		{
			get
			{
				return GetValue(DetailsProperty);
			}
			set
			{
				this.SetValue(DetailsProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.Details"/> dependency property.
		/// </summary>
		/// <value></value>
		/// <returns>The identifier for the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.Details"/> dependency property.</returns>
		public static readonly DependencyProperty DetailsProperty =

			DependencyProperty.Register(

				"Details",

				typeof(object),

				typeof(EventControl),

				null);

		#endregion

		#region Fill

		/// <summary>
		/// Gets or sets the Brush that is used to paint the interior area of the <see cref="EventControl"/>.
		/// </summary>
		/// <value></value>
		/// <returns>The value of the Brush used to paint the interior area of the <see cref="EventControl"/>.</returns>
		public Brush Fill
		{
			get
			{
				return (Brush)GetValue(FillProperty);
			}
			set
			{
				SetValue(FillProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.Fill"/> dependency property.
		/// </summary>
		/// <value></value>
		/// <returns>The identifier for the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.Fill"/> dependency property.</returns>
		public static readonly DependencyProperty FillProperty =

			DependencyProperty.Register(

				"Fill",

				typeof(Brush),

				typeof(EventControl),

				null);

		#endregion

		#region Stroke

		/// <summary>
		/// Gets or sets the brush that is used to paint the boundary of the <see cref="EventControl"/>.
		/// </summary>
		/// <value></value>
		/// <returns>The value of the brush used to trace the boundary of the <see cref="EventControl"/>.</returns>
		public Brush Stroke
		{
			get
			{
				return (Brush)GetValue(StrokeProperty);
			}
			set
			{
				SetValue(StrokeProperty, value);
            }
		}

		/// <summary>
		/// Identifies the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.Stroke"/> dependency property.
		/// </summary>
		/// <value></value>
		/// <returns>The identifier for the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.Stroke"/> dependency property.</returns>
		public static readonly DependencyProperty StrokeProperty =

			DependencyProperty.Register(

				"Stroke",

				typeof(Brush),

				typeof(EventControl),

				null);

		#endregion

		#region HollowFill

		/// <summary>
		/// Gets or sets the color filled in at the center of the <see cref="EventControl"/>.
		/// </summary>
		/// <value>Determines the color of the center point of the <see cref="EventControl"/>.</value>
		public Brush HollowFill
		{
			get
			{
				return (Brush)GetValue(HollowFillProperty);
			}
			set
			{
				this.SetValue(HollowFillProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.HollowFill"/> dependency property.
		/// </summary>
		/// <value></value>
		/// <returns>The identifier for the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.HollowFill"/> dependency property.</returns>
		public static readonly DependencyProperty HollowFillProperty =

			DependencyProperty.Register(

				"HollowFill",

				typeof(Brush),

				typeof(EventControl),

				new PropertyMetadata(new SolidColorBrush(Colors.White)));

		#endregion

		#region FormattedText
		/// <summary>
		/// Gets or sets the formatted text that the <see cref="EventControl"/> represents.
		/// </summary>
		/// <value>The value of the formatted text.</value>
		public string FormattedText
		{
			get
			{
				return (string)GetValue(FormattedTextProperty);
			}
			set
			{
				SetValue(FormattedTextProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.FormattedText"/> dependency property.
		/// </summary>
		/// <value></value>
		/// <returns>The identifier for the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.FormattedText"/> dependency property.</returns>
		public static readonly DependencyProperty FormattedTextProperty =

			DependencyProperty.Register(

				"FormattedText",

				typeof(string),

				typeof(EventControl),
				new PropertyMetadata(null)

				);

		#endregion // FormattedText
		#region PointStringFormat
		/// <summary>
		/// Gets or sets a value indicating how to format the data properties of a <see cref="EventControl"/> for a point.
		/// </summary>
		/// <value></value>
		/// <returns>The value of the string format.</returns>
		public string PointStringFormat
		{
			get
			{
				return (string)GetValue(PointStringFormatProperty);
			}
			set
			{
				SetValue(PointStringFormatProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.PointStringFormat"/> dependency property.
		/// </summary>
		/// <value></value>
		/// <returns>The identifier for the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.PointStringFormat"/> dependency property.</returns>
		public static readonly DependencyProperty PointStringFormatProperty =

			DependencyProperty.Register(

				"PointStringFormat",

				typeof(string),

				typeof(EventControl),
				new PropertyMetadata(null, new PropertyChangedCallback(OnPointStringFormatPropertyChanged))

				);

		private static void OnPointStringFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((EventControl)d).OnPointStringFormatPropertyChanged();
		}

		/// <summary>
		/// Called when [point string format property changed].
		/// </summary>
		protected virtual void OnPointStringFormatPropertyChanged()
		{
			UpdateFormattedText();
		}

		#endregion // PointStringFormat

		#region SpanStringFormat
		/// <summary>
		/// Gets or sets a value indicating how to format the data properties for a <see cref="EventControl"/> for a span.
		/// </summary>
		/// <value></value>
		/// <returns>The value of the string format.</returns>
		public string SpanStringFormat
		{
			get
			{
				return (string)GetValue(SpanStringFormatProperty);
			}
			set
			{
				SetValue(SpanStringFormatProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.SpanStringFormat"/> dependency property.
		/// </summary>
		/// <value></value>
		/// <returns>The identifier for the <seealso cref="P:Infragistics.Controls.Timelines.EventControl.SpanStringFormat"/> dependency property.</returns>
		public static readonly DependencyProperty SpanStringFormatProperty =

			DependencyProperty.Register(

				"SpanStringFormat",

				typeof(string),

				typeof(EventControl),
				new PropertyMetadata(null, new PropertyChangedCallback(OnSpanStringFormatPropertyChanged))
				);

		private static void OnSpanStringFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((EventControl)d).OnSpanStringFormatPropertyChanged();
		}

		/// <summary>
		/// Called when [span string format property changed].
		/// </summary>
		protected virtual void OnSpanStringFormatPropertyChanged()
		{
			UpdateFormattedText();
		}

		#endregion // SpanStringFormat

		/// <summary>
		/// Gets or sets the <see cref="EventEntry"/> that the <see cref="EventControl"/> represents.
		/// </summary>
		public EventEntry EventEntry
		{
			get
			{
				return _eventEntry;
			}
			set
			{
				_eventEntry = value;
			}
		}
		#endregion // Public Properties

		#region Internal Properties

		internal RangeAxis Axis
		{
			get
			{
				return _axis;
			}
			set
			{
				_axis = value;
			}
		}
		#endregion // Internal Properties

		#region Internal Methods
		/// <summary>
		/// Unlike Init, this also runs the projection, series brush and content steps. For controls
		/// made through Init, AxisPane runs those steps itself on every redraw.
		/// </summary>
		internal virtual void SetProperties(EventEntry entry, RangeAxis axis)
		{
			// Axis and EventEntry must be set before the bindings below. A binding that changes
			// Time or Duration fires UpdateFormattedText, which returns early without an entry and
			// dereferences Axis once it has one.
			this.Axis = axis;
			this.EventEntry = entry;
			this.DataContext = entry.DataContext;

            this.SetBinding(EventControl.TimeProperty, new Binding("Time") { Source = entry });
			this.SetBinding(EventControl.DurationProperty, new Binding("Duration") { Source = entry });
			this.SetBinding(EventControl.DetailsProperty, new Binding("Details") { Source = entry });
			this.SetBinding(EventControl.TitleProperty, new Binding("Title") { Source = entry });

			
			this.EnsureProjection(entry);

			// Called explicitly because the change callbacks fire only when a value actually
			// changes; a Time that stays null, for instance, never triggers them.
			UpdateFormattedText();

			this.EnsureSeriesUpdate(entry);
			this.EnsureContent(entry);
		}

		internal void Init(EventEntry entry, RangeAxis axis)
		{
			// Same ordering rule as SetProperties: the axis and entry must be in place before the
			// bindings can fire UpdateFormattedText.
			this.Axis = axis;
			this.EventEntry = entry;
			this.DataContext = entry.DataContext;

            this.SetBinding(EventControl.TimeProperty, new Binding("Time") { Source = entry });
			this.SetBinding(EventControl.DurationProperty, new Binding("Duration") { Source = entry });
			this.SetBinding(EventControl.DetailsProperty, new Binding("Details") { Source = entry });
			this.SetBinding(EventControl.TitleProperty, new Binding("Title") { Source = entry });

			UpdateFormattedText();
		}

		/// <summary>
		/// Ensure projection 
		/// </summary>
		/// <param name="entry"></param>
		internal void EnsureProjection(EventEntry entry)
		{
		}

		/// <summary>
		/// Only non-null series brushes overwrite the control's brushes. Null ones, or a missing
		/// series, leave the current values in place.
		/// </summary>
		internal void EnsureSeriesUpdate(EventEntry entry)
		{

			// set the series brushes
			if (entry.Series != null)
			{
				if (entry.Series.Fill != null)
				{
					this.Fill = entry.Series.Fill;
				}

				if (entry.Series.HollowFill != null)
				{
					this.HollowFill = entry.Series.HollowFill;
				}

				if (entry.Series.Stroke != null)
				{
					this.Stroke = entry.Series.Stroke;
				}
			}
		}

		internal virtual void EnsureContent(EventEntry entry)
		{
			
		}

		/// <summary>
		/// Builds throwaway AxisLabel instances that never enter the visual tree, just to reuse the
		/// axis label formatting and LabelStyle. Axis must be non-null whenever EventEntry is set.
		/// The binding is replaced on each call, and its Source is the text as formatted at that
		/// moment.
		/// </summary>
		private void UpdateFormattedText()
		{
			if (this.EventEntry == null)
			{
				return;
			}

			AxisLabel start = new AxisLabel();
			if (this.Axis.LabelStyle != null)
			{
				start.Style = this.Axis.LabelStyle;
			}

			start.DataContext = this.EventEntry.TimeObject;
			start.SetFormatting(this.Axis);
			// A point formats only its start time. A span formats start and end, and both strings
			// go to SpanStringFormatConverter as an array.
			if (this.EventEntry.IsSpan == false)
			{
				// With no path, the binding uses Source itself as the value. The format string
				// travels as the converter parameter.
				this.SetBinding(EventControl.FormattedTextProperty, new Binding()
				{
					Converter = new Infragistics.StringFormatConverter(),
					Source = start.FormattedText,
					ConverterParameter = this.PointStringFormat

				}
				);
			}
			else
			{
				AxisLabel end = new AxisLabel();
				if (this.Axis.LabelStyle != null)
				{
					end.Style = this.Axis.LabelStyle;
				}

				end.DataContext = this.EventEntry.EndTimeObject;
				end.SetFormatting(this.Axis);

				this.SetBinding(EventControl.FormattedTextProperty, new Binding()
				{
					Converter = new SpanStringFormatConverter(),
					Source = new string[] { start.FormattedText, end.FormattedText },
					ConverterParameter = this.SpanStringFormat

				}
				);
			}
		}
		#endregion
	}
}
