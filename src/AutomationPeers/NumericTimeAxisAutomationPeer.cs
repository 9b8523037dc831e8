using System;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace Infragistics.Controls.Timelines.AutomationPeers
{
	/// <summary>
	/// Defines the automation peer class for <see cref="NumericTimeAxis"/>.
	/// </summary>
	public class NumericTimeAxisAutomationPeer : FrameworkElementAutomationPeer, IRangeValueProvider
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="NumericTimeAxisAutomationPeer"/> class.
        /// </summary>
        /// <param name="axis">The axis.</param>
		public NumericTimeAxisAutomationPeer(NumericTimeAxis axis)
			: base(axis)
		{
            // Every member reads the axis through this property, so setting it to null later makes
            // those members throw.
            this.Axis = axis;
		}

        /// <summary>
        /// Gets or sets the axis.
        /// </summary>
        /// <value>The axis.</value>
		public NumericTimeAxis Axis { get; set; }

		#region IRangeValueProvider Members

        /// <summary>
        /// Gets the axis' selected time.
        /// </summary>
        /// <returns>The axis' selected time as a <code>double</code></returns>
        public double Value
		{
			get
			{
				// Here the selected time is a plain double, so no parsing is involved, unlike the
				// date-time axis peer.
				return this.Axis.SelectedTime;
			}
		}

        /// <summary>
        /// Gets a value indicating whether the axis' selected time is read-only.
        /// </summary>
        /// <returns>A value always equal to false.</returns>
        public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

        /// <summary>
        /// Gets the amount by which the axis's selected time is adjusted in response to a large adjustment of the value.
        /// </summary>
        /// <value>A value always equal to 0</value>
		public double LargeChange
		{
			get
			{
				// Zero means clients get no step size for large adjustments and must call SetValue
				// with an explicit value.
				return 0.0;
			}
		}

        /// <summary>
        /// Gets the axis' minimum visible time.
        /// </summary>
        /// <value>The axis' minimum visible time.</value>
		public double Minimum
		{
			get
			{
				// Reports the axis' actual range rather than a configured one, so it can differ
				// between reads.
				return this.Axis.ActualMinimum;
			}
		}

        /// <summary>
        /// Gets the axis' maximum visible time.
        /// </summary>
        /// <value>The axis' maximum visible time.</value>
		public double Maximum
		{
			get
			{
				return this.Axis.ActualMaximum;
			}
		}

        /// <summary>
        /// Gets the amount by which the axis' selected time is adjusted in response to a small adjustment to the value.
        /// </summary>
        /// <value>A value always equal to 0.</value>
		public double SmallChange
		{
			get
			{
				// Zero for the same reason as LargeChange.
				return 0.0;
			}
		}

        /// <summary>
        /// Sets the axis' <code>SelectedTime</code>.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetValue(double value)
        {
			// No range check against Minimum or Maximum is done here. The value goes to the axis
			// as given.
			this.Axis.SelectedTime = value;
        }
		#endregion

		/// <summary>
        /// Defines the axis' automation control type.
		/// </summary>
		/// <returns><seealso cref="System.Windows.Automation.Peers.AutomationControlType.Custom"/></returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
			return AutomationControlType.Custom;
		}

        /// <summary>
        /// Gets the axis' class name.
        /// </summary>
        /// <returns>The axis' class name.</returns>
        protected override string GetClassNameCore()
        {
			return this.Axis.GetType().Name;
		}

        /// <summary>
        /// Gets the name of the axis that is associated with this automation peer.
        /// </summary>
        /// <returns>
        /// The axis' name, or its class name if the axis has no name.
        /// </returns>
        protected override string GetNameCore()
        {
            // Falls back to the type name so an unnamed axis still gets a non-empty name.
            if(String.IsNullOrEmpty(this.Axis.Name))
                return this.Axis.GetType().Name;

            return this.Axis.Name;
        }

        /// <summary>
        /// Returns an object that supports the specified control pattern.
        /// </summary>
        /// <param name="patternInterface">The pattern interface.</param>
        /// <returns>
        /// The automation <see cref="T:System.Windows.Automation.Provider.IRangeValueProvider"/> object for the specified <paramref name="patternInterface"/>, or <c>null</c> if this automation peer does not support the specified interface.
        /// </returns>
		public override object GetPattern(PatternInterface patternInterface)
		{
			// Only the RangeValue pattern is served by this peer. Any other pattern request goes
			// to the base peer.
			if (patternInterface == PatternInterface.RangeValue)
				return this;
			else
				return base.GetPattern(patternInterface);
		}
	}
}
