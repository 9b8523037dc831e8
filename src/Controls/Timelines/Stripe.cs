using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// A Stripe is an element that can be placed in the main area of a <see cref="XamTimeline"/> to highlight certain ranges of time. 
	/// </summary>
	public class Stripe : StripeBase
	{
		public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(double), typeof(Stripe), null);

		private double _stripeValue;
		private double _actualUnit;

		/// <summary>
		/// Initializes a new instance of the <see cref="Stripe"/> class.
		/// </summary>
		public Stripe()
		{
			this.DefaultStyleKey = typeof(Stripe);
		}

		/// <summary>
		/// Gets or sets the span of time which this instance will visually represent. 
		/// </summary>
		public double Unit
		{
			get { return (double)GetValue(UnitProperty); }
			set { this.SetValue(UnitProperty, value); }
		}

		/// <summary>
		/// Gets or sets the value at which this Stripe begins on the axis.
		/// </summary>
		internal double StripeValue
		{
			get { return _stripeValue; }
			set { _stripeValue = value; }
		}

		internal double ActualUnit
		{
			get { return _actualUnit; }
			set { _actualUnit = value; }
		}
	}
}
