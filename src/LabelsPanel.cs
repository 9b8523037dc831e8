using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Lays out AxisLabel children centred on their axis values. A label is hidden when it would
	/// overlap the last label shown or run past the right edge.
	/// </summary>
	[DesignTimeVisible(false)]
	public class LabelsPanel : Panel
	{
		#region Member Variables

		private AxisPane _axisPane;

		#endregion // Member Variables

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="LabelsPanel"/> class.
		/// </summary>
		public LabelsPanel()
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

			// Infinite constraints are reported as 0 so the returned size stays finite. Otherwise
			// the width simply echoes the available width.
			if (double.IsInfinity(availableSize.Width))
			{
				availableSize.Width = 0;
			}
			if (double.IsInfinity(availableSize.Height))
			{
				availableSize.Height = 0;
			}
			Size infiniteSize = new Size(double.MaxValue, double.MaxValue);
			double maxHeight = 0;
			foreach (UIElement child in this.Children)
			{
				// Labels are measured without constraint so DesiredSize holds their full size.
				child.Measure(infiniteSize);
				maxHeight = Math.Max(maxHeight, child.DesiredSize.Height);
			}

			// Height is the tallest label, or 0 when there are no children.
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
			double yPos = 0;

			double xPos = 0;

			double labelWidth = 0;

			double labelHeight = 0;

			double labelEndPos = 0;

			double lastLabelEndPos = 0;

			RangeAxis axis = this.AxisPane.Axis;
			if (axis == null || axis.Timeline == null || !axis.IsValid)
			{
				return finalSize;
			}


			// Iterate through all the children
			foreach (AxisLabel child in this.Children)
			{
				labelWidth = child.DesiredSize.Width;
				labelHeight = child.DesiredSize.Height;

				// Centres the label on its value: a label 40 wide at position 100 spans 60 to 100.
				xPos = axis.GetWindowBasedPosition(child.LabelValue) - labelWidth / 2.0;

				labelEndPos = xPos + labelWidth;

				// Only the last shown label is checked, so children are expected in ascending
				// value order. Because lastLabelEndPos starts at 0, a label whose left edge is at
				// or before 0 is also hidden.
				if (xPos > lastLabelEndPos && labelEndPos <= finalSize.Width)
				{
					// Arrange the child on the panel
					child.Arrange(new Rect(xPos, yPos, labelWidth, labelHeight));
					lastLabelEndPos = labelEndPos;
				}
				else
				{
					// Hidden labels get an empty rect outside the panel, so every child is
					// arranged on every pass.
					child.Arrange(new Rect(-1, -1, 0.0, 0.0));
				}
			}

			return finalSize;

		}
		#endregion // Overrides

	}
}
