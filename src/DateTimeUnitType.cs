namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Specifies the unit of time between the labels of a <see cref="DateTimeAxis"/>.
    /// </summary>
    public enum DateTimeUnitType
    {
        /// <summary>
        /// The unit is chosen from the range of the axis.
        /// </summary>
        Auto,

        /// <summary>
        /// No unit.
        /// </summary>
        None,

        /// <summary>
        /// Milliseconds.
        /// </summary>
        Milliseconds,

        /// <summary>
        /// Seconds.
        /// </summary>
        Seconds,

        /// <summary>
        /// Minutes.
        /// </summary>
        Minutes,

        /// <summary>
        /// Hours.
        /// </summary>
        Hours,

        /// <summary>
        /// Days.
        /// </summary>
        Days,

        /// <summary>
        /// Weeks.
        /// </summary>
        Weeks,

        /// <summary>
        /// Months.
        /// </summary>
        Months,

        /// <summary>
        /// Years.
        /// </summary>
        Years
    }
}
