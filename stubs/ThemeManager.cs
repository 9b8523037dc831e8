// Stand-in for ThemeManager of Infragistics' shared WPF assemblies (InfragisticsWPF): the register of the
// control types that themes apply to. Written from the library's callers, not from the maker's code.
using System;
using System.Collections.Generic;

namespace Infragistics.Themes
{
	/// <summary>
	/// Records the control types registered for theming.
	/// </summary>
	public static class ThemeManager
	{
		private static readonly HashSet<Type> _registeredControls = new HashSet<Type>();

		/// <summary>
		/// Registers the control type.
		/// </summary>
		public static void RegisterControl(Type controlType)
		{
			_registeredControls.Add(controlType);
		}
	}
}
