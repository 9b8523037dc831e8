// Stand-in for XamZoombar of Infragistics' shared WPF assemblies (InfragisticsWPF): a bar that selects
// the part of [0, 1] shown, with a preview across its width. Written from the library's callers, not from the maker's code.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.Resizing
{
	/// <summary>
	/// A zoombar: its <see cref="Range"/> is the part of [0, 1] shown, and every change of it raises <see cref="ZoomChanged"/>.
	/// </summary>
	public class XamZoombar : Control
	{
		/// <summary>
		/// Identifies the <see cref="HorizontalPreviewContent"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalPreviewContentProperty = DependencyProperty.Register("HorizontalPreviewContent",
			typeof(object), typeof(XamZoombar), new PropertyMetadata(null));

		private readonly ZoombarRange _range;

		/// <summary>
		/// Initializes a new instance of the <see cref="XamZoombar"/> class.
		/// </summary>
		public XamZoombar()
		{
			_range = new ZoombarRange(this);
		}

		/// <summary>
		/// Occurs when the range changes.
		/// </summary>
		public event EventHandler<ZoomChangedEventArgs> ZoomChanged;

		/// <summary>
		/// Gets or sets the content shown across the zoombar, under the selected range.
		/// </summary>
		public object HorizontalPreviewContent
		{
			get { return this.GetValue(HorizontalPreviewContentProperty); }
			set { this.SetValue(HorizontalPreviewContentProperty, value); }
		}

		/// <summary>
		/// Gets the selected range.
		/// </summary>
		public ZoombarRange Range
		{
			get { return _range; }
		}

		internal void OnRangeChanged()
		{
			EventHandler<ZoomChangedEventArgs> handler = this.ZoomChanged;
			if (handler != null)
			{
				handler(this, new ZoomChangedEventArgs(_range));
			}
		}
	}

	/// <summary>
	/// The part of [0, 1] a <see cref="XamZoombar"/> selects.
	/// </summary>
	public class ZoombarRange
	{
		private readonly XamZoombar _zoombar;
		private double _minimum;
		private double _maximum = 1;

		internal ZoombarRange(XamZoombar zoombar)
		{
			_zoombar = zoombar;
		}

		/// <summary>
		/// Gets the start of the range.
		/// </summary>
		public double Minimum
		{
			get { return _minimum; }
		}

		/// <summary>
		/// Gets the end of the range.
		/// </summary>
		public double Maximum
		{
			get { return _maximum; }
		}

		/// <summary>
		/// Gets the width of the range.
		/// </summary>
		public double Scale
		{
			get { return _maximum - _minimum; }
		}

		/// <summary>
		/// Gets how far the range has moved from 0 towards its last place, from 0 to 1.
		/// </summary>
		public double Scroll
		{
			get { return this.Scale < 1 ? _minimum / (1 - this.Scale) : 0; }
		}

		/// <summary>
		/// Sets the range from its width and its scroll position.
		/// </summary>
		public void FromScaleScroll(double scale, double scroll)
		{
			scale = Math.Min(1, scale);
			double minimum = scroll * (1 - scale);
			this.Set(minimum, minimum + scale);
		}

		internal void Set(double minimum, double maximum)
		{
			minimum = Math.Max(0, minimum);
			maximum = Math.Min(1, maximum);
			if (minimum == _minimum && maximum == _maximum)
			{
				return;
			}

			_minimum = minimum;
			_maximum = maximum;
			_zoombar.OnRangeChanged();
		}
	}

	/// <summary>
	/// Provides data for the <see cref="XamZoombar.ZoomChanged"/> event.
	/// </summary>
	public class ZoomChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ZoomChangedEventArgs"/> class.
		/// </summary>
		public ZoomChangedEventArgs(ZoombarRange newRange)
		{
			this.NewRange = newRange;
		}

		/// <summary>
		/// Gets the range after the change.
		/// </summary>
		public ZoombarRange NewRange { get; private set; }
	}
}
