using System;
using System.Globalization;
using System.Windows.Data;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Converter used to format the range text.
	/// </summary>
	/// <seealso cref="XamTimeline"/>
	public class SpanStringFormatConverter : IValueConverter
	{
		#region IValueConverter Members

		#region Convert

		/// <summary>
		/// Returns a formatted range text.
		/// </summary>
		/// <remarks>
		/// <para class="body">The method casts value to a string[] and uses <see cref="string.Format(IFormatProvider, string, object[])"/>, using the current CulturInfo the <paramref name="parameter"/> as the format and the first and second values of the array as arguments.</para>
		/// </remarks>
		/// <param name="value">The range label parts.</param>
		/// <param name="targetType">The target type.</param>
		/// <param name="parameter">The format string.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>The formatted range text.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string[] labelParts = value as string[];

			if (labelParts == null)
				return string.Empty;

			return string.Format(CultureInfo.CurrentCulture, (parameter as string) ?? "{0}", labelParts[0], labelParts[1]);
		}

		#endregion

		#region ConvertBack

		/// <summary>
		/// Returns the same value.
		/// </summary>
		/// <param name="value">The value to return.</param>
		/// <param name="targetType">The target type.</param>
		/// <param name="parameter">The converter parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>The given value.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}

		#endregion
 
		#endregion
	}
}
