using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents a simple control used for displaying a message.
	/// </summary>
	[DesignTimeVisible(false)]
	public class MessageControl : ContentControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MessageControl"/> class.
		/// </summary>
		public MessageControl()
		{
			this.DefaultStyleKey = typeof(MessageControl);
		}
	}
}
