using System.Collections.Generic;
using System.Reflection;
using System.Resources;

/// <summary>
/// The strings of the library: those registered through <see cref="Infragistics.Controls.Timelines.XamTimeline.RegisterResources"/>
/// replace the library's own.
/// </summary>
internal static class SR
{
	#region Members

	private const string StringsName = "Infragistics.Controls.Timelines.Strings";

	private static readonly ResourceManager _strings = new ResourceManager(StringsName, typeof(SR).Assembly);
	private static readonly List<KeyValuePair<string, ResourceManager>> _customResources = new List<KeyValuePair<string, ResourceManager>>();

	#endregion // Members

	#region Methods

	/// <summary>
	/// Returns the string of the given name: from the registered resources, the latest first, else from the library's own.
	/// </summary>
	public static string GetString(string name)
	{
		foreach (KeyValuePair<string, ResourceManager> resource in _customResources)
		{
			string value = resource.Value.GetString(name);
			if (value != null)
			{
				return value;
			}
		}

		return _strings.GetString(name);
	}

	/// <summary>
	/// Registers the resources of the given base name in the assembly.
	/// </summary>
	public static void AddResource(string name, Assembly assembly)
	{
		_customResources.Insert(0, new KeyValuePair<string, ResourceManager>(name, new ResourceManager(name, assembly)));
	}

	/// <summary>
	/// Unregisters the resources of the given base name.
	/// </summary>
	public static void RemoveResource(string name)
	{
		_customResources.RemoveAll(resource => resource.Key == name);
	}

	#endregion // Methods
}
