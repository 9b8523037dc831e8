/*
 * Gathers property names as string constants in one static class, each value spelled exactly like
 * its field, so callers share one spelling per name.
 */
using System;
namespace Infragistics.Controls.Timelines
{
    internal static class PropertyNames
    {
        #region Fields

        /// <summary>
        /// Keep each string equal to its field name when adding or renaming entries, as every
        /// existing entry does.
        /// </summary>
        public const String Time = "Time";
        public const String Duration = "Duration";
        public const String Details = "Details";
        public const String Title = "Title";
        public const String LabelStyle = "LabelStyle";
        public const String LineStyle = "LineStyle";
        public const String MajorGridLineStyle = "MajorGridLineStyle";
        public const String MinorGridLineStyle = "MinorGridLineStyle";
        public const String MajorTickMarkStyle = "MajorTickMarkStyle";
        public const String MinorTickMarkStyle = "MinorTickMarkStyle";
        public const String Visibility = "Visibility";
        public const String ToolTip = "ToolTip";

        #endregion Fields
    }
}
