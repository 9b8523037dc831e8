using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents a label displayed along a <see cref="RangeAxis"/>.
	/// </summary>
	public class AxisLabel : Control
	{
		#region Member Variables

		private DataType _dataType;
		private DateTimeUnitType _dateTimeUnitType;
		private double _labelValue;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisLabel"/> class.
		/// </summary>
		public AxisLabel()
		{
			this.DefaultStyleKey = typeof(AxisLabel);
		}
		#endregion // Constructor

		#region FormattedText

		/// <summary>
		/// Identifies the <see cref="FormattedText"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FormattedTextProperty = DependencyProperty.Register("FormattedText",
			typeof(string), typeof(AxisLabel), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the text the label displays.
		/// </summary>
		public string FormattedText
		{
			get
			{
				return (string)this.GetValue(FormattedTextProperty);
			}
			set
			{
				this.SetValue(FormattedTextProperty, value);
			}
		}
		#endregion // FormattedText

		#region Internal Properties

		internal DataType DataType
		{
			get { return _dataType; }
			set { _dataType = value; }
		}

		internal DateTimeUnitType DateTimeUnitType
		{
			get { return _dateTimeUnitType; }
			set { _dateTimeUnitType = value; }
		}

		internal double LabelValue
		{
			get { return _labelValue; }
			set { _labelValue = value; }
		}
		#endregion // Internal Properties

		#region Internal Methods

		/// <summary>
		/// Formats the <see cref="FrameworkElement.DataContext"/> of the label as the axis shows its values.
		/// </summary>
		/// <param name="axis">The axis the label belongs to.</param>
		internal void SetFormatting(RangeAxis axis)
		{
			// The branch below reads DataType and DateTimeUnitType, so whatever the axis sets on
			// this label must be in place before formatting starts.
			axis.SetDataTypeInfo(this);

			CultureInfo culture = CultureInfoHelper.CultureToUse;
			// Both checks are needed. On a DateTime axis whose DataContext is not a DateTime, such
			// as a raw double, the cast is skipped and the value goes through Convert.ToString. A
			// null DataContext ends up there as an empty string.
			if (this.DataType == DataType.DateTime && this.DataContext is DateTime)
			{
				this.FormattedText = ((DateTime)this.DataContext).ToString(GetDateTimeFormat(this.DateTimeUnitType), culture);
			}
			else
			{
				this.FormattedText = Convert.ToString(this.DataContext, culture);
			}
		}

		/// <summary>
		/// Maps a unit to a .NET date format string. Weeks share the short date "d" with Days, and
		/// Hours share the short time "t" with Minutes. Auto, None and any unlisted value fall back
		/// to "g", the short date with short time.
		/// </summary>
		private static string GetDateTimeFormat(DateTimeUnitType unitType)
		{
			switch (unitType)
			{
				case DateTimeUnitType.Years:
					return "yyyy";
				case DateTimeUnitType.Months:
					return "Y";
				case DateTimeUnitType.Weeks:
				case DateTimeUnitType.Days:
					return "d";
				case DateTimeUnitType.Hours:
				case DateTimeUnitType.Minutes:
					return "t";
				case DateTimeUnitType.Seconds:
					return "T";
				case DateTimeUnitType.Milliseconds:
					return "HH:mm:ss.fff";
				default:
					return "g";
			}
		}
		#endregion // Internal Methods
	}
}
