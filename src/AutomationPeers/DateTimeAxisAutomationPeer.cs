using System;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace Infragistics.Controls.Timelines.AutomationPeers
{
	/// <summary>
	/// Defines the automation peer class for <see cref="DateTimeAxis"/>.
	/// </summary>
	public class DateTimeAxisAutomationPeer : FrameworkElementAutomationPeer, IValueProvider
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeAxisAutomationPeer"/> class.
        /// </summary>
        /// <param name="axis">The axis.</param>
		public DateTimeAxisAutomationPeer(DateTimeAxis axis)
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
		public DateTimeAxis Axis { get; set; }

		#region IValueProvider Members

        /// <summary>
        /// Gets a value indicating whether the axis' selected time is read-only.
        /// </summary>
        /// <value>A value always equal to false.</value>
		public bool IsReadOnly
		{
			get
			{
				// Always false, so automation clients may always call SetValue.
				return false;
			}
		}

        /// <summary>
        /// Gets the axis' selected time.
        /// </summary>
        /// <value>The selected time.</value>
		public string Value
		{
			get
			{
				return this.Axis.SelectedTime.ToString();
			}
		}

        /// <summary>
        /// Sets the axis' <code>SelectedTime</code>.
        /// </summary>
        /// <param name="value">The value.</param>
		public void SetValue(string value)
		{
			// DateTime.Parse uses the current culture and throws FormatException on unparseable
			// text or ArgumentNullException on null. SelectedTime is then left unchanged, because
			// the assignment never runs.
			this.Axis.SelectedTime = DateTime.Parse(value);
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
            // Falls back to the type name so automation clients never get an empty name for an
            // unnamed axis.
            if(String.IsNullOrEmpty(this.Axis.Name))
                return this.Axis.GetType().Name;

            return this.Axis.Name;
        }

        /// <summary>
        /// Returns an object that supports the specified control pattern.
        /// </summary>
        /// <param name="patternInterface">The pattern interface.</param>
        /// <returns>
        /// The automation <see cref="T:System.Windows.Automation.Provider.IValueProvider"/> object for the specified <paramref name="patternInterface"/>, or <c>null</c> if this automation peer does not support the specified interface.
        /// </returns>
		public override object GetPattern(PatternInterface patternInterface)
		{
			// Only the Value pattern is served by this peer. Any other pattern request goes to the
			// base peer.
			if (patternInterface == PatternInterface.Value)
				return this;
			else
				return base.GetPattern(patternInterface);
		}
	}
}
