/*
 * Lays out Mark children as vertical grid lines, each centred on its axis value and stretched to
 * the full panel height. Measure gives the marks unlimited space and returns the available size,
 * with any infinite dimension replaced by 0.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// A panel that displays grid lines for a timeline.
	/// </summary>
	[System.ComponentModel.DesignTimeVisible(false)]
	public class GridLinesPanel : Panel
	{
		private XamTimeline _timeline;

		/// <summary>
		/// Initializes a new instance of the <see cref="GridLinesPanel"/> class.
		/// </summary>
		public GridLinesPanel()
		{
		}

		internal XamTimeline Timeline
		{
			get { return _timeline; }
			set { _timeline = value; }
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			base.MeasureOverride(availableSize);

			if (double.IsInfinity(availableSize.Width))
			{
				availableSize.Width = 0;
			}

			if (double.IsInfinity(availableSize.Height))
			{
				availableSize.Height = 0;
			}

			var newSize = new Size(double.MaxValue, double.MaxValue);

			// Every child must be a Mark, or the cast in the loop throws.
			foreach (Mark mark in Children)
			{
				mark.Measure(newSize);
			}

			return availableSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (Timeline == null) { return finalSize; }

			double top = 0;
			double left = 0;
			double width = 0;
			double availableHeight = finalSize.Height;

			var axis = Timeline.Axis;

			foreach (Mark mark in Children)
			{
				width = mark.DesiredSize.Width;
				// Centres the mark on its value. Example: axis position 200 and width 10 give left
				// = 195.
				left = axis.GetWindowBasedPosition(mark.MarkValue) - width / 2;

				mark.Arrange(new Rect(left, top, width, availableHeight));
			}

			return finalSize;
		}
	}
}
