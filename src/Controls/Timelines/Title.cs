using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents the title of a <see cref="TimelineAxis"/> object.
	/// </summary>
	public class Title : ContentControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Title"/> class.
		/// </summary>
		public Title()
		{
			this.DefaultStyleKey = typeof(Title);
		}
	}
}
