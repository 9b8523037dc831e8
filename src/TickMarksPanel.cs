using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Places Mark children along the axis, each centered horizontally on the window-based position
	/// of its MarkValue and centered vertically.
	/// </summary>
	[DesignTimeVisible(false)]
	public class TickMarksPanel : Panel
	{
		#region Member Variables

		private AxisPane _axisPane;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TickMarksPanel"/> class.
		/// </summary>
		public TickMarksPanel()
		{
		} 
		#endregion // Constructor

		#region Internal Properties

		internal AxisPane AxisPane
		{
			get { return _axisPane; }
			set { _axisPane = value; }
		} 
		#endregion // Internal Properties

		#region Overrides

		/// <summary>
		/// Measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"/>-derived class.
		/// </summary>
		/// <param name="availableSize">The available size that parent elements can give to child elements.</param>
		/// <returns>
		/// The size that this element determines it needs during layout, based on its calculations of child element sizes.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			base.MeasureOverride(availableSize);

			// An unbounded width or height is reported as 0, because a measured size may not be
			// infinite.
			if (double.IsInfinity(availableSize.Width))
			{
				availableSize.Width = 0;
			}
			if (double.IsInfinity(availableSize.Height))
			{
				availableSize.Height = 0;
			}

			// Children are measured without limits, and the panel's height becomes the tallest
			// child.
			Size infiniteSize = new Size(double.MaxValue, double.MaxValue);
			double maxHeight = 0;
			foreach (UIElement child in this.Children)
			{
				child.Measure(infiniteSize);
				maxHeight = Math.Max(maxHeight, child.DesiredSize.Height);
			}

			availableSize.Height = maxHeight;

			return availableSize;
		}

		/// <summary>
		/// Arranges the content of a <see cref="T:System.Windows.Controls.Panel"/> element.
		/// </summary>
		/// <param name="finalSize">The size that is used to arrange the content.</param>
		/// <returns>
		/// The size that represents the arranged size of this <see cref="T:System.Windows.Controls.Panel"/> element and its child elements.
		/// </returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			double x = 0;
			double y = 0;
			double tickMarkWidth = 0;
			double tickMarkHeight = 0;
			double maxHeight = 0;

			RangeAxis axis = this.AxisPane.Axis;
			// AxisPane must already be set, since it is used before any check. Positions are not
			// computed while the window is empty or the size is zero.
			if (axis == null || axis.Timeline == null || !axis.IsValid)
			{
				return finalSize;
			}

			// Iterate through all the children
			foreach (Mark child in this.Children)
			{
				tickMarkWidth = child.DesiredSize.Width;
				tickMarkHeight = child.DesiredSize.Height;
				maxHeight = Math.Max(maxHeight, tickMarkHeight);

				y = (finalSize.Height - tickMarkHeight) / 2.0;
				// Centered on the value: a mark 2 pixels wide at position 100 is arranged at x 99.
				x = axis.GetWindowBasedPosition(child.MarkValue) - tickMarkWidth / 2.0;

				// Arrange the child on the panel
				child.Arrange(new Rect(x, y, tickMarkWidth, tickMarkHeight));
			}

			// The reported height is the tallest mark, not the height the panel was given.
			finalSize.Height = maxHeight;
			return finalSize;

		}
		#endregion // Overrides

	}
}
