using System;
using System.Windows.Automation.Peers;

namespace Infragistics.Controls.Timelines.AutomationPeers
{
	/// <summary>
	/// Defines the automation peer class for <see cref="XamTimeline"/>.
	/// </summary>
	public class XamTimelineAutomationPeer : FrameworkElementAutomationPeer
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="XamTimelineAutomationPeer"/> class.
        /// </summary>
        /// <param name="timeline">The timeline.</param>
		public XamTimelineAutomationPeer(XamTimeline timeline)
			: base(timeline)
		{
			// Every member reads the timeline through this property, so setting it to null later
			// makes those members throw.
			this.Timeline = timeline;
		}

        /// <summary>
        /// Gets or sets the timeline.
        /// </summary>
        /// <value>The timeline.</value>
		public XamTimeline Timeline { get; set; }

		/// <summary>
		/// Defines the XamTimeline's automation control type.
		/// </summary>
		/// <returns><seealso cref="System.Windows.Automation.Peers.AutomationControlType.Custom"/></returns>
		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			// Custom, because the timeline matches no built-in control type.
			return AutomationControlType.Custom;
		}

        /// <summary>
        /// Gets the automated XamTimeline's class name.
        /// </summary>
        /// <returns>The XamTimeline's class name.</returns>
        protected override string GetClassNameCore()
        {
			// Reports the runtime type, so a subclass reports its own name.
			return this.Timeline.GetType().Name;
		}

        /// <summary>
        /// Gets the name of the XamTimeline.
        /// </summary>
        /// <returns>
        /// The XamTimeline's name, or its class name if it has no name.
        /// </returns>
        protected override string GetNameCore()
        {
            // Falls back to the type name so an unnamed timeline still gets a non-empty name.
            if(String.IsNullOrEmpty(this.Timeline.Name))
                return this.Timeline.GetType().Name;

            return this.Timeline.Name;
        }

        /// <summary>
        /// Returns an object that supports the specified control pattern.
        /// </summary>
        /// <param name="patternInterface">The pattern interface.</param>
        /// <returns>
        /// The automation object for the specified <paramref name="patternInterface"/>, or <c>null</c> if this automation peer does not support the specified interface.
        /// </returns>
		public override object GetPattern(PatternInterface patternInterface)
		{
			// The timeline adds no patterns of its own; this override only passes the request on
			// to the base peer.
			return base.GetPattern(patternInterface);
		}
	}
}
