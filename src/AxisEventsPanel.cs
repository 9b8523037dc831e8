using System;
using System.Windows;
using System.Collections.Generic;
using Infragistics.Controls.Timelines;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Panel displaying the event controls in an EventPane.
	/// </summary>
	[System.ComponentModel.DesignTimeVisible(false)]
	public class AxisEventsPanel : Panel
	{
		private AxisPane _axisPane;
		private const int AdditionalWidth = 20;

		/// <summary>
		/// Initializes a new instance of the AxisEventsPanel class
		/// </summary>
		public AxisEventsPanel()
		{
			this.SizeChanged += new SizeChangedEventHandler(AxisEventsPanel_SizeChanged);
		}

		private void AxisEventsPanel_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			RectangleGeometry geom = new RectangleGeometry();
			geom.Rect = new Rect(0, 0, ActualWidth, ActualHeight);
			Clip = geom;
		}

		internal AxisPane AxisPane { get => _axisPane; set => _axisPane = value; }

		/// <summary>
		/// Called when scrolling, or when the event pane grouping has changed
		/// </summary>
		/// <param name="newControls"></param>
		internal void SwitchElements(List<EventControl> newControls)
		{
			Children.Clear();
			foreach (EventControl child in newControls)
			{
				if (child.Parent != null && child.Parent is Panel)
				{
					((Panel)child.Parent).Children.Remove(child);
				}
				Children.Add(child);
			}
		}

		/// <summary>
		/// Resize the control
		/// </summary>
		/// <param name="availableSize"></param>
		/// <returns></returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			base.MeasureOverride(availableSize);

			if (double.IsInfinity(availableSize.Width))
				availableSize.Width = 0;

			if (double.IsInfinity(availableSize.Height))
				availableSize.Height = 0;

			Size size = new Size(double.MaxValue, double.MaxValue);
			foreach (object item in Children)
			{
				((UIElement)item).Measure(size);
			}

			return availableSize;
		}

		/// <summary>
		/// Arrange the elements
		/// </summary>
		/// <param name="finalSize"></param>
		/// <returns></returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			double top = 0;
			double left = 0;
			double width = 0;
			double height = 0;

			RangeAxis axis = this.AxisPane.Axis;

			if (axis == null || axis.Timeline == null || !axis.IsValid)
			{
				return finalSize;
			}

			foreach (EventControl child in Children)
			{
				width = child.DesiredSize.Width;
				height = finalSize.Height;
				left = axis.GetWindowBasedPosition(child.EventEntry.TimeValue);
				if (child is EventPoint)
				{
					left = left - width / 2;
				}

				if (child is EventSpan)
				{
					// EventSpan's left must not start after its EventEntry.TimeValue, even if its actual duration is small.
					// EventSpan must be left clipped by AxisEventsPanel in case its EventSpan.Start occurs outside the visible range.
					// Width must extend by exactly AdditionalWidth since overlapping EventSpan implementation depends on it.
					double maxRight = axis.GetWindowBasedPosition(child.EventEntry.EndTimeValue);
					left = Math.Max(left, -AdditionalWidth);
					width = maxRight - left;
					// Limit right end of the EventSpan, too.
					width = Math.Min(width, (finalSize.Width - left) + AdditionalWidth);
					// Limit min width of the EventSpan.
					width = Math.Max(child.MinWidth, width);
				}

				child.Arrange(new Rect(left, top, width, height));
			}

			return finalSize;
		}
	}
}
