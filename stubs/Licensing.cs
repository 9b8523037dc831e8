// Stand-in for the licensing of Infragistics' shared WPF assemblies (InfragisticsWPF). It grants no licence,
// ever: a control that validates its licence through it throws a LicenseException. Written from the library's callers.
using System;
using System.ComponentModel;

namespace Infragistics.Windows.Licensing
{
	/// <summary>
	/// The licence provider of the controls: it grants no licence.
	/// </summary>
	public class UltraLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return null;
		}
	}

	/// <summary>
	/// Names the product a control is licensed as.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class UltraLicenseAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UltraLicenseAttribute"/> class.
		/// </summary>
		public UltraLicenseAttribute(string productName, WpfProductType productType)
		{
			this.ProductName = productName;
			this.ProductType = productType;
		}

		/// <summary>
		/// Gets the name of the product.
		/// </summary>
		public string ProductName { get; private set; }

		/// <summary>
		/// Gets the product.
		/// </summary>
		public WpfProductType ProductType { get; private set; }

		/// <summary>
		/// The products.
		/// </summary>
		public enum WpfProductType
		{
			/// <summary>The timeline control.</summary>
			XamTimeline
		}
	}
}

namespace Infragistics.Windows
{
	/// <summary>
	/// Helpers of the controls.
	/// </summary>
	public static class Utilities
	{
		/// <summary>
		/// Validates the licence of the control type through its <see cref="LicenseProviderAttribute"/>: throws a
		/// <see cref="LicenseException"/> when the provider grants none.
		/// </summary>
		public static void ValidateLicense(Type type, object instance)
		{
			LicenseManager.Validate(type, instance);
		}
	}
}
