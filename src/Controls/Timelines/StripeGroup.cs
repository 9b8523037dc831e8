using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	public class StripeGroup : StripeGroupBase
	{
		public static readonly DependencyProperty UnitOffsetProperty = DependencyProperty.Register("UnitOffset", typeof(double), typeof(StripeGroup), new PropertyMetadata((double)0, new PropertyChangedCallback(StripeGroupBase.OnPropertyChanged)));

		private TimelineAxis _axis;

		/// <summary>
		/// Initializes a new instance of the <see cref="StripeGroup"/> class.
		/// </summary>
		public StripeGroup()
		{
		}

		/// <summary>
		/// Gets or sets the number of units to offset the relative start of this StripeGroup.
		/// </summary>
		public double UnitOffset
		{
			get { return (double)GetValue(UnitOffsetProperty); }
			set { SetValue(UnitOffsetProperty, value); }
		}

		internal TimelineAxis Axis
		{
			get { return _axis; }
			set { _axis = value; }
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			if (this.Axis == null ||
				this.Axis.SuspendPropertyUpdates == true ||
				this.Axis.Timeline == null ||
				this.Axis.Timeline.Initialized == false)
			{
				return;
			}

			this.Axis.DrawStripes();
		}
	}
}
