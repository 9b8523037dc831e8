// Stand-in for the helpers of Infragistics' shared WPF assemblies (InfragisticsWPF): geometry, arithmetic
// and the culture values are formatted in. Written from the library's callers, not from the maker's code.
using System;
using System.Globalization;
using System.Windows;

namespace Infragistics
{
	/// <summary>
	/// Helpers for rectangles.
	/// </summary>
	public static class RectUtil
	{
		/// <summary>
		/// Returns the area of the rectangle; 0 for an empty one.
		/// </summary>
		public static double GetArea(Rect rect)
		{
			return rect.IsEmpty ? 0 : rect.Width * rect.Height;
		}
	}

	/// <summary>
	/// Arithmetic helpers.
	/// </summary>
	public static class MathUtil
	{
		/// <summary>
		/// Returns the length of the hypotenuse of a right triangle with the given sides.
		/// </summary>
		public static double Hypot(double x, double y)
		{
			return Math.Sqrt(x * x + y * y);
		}
	}

	/// <summary>
	/// The culture values are formatted and parsed in.
	/// </summary>
	public static class CultureInfoHelper
	{
		/// <summary>
		/// Gets the current culture.
		/// </summary>
		public static CultureInfo CultureToUse
		{
			get { return CultureInfo.CurrentCulture; }
		}
	}
}
