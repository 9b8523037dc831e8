using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents the content section of a XamTimeline.
	/// </summary>
	[TemplatePart(Name = AxisPaneElementName, Type = typeof(Panel))]
	[TemplatePart(Name = TitlesPanelTopOrLeftElementName, Type = typeof(EventTitlesPanel))]
	[TemplatePart(Name = TitlesPanelBottomOrRightElementName, Type = typeof(EventTitlesPanel))]
	[TemplatePart(Name = GridLinesPanelElementName, Type = typeof(GridLinesPanel))]
	[TemplatePart(Name = StripesPanelElementName, Type = typeof(StripesPanel))]
	[StyleTypedPropertyAttribute(Property = "SceneGridStyle", StyleTargetType = typeof(Grid))]
	public class Scene : Control
	{
		private const string AxisPaneElementName = "AxisPaneElement";
		private const string TitlesPanelTopOrLeftElementName = "TitlesPanelTopOrLeftElement";
		private const string TitlesPanelBottomOrRightElementName = "TitlesPanelBottomOrRightElement";
		private const string GridLinesPanelElementName = "GridLinesPanelElement";
		private const string StripesPanelElementName = "StripesPanelElement";

		public static readonly DependencyProperty SceneGridStyleProperty = DependencyProperty.Register("SceneGridStyle", typeof(Style), typeof(Scene), null);

		private TimelineAxis _axis;
		private Panel _axisPane;
		private EventTitlesPanel _titlesPanelTopOrLeft;
		private EventTitlesPanel _titlesPanelBottomOrRight;
		private GridLinesPanel _gridLinesPanel;
		private StripesPanel _stripesPanel;
		private XamTimeline _timeline;
		private Canvas _detailsCanvas;

		/// <summary>
		/// Initializes a new instance of the <see cref="Scene"/> class.
		/// </summary>
		public Scene()
		{
			this.DefaultStyleKey = typeof(Scene);
			this.SizeChanged += new SizeChangedEventHandler(Scene_SizeChanged);
		}

		public Style SceneGridStyle
		{
			get { return (Style)GetValue(SceneGridStyleProperty); }
			set { SetValue(SceneGridStyleProperty, value); }
		}

		internal TimelineAxis Axis
		{
			get { return _axis; }
			set
			{
				// Event elements of the outgoing axis are cleared so they do not stay in its pane.
				if (_axis != null &&
					_axis.AxisPane != null &&
					_axis.AxisPane.AxisEventsPanel != null)
				{
					_axis.AxisPane.AxisEventsPanel.Children.Clear();
				}

				_axis = value;

				// Before the template is applied only the field is stored; OnApplyTemplate assigns
				// the axis again later.
				if (AxisPane == null) { return; }

				// Titles were positioned against the old axis, so they are dropped together with
				// it.
				if (this.AxisPane.Children.Count > 0)
				{
					this.TitlesPanelBottomOrRight.Children.Clear();
					this.TitlesPanelTopOrLeft.Children.Clear();
					this.AxisPane.Children.Clear();
				}

				// The axis may still be the child of a previous template's pane and must be
				// detached first.
				ClearParent(value);

				if (value != null)
				{
					this.AxisPane.Children.Add(value);
				}

				// Runs layout now so the axis has current sizes before positions are computed from
				// it.
				this.AxisPane.UpdateLayout();
				ArrangeElements();
			}
		}

		private Panel AxisPane
		{
			get { return _axisPane; }
			set { _axisPane = value; }
		}

		internal EventTitlesPanel TitlesPanelTopOrLeft
		{
			get { return _titlesPanelTopOrLeft; }
			set { _titlesPanelTopOrLeft = value; }
		}

		internal EventTitlesPanel TitlesPanelBottomOrRight
		{
			get { return _titlesPanelBottomOrRight; }
			set { _titlesPanelBottomOrRight = value; }
		}

		internal GridLinesPanel GridLinesPanel
		{
			get { return _gridLinesPanel; }
			set { _gridLinesPanel = value; }
		}

		internal StripesPanel StripesPanel
		{
			get { return _stripesPanel; }
			set { _stripesPanel = value; }
		}

		internal XamTimeline Timeline
		{
			get { return _timeline; }
			set { _timeline = value; }
		}

		private Canvas DetailsCanvas
		{
			get { return _detailsCanvas; }
			set { _detailsCanvas = value; }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Old template parts are emptied before being replaced so their children can be added
			// to the new parts.
			if (AxisPane != null)
			{
				this.AxisPane.Children.Clear();
			}

			AxisPane = GetTemplateChild(AxisPaneElementName) as Panel;

			if (this.GridLinesPanel != null)
			{
				GridLinesPanel.Children.Clear();
			}

			GridLinesPanel = GetTemplateChild(GridLinesPanelElementName) as GridLinesPanel;

			if (GridLinesPanel != null)
			{
				GridLinesPanel.Timeline = this.Timeline;
			}

			if (this.StripesPanel != null)
			{
				StripesPanel.Children.Clear();
			}

			StripesPanel = GetTemplateChild(StripesPanelElementName) as StripesPanel;

			if (StripesPanel != null)
			{
				StripesPanel.Timeline = this.Timeline;
			}

			if (TitlesPanelTopOrLeft != null)
			{
				TitlesPanelTopOrLeft.Children.Clear();
			}

			TitlesPanelTopOrLeft = GetTemplateChild(TitlesPanelTopOrLeftElementName) as EventTitlesPanel;

			if (TitlesPanelTopOrLeft != null)
			{
				TitlesPanelTopOrLeft.Timeline = this.Timeline;
			}

			if (TitlesPanelBottomOrRight != null)
			{
				TitlesPanelBottomOrRight.Children.Clear();
			}

			TitlesPanelBottomOrRight = GetTemplateChild(TitlesPanelBottomOrRightElementName) as EventTitlesPanel;

			if (TitlesPanelBottomOrRight != null)
			{
				TitlesPanelBottomOrRight.Timeline = Timeline;
			}

			if (Timeline != null)
			{
				// Deferred through the dispatcher; assigning Axis triggers a full ArrangeElements.
				XamTimeline.BackgroundInvoke(Dispatcher, () =>
				{
					this.Axis = Timeline.Axis;
					this.DetailsCanvas = Timeline.DetailsCanvas;
				});
			}
		}

		private void Scene_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Clips content such as titles and lines to the scene's bounds; rebuilt on every
			// resize.
			this.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, this.ActualWidth, this.ActualHeight) };

			if (this.IsLoaded)
			{
				ArrangeElements();
			}
			else
			{
				// Before the control is loaded, arranging waits until the dispatcher reaches
				// Background priority, after pending layout work.
				Dispatcher.BeginInvoke(new Action(ArrangeElements), System.Windows.Threading.DispatcherPriority.Background, null);
			}
		}

		internal void ArrangeElements()
		{
			if (Timeline == null || Timeline.ExceptionOccurred || Axis == null) { return; }

			//reset active entries in all series since we will recreate all the generated content which
			//supports that active status
			if (this.Timeline.Series != null)
			{
				// Active state lives on generated content, which is about to be rebuilt.
				foreach (TimelineSeries series in this.Timeline.Series)
				{
					Timeline.Series.Pool.ClearActiveEntries(series);
				}
			}

			Axis.ArrangeElements();

			// With an invalid axis, stripes, grid lines, details and titles are left as they were.
			if (Axis.IsValid == false)
			{
				return;
			}

			Axis.DrawStripes();

			// The thumb is placed before details are arranged because detail visibility depends on
			// the thumb's bounds.
			Axis.ArrangeThumb();
			DrawGridLines();
			Timeline.ArrangeDetails();
			AddEventEntries();
		}

		private bool IsThumbVisible()
		{
			if (!Axis.ShowThumb)
			{
				return false;
			}

			AxisThumb thumb = Axis.Thumb;

			if (thumb == null)
			{
				return false;
			}

			var thumbBounds = thumb.Bounds;

			// A thumb counts as visible unless it lies entirely outside the axis width.
			if ((thumbBounds.Right < 0) || (thumbBounds.Left > Axis.ActualWidth))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Only Panel parents are handled; an element under any other parent is left attached.
		/// </summary>
		internal static void ClearParent(FrameworkElement element)
		{
			if (element != null && element.Parent != null)
			{
				Panel panel = element.Parent as Panel;

				if (panel != null &&
					panel.Children.Contains(element))
				{
					panel.Children.Remove(element);
				}
			}
		}

		internal void ArrangeDetails(IList<EventEntry> entries)
		{
			if (ActualWidth == 0 || ActualHeight == 0 ||
				DetailsCanvas == null)
			{
				return;
			}

			bool arrangeDetails = this.IsThumbVisible() && Axis.Visibility == System.Windows.Visibility.Visible;

			// Iterates backwards because ClearParent removes items from this same collection.
			for (int i = DetailsCanvas.Children.Count - 1; i >= 0; i--)
			{
				EventDetails eventDetails = DetailsCanvas.Children[i] as EventDetails;
				if (eventDetails == null) { continue; }

				if (arrangeDetails == false || entries == null || entries.Contains(eventDetails.EventEntry) == false)
				{
					// Unlinking the entry makes ArrangeEntryDetails create a fresh EventDetails
					// for it next time.
					eventDetails.EventEntry.EventDetails = null;
					eventDetails.Title = null;
					eventDetails.Details = null;
					ClearParent(eventDetails);
				}
			}

			if (arrangeDetails == false || entries == null) { return; }

			foreach (EventEntry entry in entries)
			{
				ArrangeEntryDetails(entry);
			}
		}

		private void ArrangeEntryDetails(EventEntry entry)
		{
			if (entry.Details == null) { return; }

			string text = entry.Details as string;
			// Empty string details are skipped; null was handled above.
			if (text != null && text == string.Empty) { return; }

			if (entry.EventDetails == null)
			{
				entry.EventDetails = new EventDetails();
				DetailsCanvas.Children.Add(entry.EventDetails);
			}
			else
			{
				// A reused EventDetails may still sit in another canvas and is moved here.
				if (!DetailsCanvas.Children.Contains(entry.EventDetails))
				{
					ClearParent(entry.EventDetails);
					DetailsCanvas.Children.Add(entry.EventDetails);
				}
			}

			var eventDetails = entry.EventDetails;
			eventDetails.SetProperties(entry, Axis);

			Panel panel;

			Axis.GetThumbLocation();

			if (entry.Series.Position == Position.TopOrLeft)
			{
				panel = TitlesPanelTopOrLeft;
			}
			else
			{
				panel = TitlesPanelBottomOrRight;
			}

			// Details are sized to the titles panel on the same side as the entry's series; both
			// titles panels must exist.
			eventDetails.Height = panel.ActualHeight;
			eventDetails.MaxWidth = panel.ActualWidth;

			eventDetails.EnsureLocation();
		}

		private void AddEventEntries()
		{
			if (Timeline.Series == null)
			{
				ClearEventTitles();
				return;
			}

			// Titles are collected first and then swapped into each panel in one call.
			var topTitles = new List<EventTitle>();
			var bottomTitles = new List<EventTitle>();

			foreach (EventEntry entry in Timeline.Series.TopTitles)
			{
				var eventTitle = AddEventTitle(entry);
				if (eventTitle != null)
				{
					topTitles.Add(eventTitle);
				}
			}

			foreach (EventEntry entry in Timeline.Series.BottomTitles)
			{
				var eventTitle = AddEventTitle(entry);
				if (eventTitle != null)
				{
					bottomTitles.Add(eventTitle);
				}
			}

			// Now set the new contents
			TitlesPanelTopOrLeft.SwitchElements(topTitles);
			TitlesPanelBottomOrRight.SwitchElements(bottomTitles);
		}

		private EventTitle AddEventTitle(EventEntry entry)
		{
			if (!entry.HasTitle()) { return null; }

			double windowWidth = this.ActualWidth;

			double position = Timeline.Axis.GetWindowBasedPosition(entry.TimeValue);

			// Only display titles in the window
			if (position >= 0 && position <= windowWidth)
			{
				// reuse the previous EventTitle if possible
				var title = entry.EventTitle;
				// The EventTitle is cached on the entry and reused across rebuilds.
				if (title == null)
				{
					title = new EventTitle();
					title.EventEntry = entry;
					entry.EventTitle = title;
				}

				return title;
			}

			return null;
		}

		/// <summary>
		/// Invalidates only arrange, not measure.
		/// </summary>
		internal void InvalidateLayout()
		{
			this.TitlesPanelTopOrLeft.InvalidateArrange();
			this.TitlesPanelBottomOrRight.InvalidateArrange();
		}

		internal void ClearElements()
		{
			ClearGridLines();
			ClearEventTitles();

			if (Axis != null && Axis.AxisPane != null)
			{
				Axis.AxisPane.AxisEventsPanel.Children.Clear();
			}
		}

		internal void ClearGridLines()
		{
			// GridLinesPanel must exist, which requires the template to have been applied.
			this.GridLinesPanel.Children.Clear();
		}

		internal void ClearEventTitles()
		{
			if (TitlesPanelTopOrLeft != null)
				TitlesPanelTopOrLeft.Children.Clear();

			if (TitlesPanelBottomOrRight != null)
				TitlesPanelBottomOrRight.Children.Clear();
		}

		internal void DrawGridLines()
		{
			ClearGridLines();

			if (Axis.Visibility != Visibility.Visible)
				return;

			// Minor marks are added before major ones so major lines are drawn on top.
			if (Axis.ShowMinorGridLines)
			{
				var minorIntervals = GetMinorGridLineIntervals();
				foreach (double minorInterval in minorIntervals)
				{
					if (minorInterval < Axis.WindowMinimum ||
						minorInterval > Axis.WindowMaximum)
					{
						continue;
					}

					Mark mark = new Mark();
					mark.MarkValue = minorInterval;
					if (Axis.MinorGridLineStyle != null)
					{
						mark.Style = Axis.MinorGridLineStyle;
					}
					this.GridLinesPanel.Children.Add(mark);

				}
			}

			if (Axis.ShowMajorGridLines)
			{
				var majorIntervals = GetMajorGridLineIntervals();

				foreach (double majorInterval in majorIntervals)
				{
					if (majorInterval < Axis.WindowMinimum ||
						majorInterval > Axis.WindowMaximum)
					{
						continue;
					}

					Mark mark = new Mark();
					if (Axis.MajorGridLineStyle != null)
					{
						mark.Style = Axis.MajorGridLineStyle;
					}
					mark.MarkValue = majorInterval;
					this.GridLinesPanel.Children.Add(mark);
				}


			}
		}

		private IEnumerable<double> GetMajorGridLineIntervals()
		{
			// A throwaway Mark is styled only to read the Unit its style sets; 0 means no unit was
			// set.
			Mark mark = new Mark();
			if (this.Axis.MajorGridLineStyle != null)
			{
				mark.Style = this.Axis.MajorGridLineStyle;
			}

			// if the label interval was specified, use it; otherwise, use the main interval
			double gridLineUnit = (mark.Unit != 0) ? mark.Unit : Axis.ActualUnit;

			return Axis.GetIntervals(gridLineUnit);
		}

		private IEnumerable<double> GetMinorGridLineIntervals()
		{
			Mark mark = new Mark();
			if (this.Axis.MinorGridLineStyle != null)
			{
				mark.Style = this.Axis.MinorGridLineStyle;
			}

			// if the label interval was specified, use it; otherwise, use the main interval
			double gridLineUnit = (mark.Unit != 0) ? mark.Unit : Axis.ActualUnit / 2;

			return Axis.GetIntervals(gridLineUnit);
		}
	}
}
