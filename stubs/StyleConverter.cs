// Stand-in for StyleConverter of Infragistics' shared WPF assemblies (InfragisticsWPF), which the library's
// Style properties name as their TypeConverter. Written from the library's callers, not from the maker's code.
using System.ComponentModel;

namespace System.Windows
{
	/// <summary>
	/// The type converter of Style properties: a Style comes from a resource or an element, never from a string,
	/// so it converts what <see cref="TypeConverter"/> itself converts.
	/// </summary>
	public class StyleConverter : TypeConverter
	{
	}
}
