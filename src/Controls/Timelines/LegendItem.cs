using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents a single item displayed within a <see cref="TimelineLegend"/>.
	/// </summary>
	public class LegendItem : ContentControl
	{
		public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(LegendItem), null);
		public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(LegendItem), null);

		/// <summary>
		/// Initializes a new instance of the <see cref="LegendItem"/> class.
		/// </summary>
		public LegendItem()
		{
			this.DefaultStyleKey = typeof(LegendItem);
		}

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> providing the background for the LegendItem.
		/// </summary>
		public Brush Fill
		{
			get { return (Brush)GetValue(FillProperty); }
			set { SetValue(FillProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> providing the stroke for the LegendItem.
		/// </summary>
		public Brush Stroke
		{
			get { return (Brush)GetValue(StrokeProperty); }
			set { SetValue(StrokeProperty, value); }
		}
	}
}
