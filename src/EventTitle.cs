using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents a fixed visual element displayed by a <see cref="XamTimeline"/> that can include an associated <see cref="EventFlyout"/> element.
	/// </summary>
	public class EventTitle : EventControl
	{
		#region Members
		private Line _line;
		/// <summary>
		/// Starts true. This class only stores the flag and never reads it.
		/// </summary>
		private bool _layoutVisible = true;
		#endregion // Members

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="EventTitle"/> class.
		/// </summary>
		public EventTitle()
			: base()
		{
            // DefaultStyleKey makes the control pick up the theme style keyed on EventTitle.
            this.DefaultStyleKey = typeof(EventTitle);
		}
		#endregion // Ctor

		#region Properties

		#region LineStyle

		/// <summary>
		/// Gets or sets the Style for the line to the point that the <see cref="EventTitle"/> represents.
		/// </summary>
		/// <value>The value of the Style for the line to the point.</value>
		public Style LineStyle
		{
			get
			{
				return (Style)GetValue(LineStyleProperty);
			}
			set
			{
				SetValue(LineStyleProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <seealso cref="P:Infragistics.Controls.Timelines.EventTitle.LineStyle"/> dependency property.
		/// </summary>
		/// <value></value>
		/// <returns>The identifier for the <seealso cref="P:Infragistics.Controls.Timelines.EventTitle.LineStyle"/> dependency property.</returns>
		public static readonly DependencyProperty LineStyleProperty =

			DependencyProperty.Register(

				"LineStyle",

				typeof(Style),

				typeof(EventTitle),
				new PropertyMetadata(null, new PropertyChangedCallback(OnLineStyleChanged)));

		private static void OnLineStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((EventTitle)d).OnLineStyleChanged((Style)(e.OldValue), (Style)e.NewValue);
		}

		/// <summary>
		/// Only a Line that already exists is updated here. The Line setter copies DataContext but
		/// does not apply LineStyle.
		/// </summary>
		private void OnLineStyleChanged(Style oldValue, Style newValue)
		{
			if (this.Line != null)
			{
				if (newValue != null)
				{
					this.Line.Style = newValue;
				}
				else
				{
					// ClearValue removes the local style, so the line falls back to its implicit
					// or default style.
					this.Line.ClearValue(Line.StyleProperty);
				}
			}
		}
		#endregion // LineStyle

		internal Line Line
		{
			get
			{
				return _line;
			}
			set
			{
				_line = value;

				if (_line != null)
				{
					// DataContext is copied once, when the line is assigned. Later changes to this
					// title's DataContext are not passed to the line by this code.
					_line.DataContext = this.DataContext;
				}
			}
		}

		internal bool LayoutVisible
		{
			get
			{
				return _layoutVisible;
			}
			set
			{
				_layoutVisible = value;
			}
		}

		#endregion // Properties

		#region Methods

		#region Internal

		/// <summary>
		/// Style precedence runs from the entry's TitleStyle, to the series EventTitleStyle, to the
		/// timeline style for the series' side. A TopOrLeft series never falls back to the bottom
		/// style.
		/// </summary>
		internal override void EnsureContent(EventEntry entry)
		{
			if (entry.TitleStyle != null)
			{
				this.Style = entry.TitleStyle;
			}
			else if (entry.Series.EventTitleStyle != null)
			{
				this.Style = entry.Series.EventTitleStyle;
			}
			else if (entry.Series.Position == Position.TopOrLeft)
			{
				if (entry.Series.Timeline.EventTitleTopStyle != null)
				{
					this.Style = entry.Series.Timeline.EventTitleTopStyle;
				}
			}
			else if (entry.Series.Timeline.EventTitleBottomStyle != null)
			{
				this.Style = entry.Series.Timeline.EventTitleBottomStyle;
			}
		}
		#endregion // Internal

		#region Public

		#region EventTitle

		/// <summary>
		/// Allows you to assign the value of EventTitle to a DependencyObject.
		/// </summary>
		/// <param name="target"></param>
		/// <param name="value"></param>
		public static void SetEventTitle(DependencyObject target, EventTitle value)
		{
			// Attaches an EventTitle to any DependencyObject. The target must not be null.
			target.SetValue(EventTitleProperty, value);
		}

		/// <summary>
		/// Returns the EventTitle.
		/// </summary>
		/// <param name="target"></param>
		/// <returns></returns>
		public static EventTitle GetEventTitle(DependencyObject target)
		{
			// Returns null when the property was never set, because the property is registered
			// with no metadata and its type is a reference type.
			return (EventTitle)target.GetValue(EventTitleProperty);
		}
		/// <summary>
		/// Identifies the attached EventTitle property.
		/// </summary>
		/// <value></value>
		/// <returns>The identifier for the EventTitle dependency property.</returns>
		public static readonly DependencyProperty EventTitleProperty =
		   DependencyProperty.RegisterAttached("EventTitle",
			   typeof(EventTitle),
			   typeof(EventTitle),
			   null);
		#endregion // EventTitle

		#endregion // Public

		#endregion // Methods
	}
}
