/*
 * Places a details element next to the timeline axis thumb. Each size change recomputes its canvas
 * position, because the placement depends on its ActualWidth. Vertically it sits above the thumb
 * for top series or below it otherwise, and takes the height of the titles panel on that side.
 * Horizontally it shifts by HorizontalAlignment to stay within the scene width. Its style is
 * picked from the entry, then the series, then the timeline's top or bottom style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Provides element that contains detailed information about an event for a <see cref="XamTimeline"/> control.
	/// </summary>
	public class EventDetails : EventControl
	{
		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="EventDetails"/> class.
		/// </summary>
		public EventDetails()
			: base()
		{
			this.DefaultStyleKey = typeof(EventDetails);
			this.SizeChanged += new SizeChangedEventHandler(EventDetails_SizeChanged);
		}

		#endregion // Ctor

		#region Methods

		#region Private

		private void EventDetails_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			EnsureLocation();
		}

		#endregion // Private

		#region Internal

		internal void EnsureLocation()
		{
			// Only a TimelineAxis has a thumb; with any other axis the element is not moved.
			TimelineAxis axis = this.Axis as TimelineAxis;
			if (axis != null)
			{
				Point thumbPoint = axis.GetThumbLocation();
				Panel panel;
				double y;
				if (this.EventEntry.Series.Position == Position.TopOrLeft)
				{
					panel = this.Axis.Timeline.Scene.TitlesPanelTopOrLeft;
					y = thumbPoint.Y - panel.ActualHeight;
				}
				else
				{
					panel = this.Axis.Timeline.Scene.TitlesPanelBottomOrRight;
					y = thumbPoint.Y + axis.Thumb.Height;
				}

				this.Height = panel.ActualHeight;
				Canvas.SetTop(this, y);

				double maxWidth = this.Axis.Timeline.Scene.ActualWidth;
				double x = Canvas.GetLeft(axis.Thumb);
				double thumbWidth = axis.Thumb.Width;
				switch (HorizontalAlignment)
				{
					case HorizontalAlignment.Left:
						if (x + this.ActualWidth > maxWidth)
						{
							// Pulls the right edge back to the scene edge: x 500, width 200, scene
							// 600 gives x 400.
							x -= x + this.ActualWidth - maxWidth;
						}
						break;
					case HorizontalAlignment.Center:
						// Centres on the thumb: width 100 and thumb 20 move x left by 40.
						x -= (this.ActualWidth - thumbWidth) / 2;
						if (x < 0)
						{
							x = 0;
						}
						if (x + this.ActualWidth - thumbWidth > maxWidth)
						{
							x -= x + this.ActualWidth - thumbWidth - maxWidth;
						}

						break;
					case HorizontalAlignment.Right:
						// The right edge lands one thumb width past the thumb's right edge.
						x -= (this.ActualWidth - thumbWidth * 2);
						if (x < 0)
						{
							x = 0;
						}
						break;
					case HorizontalAlignment.Stretch:
						break;
					default:
						break;
				}

				Canvas.SetLeft(this, x);
			}
		}

		internal override void EnsureContent(EventEntry entry)
		{
			if (entry.DetailsStyle != null)
			{
				this.Style = entry.DetailsStyle;
			}
			else if (entry.Series.EventDetailsStyle != null)
			{
				this.Style = entry.Series.EventDetailsStyle;
			}
			else if (entry.Series.Position ==  Position.TopOrLeft)
			{
				if (entry.Series.Timeline.EventDetailsTopStyle != null)
				{
					this.Style = entry.Series.Timeline.EventDetailsTopStyle;
				}
			}
			else if (entry.Series.Timeline.EventDetailsBottomStyle != null)
			{
				this.Style = entry.Series.Timeline.EventDetailsBottomStyle;
			}
		}
		#endregion // Internal

		#endregion // Methods
	}
}
