using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// The base of the marks drawn for a timeline: tick marks, grid lines and the axis pane.
	/// </summary>
	public class MarkBase : Control
	{
	}
}
