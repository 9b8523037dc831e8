using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents an element on a <see cref="XamTimeline"/> control that indicates a time range in which a particular event occurs.
	/// </summary>
	public class EventSpan : EventControl, IActualFill
	{
		#region Members
		private Brush _actualFill;
		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="EventSpan"/> class.
		/// </summary>
		public EventSpan() : base()
		{
            // DefaultStyleKey makes the control pick up the theme style keyed on EventSpan.
            this.DefaultStyleKey = typeof(EventSpan);
        }
		#endregion // Ctor

		#region Properties

		#endregion // Properties

		#region Methods

		#region Protected

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Controls.Control.MouseLeftButtonDown"/> event.
		/// </summary>
		/// <param name="e"><see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// The base handler runs first, so handlers it reaches see the event before this span
			// marks it as handled.
			base.OnMouseLeftButtonDown(e);
			TimelineAxis axis = this.Axis as TimelineAxis;

			if (axis == null)
			{
				return;
			}

			// end event if thumb is shown
			if (e.Handled == false && axis.ShowThumb == true)
			{
				// The event is only marked handled when the thumb is shown. Otherwise the click
				// continues to propagate.
				e.Handled = true;
			}

			// jump to this time
			axis.SelectedTimeValue = this.EventEntry.TimeValue;
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Controls.Control.MouseLeftButtonUp"/> event.
		/// </summary>
		/// <param name="e"><see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
		}
		#endregion // Protected

		#region Internal

		/// <summary>
		/// Only stores the brush. Nothing here computes it.
		/// </summary>
		Brush IActualFill.ActualFill
		{
			get
			{
				return _actualFill;
			}
			set
			{
				_actualFill = value;
			}
		}

		/// <summary>
		/// Style precedence runs from the entry's SpanStyle, to the series EventSpanStyle, to the
		/// timeline style for the series' side. When none is set, Style is left unchanged.
		/// </summary>
		internal override void EnsureContent(EventEntry entry)
		{
			if (entry.SpanStyle != null)
			{
				this.Style = entry.SpanStyle;
			}
			else if (entry.Series.EventSpanStyle != null)
			{
				this.Style = entry.Series.EventSpanStyle;
			}
			else if (entry.Series.Position == Position.TopOrLeft)
			{
				if (entry.Series.Timeline.EventSpanTopStyle != null)
				{
					this.Style = entry.Series.Timeline.EventSpanTopStyle;
				}
			}
			else if (entry.Series.Timeline.EventSpanBottomStyle != null)
			{
				this.Style = entry.Series.Timeline.EventSpanBottomStyle;
			}
		}

		#endregion // Internal

		#endregion // Methods


	}
}
