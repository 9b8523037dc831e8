/*
 * Places Stripe children side by side along the timeline axis, each spanning the panel's full
 * height, and clips drawing to the panel's bounds. Measuring gives each stripe unlimited space,
 * while arranging converts each stripe's start and end values into axis positions.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// A panel that displays stripes for a timeline.
	/// </summary>
	[System.ComponentModel.DesignTimeVisible(false)]
	public class StripesPanel : Panel
	{
		/// <summary>
		/// Set through the internal Timeline property; while it is null, ArrangeOverride leaves the
		/// children unarranged.
		/// </summary>
		private XamTimeline _timeline;

		/// <summary>
		/// Initializes a new instance of the <see cref="StripesPanel"/> class.
		/// </summary>
		public StripesPanel()
		{
			this.SizeChanged += new SizeChangedEventHandler(this.StripesPanel_SizeChanged);
		}

		internal XamTimeline Timeline
		{
			get { return _timeline; }
			set { _timeline = value; }
		}

		private void StripesPanel_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Rebuilt on every resize so that stripes reaching past the edges are cut off.
			this.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, this.ActualWidth, this.ActualHeight) };
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			base.MeasureOverride(availableSize);

			// An infinite size becomes 0, so the returned desired size stays finite.
			if (double.IsInfinity(availableSize.Width))
			{
				availableSize.Width = 0;
			}

			if (double.IsInfinity(availableSize.Height))
			{
				availableSize.Height = 0;
			}

			var newSize = new Size(double.MaxValue, double.MaxValue);

			// Every child must be a Stripe, because the foreach cast throws on any other type.
			foreach (Stripe stripe in Children)
			{
				stripe.Measure(newSize);
			}

			return availableSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (Timeline == null) { return finalSize; }

			double top = 0;
			double left = 0;
			double right = 0;
			double availableHeight = finalSize.Height;

			var axis = Timeline.Axis;

			if (axis == null || axis.Timeline == null || axis.IsValid == false)
				return finalSize;

			foreach (Stripe stripe in Children)
			{
				// For example, StripeValue 10 and ActualUnit 5 span from the axis position of 10
				// to that of 15.
				left = axis.GetWindowBasedPosition(stripe.StripeValue);
				right = axis.GetWindowBasedPosition(stripe.StripeValue + stripe.ActualUnit);

				stripe.Arrange(new Rect(left, top, right - left, availableHeight));
			}

			return finalSize;
		}
	}
}
