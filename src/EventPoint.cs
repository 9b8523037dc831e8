using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents an element on a <see cref="XamTimeline"/> control that indicates a particular event.
	/// </summary>
	public class EventPoint : EventControl, IActualFill
	{
		#region Members
		private Brush _actualFill;
		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="EventPoint"/> class.
		/// </summary>
		public EventPoint()
			: base()
		{
			this.DefaultStyleKey = typeof(EventPoint);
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
			base.OnMouseLeftButtonDown(e);
			// Without a TimelineAxis, the press is neither marked handled nor turned into a
			// selection.
			TimelineAxis axis = this.Axis as TimelineAxis;

			if (axis == null)
			{
				return;
			}

			// end event if thumb is shown
			if (e.Handled == false && axis.ShowThumb == true)
			{
				// Stops parents from also reacting to the press, but only while the axis shows its
				// thumb. The selected time is set either way.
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
		/// The setter only stores the brush and does not redraw the point.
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
		/// The entry's PointStyle wins, then its series' EventPointStyle, then the timeline's. If
		/// all three are null, the current Style is kept.
		/// </summary>
		internal override void EnsureContent(EventEntry entry)
		{
			base.EnsureContent(entry);
			if (entry.PointStyle != null)
			{
				this.Style = entry.PointStyle;
			}
			else if (entry.Series.EventPointStyle != null)
			{
				this.Style = entry.Series.EventPointStyle;
			}
			else if (entry.Series.Timeline.EventPointStyle != null)
			{
				this.Style = entry.Series.Timeline.EventPointStyle;
			}
		}
		#endregion // Internal

		#endregion // Methods

	}
}
