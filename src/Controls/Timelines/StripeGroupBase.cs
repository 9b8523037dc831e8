using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// The base of a <see cref="StripeGroup"/>: how its stripes are painted, how wide they are and how far apart.
	/// </summary>
	public abstract class StripeGroupBase : DependencyObject
	{
		public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(StripeGroupBase), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged)));
		public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(StripeGroupBase), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged)));
		public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(StripeGroupBase), new PropertyMetadata(1d, new PropertyChangedCallback(OnPropertyChanged)));
		public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(StripeGroupBase), new PropertyMetadata(double.NaN, new PropertyChangedCallback(OnPropertyChanged)));
		public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(double), typeof(StripeGroupBase), new PropertyMetadata((double)0, new PropertyChangedCallback(OnPropertyChanged)));
		public static readonly DependencyProperty StyleProperty = DependencyProperty.Register("Style", typeof(Style), typeof(StripeGroupBase), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged)));

		/// <summary>
		/// Gets or sets the <see cref="Brush"/> that paints the interior of the stripes.
		/// </summary>
		public Brush Fill
		{
			get { return (Brush)GetValue(FillProperty); }
			set { SetValue(FillProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="Brush"/> that paints the outline of the stripes.
		/// </summary>
		public Brush Stroke
		{
			get { return (Brush)GetValue(StrokeProperty); }
			set { SetValue(StrokeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the width of the outline of the stripes.
		/// </summary>
		public double StrokeThickness
		{
			get { return (double)GetValue(StrokeThicknessProperty); }
			set { SetValue(StrokeThicknessProperty, value); }
		}

		/// <summary>
		/// Gets or sets the width of a stripe in axis units; NaN or 0 makes it one unit of the axis.
		/// </summary>
		public double Width
		{
			get { return (double)GetValue(WidthProperty); }
			set { SetValue(WidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the distance between the starts of two stripes in axis units; 0 makes it two units of the axis.
		/// </summary>
		public double Unit
		{
			get { return (double)GetValue(UnitProperty); }
			set { SetValue(UnitProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="Style"/> each <see cref="Stripe"/> of the group gets.
		/// </summary>
		public Style Style
		{
			get { return (Style)GetValue(StyleProperty); }
			set { SetValue(StyleProperty, value); }
		}

		protected static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((StripeGroupBase)d).OnPropertyChanged(e);
		}

		/// <summary>
		/// Invoked when a property of the group has changed.
		/// </summary>
		/// <remarks>It hides <see cref="DependencyObject.OnPropertyChanged"/>, which keeps WPF's own change handling.</remarks>
		protected new abstract void OnPropertyChanged(DependencyPropertyChangedEventArgs e);
	}
}
