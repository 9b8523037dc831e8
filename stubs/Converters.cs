// Stand-in for the converters of Infragistics' shared WPF assemblies (InfragisticsWPF): XAML strings to
// property values and back, and string formatting in bindings. Written from the library's callers, not from the maker's code.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace Infragistics
{
	/// <summary>
	/// Turns a XAML string into an object property's value, the string itself, and a value back into an invariant string.
	/// </summary>
	public class ObjectConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			return text != null ? this.Parse(text) : base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Returns the value the string stands for.
		/// </summary>
		protected virtual object Parse(string text)
		{
			return text;
		}
	}

	/// <summary>
	/// Turns a XAML string into a <see cref="DateTime"/>, parsed in the invariant culture, and back.
	/// </summary>
	public class DateTimeConverter : ObjectConverter
	{
		protected override object Parse(string text)
		{
			return DateTime.Parse(text, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Turns a XAML string into a <see cref="TimeSpan"/>, parsed in the invariant culture, and back.
	/// </summary>
	public class TimeSpanConverter : ObjectConverter
	{
		protected override object Parse(string text)
		{
			return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Formats the bound value with the converter parameter as format, "{0}" when there is none.
	/// </summary>
	public class StringFormatConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return string.Format(CultureInfo.CurrentCulture, (parameter as string) ?? "{0}", value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}
