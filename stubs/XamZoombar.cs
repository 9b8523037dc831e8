// Stand-in for XamZoombar of Infragistics' shared WPF assemblies (InfragisticsWPF): a bar that selects
// the part of [0, 1] shown, with a preview across its width. Written from the library's callers, not from the maker's code.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

// The look of the zoombar stands in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace Infragistics.Windows.Resizing
{
	/// <summary>
	/// A zoombar: its <see cref="Range"/> is the part of [0, 1] shown, and every change of it raises <see cref="ZoomChanged"/>.
	/// The range is marked by a thumb over the <see cref="HorizontalPreviewContent"/>: dragging the thumb scrolls it, and the
	/// mouse wheel zooms it in and out.
	/// </summary>
	[TemplatePart(Name = RangeCanvasElementName, Type = typeof(Canvas))]
	[TemplatePart(Name = RangeThumbElementName, Type = typeof(Thumb))]
	public class XamZoombar : Control
	{
		private const string RangeCanvasElementName = "RangeCanvasElement";
		private const string RangeThumbElementName = "RangeThumbElement";
		private const double MinimumScale = 0.01;
		private const double WheelZoomFactor = 0.8;

		/// <summary>
		/// Identifies the <see cref="HorizontalPreviewContent"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalPreviewContentProperty = DependencyProperty.Register("HorizontalPreviewContent",
			typeof(object), typeof(XamZoombar), new PropertyMetadata(null));

		private readonly ZoombarRange _range;
		private Canvas _rangeCanvas;
		private Thumb _rangeThumb;

		/// <summary>
		/// Initializes a new instance of the <see cref="XamZoombar"/> class.
		/// </summary>
		public XamZoombar()
		{
			this.DefaultStyleKey = typeof(XamZoombar);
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

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (_rangeCanvas != null)
			{
				_rangeCanvas.SizeChanged -= this.RangeCanvas_SizeChanged;
			}
			if (_rangeThumb != null)
			{
				_rangeThumb.DragDelta -= this.RangeThumb_DragDelta;
			}

			_rangeCanvas = this.GetTemplateChild(RangeCanvasElementName) as Canvas;
			_rangeThumb = this.GetTemplateChild(RangeThumbElementName) as Thumb;

			if (_rangeCanvas != null)
			{
				_rangeCanvas.SizeChanged += this.RangeCanvas_SizeChanged;
			}
			if (_rangeThumb != null)
			{
				_rangeThumb.DragDelta += this.RangeThumb_DragDelta;
			}
			this.ArrangeThumb();
		}

		protected override void OnMouseWheel(MouseWheelEventArgs e)
		{
			base.OnMouseWheel(e);

			double scale = _range.Scale * (e.Delta > 0 ? WheelZoomFactor : 1 / WheelZoomFactor);
			scale = Math.Max(MinimumScale, Math.Min(1, scale));
			double minimum = (_range.Minimum + _range.Maximum - scale) / 2;
			this.MoveRange(minimum, scale);
			e.Handled = true;
		}

		private void RangeThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			this.MoveRange(_range.Minimum + e.HorizontalChange / _rangeCanvas.ActualWidth, _range.Scale);
		}

		private void RangeCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.ArrangeThumb();
		}

		private void MoveRange(double minimum, double scale)
		{
			minimum = Math.Max(0, Math.Min(1 - scale, minimum));
			_range.Set(minimum, minimum + scale);
		}

		private void ArrangeThumb()
		{
			if (_rangeCanvas == null || _rangeThumb == null)
			{
				return;
			}

			Canvas.SetLeft(_rangeThumb, _range.Minimum * _rangeCanvas.ActualWidth);
			_rangeThumb.Width = _range.Scale * _rangeCanvas.ActualWidth;
			_rangeThumb.Height = _rangeCanvas.ActualHeight;
		}

		internal void OnRangeChanged()
		{
			this.ArrangeThumb();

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
