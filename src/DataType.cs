using System;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Indicates the type of data that is bound at a given time
    /// </summary>
    internal enum DataType
    {
        /// <summary>
        /// Times bound as plain numbers.
        /// </summary>
        Numeric,

        /// <summary>
        /// Times bound as DateTime values.
        /// </summary>
        DateTime
    }
}
