/*
 * Shows one title per timeline event, each paired with a connector line. SwitchElements replaces
 * every child, giving each title a Line that is created on first use and then kept on the title.
 * During measure only the titles are measured. During arrange the panel either hands the titles to
 * RowBasedLayoutAlgorithm, when the timeline's layout settings are enabled, or places each title
 * at its event's axis position, at the top or bottom according to Position. Timeline must be set
 * before a non-empty panel is arranged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// A panel that displays the titles associated with a timeline.
	/// </summary>
	[System.ComponentModel.DesignTimeVisible(false)]
	public class EventTitlesPanel : Panel
	{
		private XamTimeline _timeline;

		public static readonly DependencyProperty PositionProperty = DependencyProperty.Register("Position", typeof(Position), typeof(EventTitlesPanel), new PropertyMetadata(Position.TopOrLeft));

		/// <summary>
		/// Initializes a new instance of the <see cref="EventTitlesPanel"/> class.
		/// </summary>
		public EventTitlesPanel()
		{
		}

		internal XamTimeline Timeline
		{
			get { return _timeline; }
			set { _timeline = value; }
		}

		/// <summary>
		/// Gets or sets the position of the event title panel relative to the timeline axis.
		/// </summary>
		public Position Position
		{
			get { return (Position)GetValue(PositionProperty); }
			set { SetValue(PositionProperty, value); }
		}

		internal void SwitchElements(List<EventTitle> newTitles)
		{
			Children.Clear();

			foreach (EventTitle title in newTitles)
			{
				AddEventTitle(title);
			}
		}

		private void AddEventTitle(EventTitle eventTitle)
		{
			eventTitle.SetProperties(eventTitle.EventEntry, Timeline.Axis);

			var line = eventTitle.Line;

			// The line is created once and then reused, so LineStyle is applied only when the line
			// is created; a later LineStyle change does not reach an existing line.
			if (line == null)
			{
				line = new System.Windows.Shapes.Line();

				if (eventTitle.LineStyle != null)
				{
					line.Style = eventTitle.LineStyle;
				}

				eventTitle.Line = line;
				EventTitle.SetEventTitle(line, eventTitle);
			}

			// An element can have only one parent panel, so both elements are detached from any
			// earlier panel before they are added here.
			if (line.Parent != null &&
				line.Parent is Panel)
			{
				((Panel)line.Parent).Children.Remove(line);
			}

			if (eventTitle.Parent != null &&
				eventTitle.Parent is Panel)
			{
				((Panel)eventTitle.Parent).Children.Remove(eventTitle);
			}

			// The line is added before its title, so the title is drawn on top of it.
			Children.Add(line);
			Children.Add(eventTitle);
		}

		/// <summary>
		/// Only titles are measured. The base call gives the panel no desired size of its own, so
		/// it relies on the size its parent assigns.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			var eventTitles = Children.OfType<EventTitle>();

			foreach (var eventTitle in eventTitles)
			{
				eventTitle.Measure(availableSize);
			}

			return base.MeasureOverride(availableSize);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			LayoutElements(finalSize);
			return finalSize;
		}

		private void LayoutElements(Size finalSize)
		{
			if (Children.Count == 0) { return; }

			// With no layout settings, or with them disabled, each title is placed on its own and
			// overlaps are allowed.
			if (Timeline.EventTitleLayoutSettings != null && Timeline.EventTitleLayoutSettings.Enabled)
			{
				PerformLayout(finalSize);
			}
			else
			{
				var eventTitles = Children.OfType<EventTitle>();

				foreach (EventTitle eventTitle in eventTitles)
				{
					//reset this flag. simple layout always shows the title
					eventTitle.LayoutVisible = true;

					double left = Timeline.Axis.GetWindowBasedPosition(eventTitle.EventEntry.TimeValue);

					double top = 0;

					// The Canvas attached values do not drive this Panel's layout; they store the
					// title's position so ArrangeLine can read its top back.
					Canvas.SetLeft(eventTitle, left);

					if (this.Position == Position.BottomOrRight)
					{
						// Example: a panel 100 high and a title 20 high give top = 80, so the
						// title sits on the bottom edge.
						top = finalSize.Height - eventTitle.DesiredSize.Height;
					}

					Canvas.SetTop(eventTitle, top);

					eventTitle.Arrange(new Rect(left, top, eventTitle.DesiredSize.Width, eventTitle.DesiredSize.Height));

					ArrangeLine(eventTitle, finalSize);
				}
			}
		}

		private void PerformLayout(Size finalSize)
		{
			TimelineAxis axis = this.Timeline.Axis;
			// If the axis is missing or invalid, nothing is arranged in this pass.
			if (axis == null || axis.IsValid == false)
			{
				return;
			}

			var finalRect = new Rect(0, 0, finalSize.Width, finalSize.Height);
			var titles = Children.OfType<EventTitle>();

			var algo = new RowBasedLayoutAlgorithm(this);
			algo.Layout(finalRect, titles);

			//arrange the lines of visible titles in case we just turned on layout and made some labels visible which loses their lines
			var visibleTitles = Children.OfType<EventTitle>();

			// Every title is passed in, and ArrangeLine skips the ones that are not Visible.
			foreach (var title in visibleTitles)
			{
				this.ArrangeLine(title, finalSize);
			}
		}

		private void ArrangeLine(EventTitle title, Size size)
		{
			if (title == null || title.Visibility != System.Windows.Visibility.Visible)
				return;

			var line = title.Line;

			if (line == null)
				return;

			if (!title.LayoutVisible)
			{
				// A title hidden by the layout algorithm keeps its line, but the line is arranged
				// into an empty rectangle off screen.
				line.Arrange(new Rect(-1, -1, 0, 0));
				return;
			}

			// Top Left 
			double y1;
			double y2;

			double verticalMargins = line.Margin.Bottom + line.Margin.Top;
			// For Line Position Top 
			if (this.Position == Position.TopOrLeft)
			{
				y1 = size.Height - verticalMargins;
				y2 = Canvas.GetTop(title);
			}
			else
			{
				y1 = 0;
				y2 = Canvas.GetTop(title) + title.ActualHeight - verticalMargins;
			}

			double x = Timeline.Axis.GetWindowBasedPosition(title.EventEntry.TimeValue);
			line.X1 = x;
			line.X2 = x;
			line.Y1 = y1;
			line.Y2 = y2;

			// The line's coordinates are in panel space, so it is arranged over the whole panel.
			line.Arrange(new Rect(new Point(0, 0), size));
		}
	}
}
