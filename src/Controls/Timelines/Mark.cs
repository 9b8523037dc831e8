using System.Windows;

namespace Infragistics.Controls.Timelines
{
	public class Mark : MarkBase
	{
		public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(double), typeof(Mark), new PropertyMetadata((double)0));
		private double _markValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="Mark"/> class.
		/// </summary>
		public Mark()
			: base()
		{
			this.DefaultStyleKey = typeof(Mark);
		}

		/// <summary>
		/// Gets or sets the number of units between each label.
		/// </summary>  
		public double Unit
		{
			get
			{
				return (double)this.GetValue(UnitProperty);
			}
			set
			{
				this.SetValue(UnitProperty, value);
			}
		}

		internal double MarkValue
		{
			get { return _markValue; }
			set { _markValue = value; }
		}
	}
}
