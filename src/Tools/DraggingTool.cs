using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Controls.Timelines
{
	#region DraggingTool

	/// <summary>
	/// Dragging tool.
	/// </summary>
    public class DraggingTool : Infragistics.Tool
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the DraggingTool for the given timeline.
		/// </summary>
		/// <param name="timeline">The timeline the tool works on.</param>
		public DraggingTool(XamTimeline timeline) : base(timeline)
		{
			this.Timeline = timeline;
		}

		#endregion // Constructor

		#region Overrides

		#region Properties

		#region Timeline

		private XamTimeline _timeline;
		private XamTimeline Timeline
		{
			get
			{
				return _timeline;
			}
			set
			{
				_timeline = value;
			}
		}



		#endregion //Timeline
 


		#endregion //Properties

		#region Methods

		#region CanStart

		/// <summary>
		/// CanStart
		/// </summary>
		/// <param name="e">The mouse button event arguments.</param>
		/// <returns>True if the mouse is over the axis thumb.</returns>
		public override bool CanStart(MouseButtonEventArgs e)
		{
			// The tool starts only when the thumb is shown and the last mouse position lies inside
			// its bounds. The press is then marked as handled.
			if (!this.Timeline.Axis.ShowThumb || this.Timeline.Axis.Thumb == null)
				return false;

			if (this.Timeline.Axis.Thumb.Bounds.Contains(this.LastInput.DocMousePosition))
			{
				if (!e.Handled)
					e.Handled = true;

				return true;
			}
			return false;
		}

		#endregion CanStart

		#region MouseMove

		/// <summary>
		/// Mouse Move
		/// </summary>
		public override void MouseMove()
		{
			Point mousePoint = this.LastInput.DocMousePosition;

			// Snaps to the closest visible entry time. The value is assigned only when it changes,
			// and is left alone when that time is not visible.
			double position = Timeline.Axis.GetWindowBasedPixelValue(mousePoint.X);
			double closestTime = this.GetClosestEntryTime(position);
			if (Timeline.Axis.IsPointVisible(closestTime))
			{
				// if we have entries set the value to be the closest entry time
				if (Timeline.Axis.SelectedTimeValue != closestTime)
					Timeline.Axis.SelectedTimeValue = closestTime;

				return;
			}
		}
		#endregion MouseMove

		#region MouseLeftButtonUp

		/// <summary>
		/// Stops the tool and marks the event as handled.
		/// </summary>
		/// <param name="e">The mouse button event arguments.</param>
		public override void MouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.StopTool();

			if (!e.Handled)
				e.Handled = true;
		}

		#endregion MouseLeftButtonUp

        #region GetClosestEntryTime

        /// <summary>
        /// InternalMinimum is the first candidate, so it is returned when no visible entry is
        /// strictly closer, and ties keep the earlier candidate. With time 50, minimum 0 and
        /// entries at 40 and 70, the result is 40. A null entry list returns the time without
        /// snapping.
        /// </summary>
        private double GetClosestEntryTime(double time)
        {
			double value = Timeline.Axis.InternalMinimum;
            double delta = Math.Abs(time - value);

            if (Timeline.Axis.VisibleEntries == null)
            {
                return time;
            }

            foreach (EventEntry entry in Timeline.Axis.VisibleEntries)
            {
				double distance = Math.Abs(time - entry.TimeValue);

                if (delta > distance)
                {
                    delta = distance;
					value = entry.TimeValue;
                }
            }

            return value;
        }

        #endregion // GetClosestEntryTime
 

		#endregion Methods

		#endregion Overrides

	}

	#endregion DraggingTool
}
