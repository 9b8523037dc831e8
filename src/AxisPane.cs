/*
 * Builds the visible content of one timeline axis, which is a styled pane, tick marks, labels and
 * event markers, inside panels found in the control template. OnApplyTemplate looks up the panels,
 * gives each one a back-reference to this pane, and then calls ArrangeElements. ArrangeElements
 * draws tick marks, then labels, then event entries, but only once an axis is set and valid. Tick
 * marks and labels are cached in dictionaries keyed by their axis value, so a redraw reuses the
 * element for a value it has seen before. Event controls are instead cached on each EventEntry, in
 * Control for a main axis and in PreviewAxisEvent for a preview axis.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// The axis pane control defines the look and feel of the timeline axis.
	/// </summary>
	[TemplatePart(Name = TickMarksPanelElementName, Type = typeof(TickMarksPanel))]
	[TemplatePart(Name = PaneElementName, Type = typeof(Mark))]
	[TemplatePart(Name = LabelsPanelElementName, Type = typeof(LabelsPanel))]
	[TemplatePart(Name = AxisEventsPanelElementName, Type = typeof(AxisEventsPanel))]
	public class AxisPane : Control
	{
		#region Consts

		private const string TickMarksPanelElementName = "TickMarksPanelElement";
		private const string PaneElementName = "PaneElement";
		private const string LabelsPanelElementName = "LabelsPanelElement";
		private const string AxisEventsPanelElementName = "AxisEventsPanelElement";

		#endregion // Consts

		#region Member Variables

		private RangeAxis _axis;
		private bool _isPreviewAxis;
		private TickMarksPanel _tickMarksPanel;
		private Mark _pane;
		private LabelsPanel _labelsPanel;
		private AxisEventsPanel _axisEventsPanel;
		/// <summary>
		/// Keys are exact double values, so a cached element is reused only when the axis produces
		/// the bit-identical value again.
		/// </summary>
		private Dictionary<double, AxisLabel> _labels = new Dictionary<double, AxisLabel>();
		private Dictionary<double, Mark> _minorTickmarks = new Dictionary<double, Mark>();
		private Dictionary<double, Mark> _majorTickmarks = new Dictionary<double, Mark>();

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisPane"/> class.
		/// </summary>
		public AxisPane()
		{
			this.DefaultStyleKey = typeof(AxisPane);
		} 
		#endregion // Constructor

		#region Internal Properties

		internal RangeAxis Axis
		{
			get { return _axis; }
			set
			{
				_axis = value;
				// detect if this the preview axis
				this.IsPreviewAxis = value is PreviewAxis;

				// Before the template is applied Pane is still null; OnApplyTemplate applies
				// PaneStyle again once the pane exists.
				if (this.Pane != null && _axis != null && _axis.PaneStyle != null)
				{
					Pane.Style = _axis.PaneStyle;
				}
			} 
		}

		private bool IsPreviewAxis
		{
			get { return _isPreviewAxis; }
			set { _isPreviewAxis = value; }
		}

		internal TickMarksPanel TickMarksPanel
		{
			get { return _tickMarksPanel; }
			set { _tickMarksPanel = value; }
		}

		internal Mark Pane
		{
			get { return _pane; }
			set { _pane = value; }
		}

		internal LabelsPanel LabelsPanel
		{
			get { return _labelsPanel; }
			set { _labelsPanel = value; }
		}

		internal AxisEventsPanel AxisEventsPanel
		{
			get { return _axisEventsPanel; }
			set { _axisEventsPanel = value; }
		} 
		#endregion // Internal Properties

		#region Private Methods

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks. 
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			this.Pane = this.GetTemplateChild(PaneElementName) as Mark;
			if (this.Axis != null && this.Axis.PaneStyle != null)
			{
				this.Pane.Style = this.Axis.PaneStyle;
			}

			if (this.TickMarksPanel != null)
			{
				// Cached marks are still children of the old panel, and a WPF element can have
				// only one parent, so they are detached here before they can be added to the panel
				// from the new template.
				this.TickMarksPanel.Children.Clear();
			}
			this.TickMarksPanel = this.GetTemplateChild(TickMarksPanelElementName) as TickMarksPanel;
			if (this.TickMarksPanel != null)
			{
				this.TickMarksPanel.AxisPane = this;
			}

			if (this.LabelsPanel != null)
			{
				this.LabelsPanel.Children.Clear();
			}
			this.LabelsPanel = this.GetTemplateChild(LabelsPanelElementName) as LabelsPanel;
			if (this.LabelsPanel != null)
			{
				this.LabelsPanel.AxisPane = this;
			}

			if (this.AxisEventsPanel != null)
			{
				this.AxisEventsPanel.Children.Clear();
			}
			this.AxisEventsPanel = this.GetTemplateChild(AxisEventsPanelElementName) as AxisEventsPanel;
			if (this.AxisEventsPanel != null)
			{
				this.AxisEventsPanel.AxisPane = this;
			}
			
			// If no valid axis is assigned yet, this call does nothing and the newly found panels
			// stay empty.
			ArrangeElements();
		}
		#endregion // Private Methods

		#region Static Methods

		/// <summary>
		/// Binds the control's tooltip to the entry's ToolTip property, so it follows later changes
		/// to the entry.
		/// </summary>
		private static void SetToolTip(FrameworkElement obj, EventEntry entry)
		{
			// An element used as a tooltip may still sit inside the ToolTip created for an earlier
			// control; releasing it first lets the new binding host it again.
			if (entry.ToolTip != null)
				ClearTooltip(entry.ToolTip);

			obj.SetBinding(System.Windows.Controls.ToolTip.ToolTipProperty, new System.Windows.Data.Binding("ToolTip") { Source = entry });
		}

		private static void ClearTooltip(object obj)
		{
			// Only a FrameworkElement hosted directly in a ToolTip is detached; plain values such
			// as strings need no release.
			FrameworkElement element = obj as FrameworkElement;
			if (element != null && element.Parent != null)
			{
				ToolTip tooltip = element.Parent as ToolTip;
				if (tooltip != null)
				{
					tooltip.Content = null;
				}
			}
		}
		#endregion // Static Methods

		#region Internal Methods

		/// <summary>
		/// Only the caches are emptied; elements already in the panels stay until the next draw
		/// clears them, and later draws create fresh elements.
		/// </summary>
		internal void Clear()
		{
			_labels.Clear();
			_majorTickmarks.Clear();
			_minorTickmarks.Clear();
		}

		internal void ArrangeElements()
		{
			// Elements from the last successful draw are left in place when the axis is missing or
			// invalid.
			if (this.Axis == null || !this.Axis.IsValid)
			{
				return;
			}

			DrawTickMarks();

			DrawLabels();

			DrawAxisEntries();
		}

		/// <summary>
		/// Rebuilds the tick mark panel from the axis sequences, keeping only values inside the
		/// window, inclusive at both ends. For example, with a window of 10 to 50 and minor values
		/// 0, 5, …, 60, only 10 through 50 become marks.
		/// </summary>
		internal void DrawTickMarks()
		{
			this.TickMarksPanel.Children.Clear();
			if (this.Axis.ShowMinorTickMarks)
			{
				IEnumerable<double> minorTickMarks = this.Axis.GetMinorTickMarkIntervals();
				foreach (double value in minorTickMarks)
				{
					if (value < this.Axis.WindowMinimum || value > this.Axis.WindowMaximum)
					{
						continue;
					}
					Mark tickMark;
					bool found = _minorTickmarks.TryGetValue(value, out tickMark);
					if (found)
					{
						this.TickMarksPanel.Children.Add(tickMark);
						if (this.Axis.MinorTickMarkStyle != null)
						{
							// The style is applied again to reused marks so a changed
							// MinorTickMarkStyle reaches marks created under the old one.
							tickMark.Style = this.Axis.MinorTickMarkStyle;
						}
						continue;
					}
					tickMark = new Mark();
					if (this.Axis.MinorTickMarkStyle != null)
					{
						tickMark.Style = this.Axis.MinorTickMarkStyle;
					}
					tickMark.MarkValue = value;
					this.TickMarksPanel.Children.Add(tickMark);
					_minorTickmarks[value] = tickMark;

				}
			}

			// Major marks are added after minor ones, so where a value is in both sequences the
			// major mark comes later in Children and renders above the minor one.
			if (this.Axis.ShowMajorTickMarks)
			{
				IEnumerable<double> majorTickMarks = this.Axis.GetMajorTickMarkIntervals();
				foreach (double value in majorTickMarks)
				{
					if (value < this.Axis.WindowMinimum || value > this.Axis.WindowMaximum)
					{
						continue;
					}

					Mark tickMark;
					bool found = _majorTickmarks.TryGetValue(value, out tickMark);
					if (found)
					{
						this.TickMarksPanel.Children.Add(tickMark);
						if (this.Axis.MajorTickMarkStyle != null)
						{
							tickMark.Style = this.Axis.MajorTickMarkStyle;
						}
						continue;
					}
					tickMark = new Mark();
					if (this.Axis.MajorTickMarkStyle != null)
					{
						tickMark.Style = this.Axis.MajorTickMarkStyle;
					}
					tickMark.MarkValue = value;
					this.TickMarksPanel.Children.Add(tickMark);
					_majorTickmarks[value] = tickMark;
				}
			}
		}

		internal void DrawLabels()
		{
			this.LabelsPanel.Children.Clear();

			if (!this.Axis.ShowLabels)
			{
				return;
			}

			IEnumerable<double> labels = this.Axis.GetLabelIntervals();

			foreach (double value in labels)
			{
				if (value < this.Axis.WindowMinimum || value > this.Axis.WindowMaximum)
				{
					continue;
				}

				// Only the displayed text becomes a date; the cache key and LabelValue stay the
				// raw double that LabelsPanel positions by.
				object textValue = value;
				if (this.Axis.DataType == DataType.DateTime)
				{
					textValue = DateTimeHelper.FromDouble(value);
				}
				AxisLabel label;
				bool labelFound = _labels.TryGetValue(value, out label);
				if (labelFound)
				{
					// Reused labels get their properties set again because the format or text
					// source may have changed since they were built.
					this.Axis.SetLabelProperties(label, textValue);
					this.LabelsPanel.Children.Add(label);
					continue;
				}
				label = new AxisLabel();
				this.Axis.SetLabelProperties(label, textValue);
				label.LabelValue = value;
				this.LabelsPanel.Children.Add(label);
				_labels[value] = label;
			}
		}

		/// <summary>
		/// Collects a control for every visible entry that lies in the panel's pixel range, hands
		/// the whole set to the events panel, and then refreshes each control's tooltip, series,
		/// projection and content on every redraw.
		/// </summary>
		private void DrawAxisEntries()
		{
			IEnumerable<EventEntry> entries = this.Axis.VisibleEntries;
			List<EventControl> createdControls = new List<EventControl>();
			List<EventControl> eventControls = new List<EventControl>();
			bool isNewCreated;
			if (this.IsPreviewAxis)
			{
				foreach (EventEntry entry in entries)
				{
					EventControl eventControl = this.AddPreviewAxisEntry(entry, out isNewCreated);
					if (eventControl != null)
					{
						if (isNewCreated)
						{
							createdControls.Add(eventControl);
						}
						eventControls.Add(eventControl);
					}
				}
			}
			else
			{
				// the axis events must be drawn only on the main timeline ( not on preview )
				foreach (EventEntry entry in entries)
				{
					EventControl eventControl = this.AddAxisEntry(entry, out isNewCreated);
					if (eventControl != null)
					{
						if (isNewCreated)
						{
							createdControls.Add(eventControl);
						}
						eventControls.Add(eventControl);
					}
				}
			}
			this.AxisEventsPanel.SwitchElements(eventControls);
			foreach (EventControl eventControl in eventControls)
			{
				SetToolTip(eventControl, eventControl.EventEntry);
				eventControl.EnsureSeriesUpdate(eventControl.EventEntry);
				eventControl.EnsureProjection(eventControl.EventEntry);
				eventControl.EnsureContent(eventControl.EventEntry);
				if (!this.IsPreviewAxis)
				{
					// On the main axis the control's current Fill is stored once in ActualFill
					// while that is still null, and then entries with a title get HollowFill, so
					// the earlier fill is still kept in ActualFill.
					IActualFill actualFillControl = eventControl as IActualFill;
					if (actualFillControl != null)
					{
						if (actualFillControl.ActualFill == null)
							actualFillControl.ActualFill = eventControl.Fill;
						if (eventControl.EventEntry != null && eventControl.EventEntry.HasTitle())
						{
							eventControl.Fill = eventControl.HollowFill;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null for an entry outside the panel, otherwise its existing or newly created
		/// control, with isNewCreated telling the caller which.
		/// </summary>
		private EventControl AddAxisEntry(EventEntry entry, out bool isNewCreated)
		{
			EventControl eventControl = entry.Control;
			// Positions are pixels relative to the window; the visible range is 0 through the
			// events panel's ActualWidth.
			double entryPositionInScene = this.Axis.GetWindowBasedPosition(entry.TimeValue);
			double sceneWidth = this.AxisEventsPanel.ActualWidth;
			isNewCreated = false;
			if (entry.IsSpan)
			{
				// A span is kept if any part overlaps the window: with a width of 400, a span from
				// -50 to 30 is kept, while one ending at -1 or starting at 401 is dropped.
				if (this.Axis.GetWindowBasedPosition(entry.EndTimeValue) < 0 ||
					entryPositionInScene > sceneWidth)
				{
					// the element is not in the current window
					return null;
				}
				// A control already stored on the entry is reused as it is, so Init runs only for
				// controls created here.
				if (eventControl == null)
				{
					eventControl = new EventSpan();
					isNewCreated = true;
				}
			}
			else
			{
				// A point is kept only when its own position is within 0 to the panel width,
				// inclusive.
				if (entryPositionInScene < 0 || entryPositionInScene > sceneWidth)
				{
					// the element is not in the current window
					return null;
				}
				if (eventControl == null)
				{
					eventControl = new EventPoint();
					isNewCreated = true;
				}
			}
			entry.Control = eventControl;
			eventControl.EventEntry = entry;
			
			if (isNewCreated)
			{
				eventControl.Init(eventControl.EventEntry, this.Axis);
			}

			return eventControl;
		}

		/// <summary>
		/// Applies the same visibility rules as AddAxisEntry but caches the control in
		/// PreviewAxisEvent, so the preview and main axes never share an element.
		/// </summary>
		private EventControl AddPreviewAxisEntry(EventEntry entry, out bool isNewCreated)
		{
			EventControl eventControl = entry.PreviewAxisEvent;
			isNewCreated = false;
			double entryPositionInScene = this.Axis.GetWindowBasedPosition(entry.TimeValue);
			double sceneWidth = this.AxisEventsPanel.ActualWidth;

			if (entry.IsSpan)
			{
				if (this.Axis.GetWindowBasedPosition(entry.EndTimeValue) < 0 ||
					entryPositionInScene > sceneWidth)
				{
					// the element is not in the current window
					return null;
				}
				if (eventControl == null)
				{
					eventControl = new EventSpan();
					isNewCreated = true;
				}
			}
			else
			{
				if (entryPositionInScene < 0 || entryPositionInScene > sceneWidth)
				{
					// the element is not in the current window
					return null;
				}
				if (eventControl == null)
				{
					eventControl = new EventPoint();
					isNewCreated = true;
				}
			}
			entry.PreviewAxisEvent = eventControl;
			eventControl.EventEntry = entry;
			if (isNewCreated)
			{
				eventControl.Init(eventControl.EventEntry, this.Axis);
			}
			return eventControl;
		}
		#endregion // Internal Methods

	}
}
