// Stand-in for the tools of Infragistics' shared WPF assemblies (InfragisticsWPF): the base of the
// mouse tools an InteractiveControl starts. Written from the library's callers, not from the maker's code.
using System.Windows;
using System.Windows.Input;
using Infragistics.Windows.Controls;

namespace Infragistics
{
	/// <summary>
	/// A mouse tool of an <see cref="InteractiveControl"/>: started on a left button down when it <see cref="CanStart"/>,
	/// it follows the mouse until it stops itself.
	/// </summary>
	public abstract class Tool
	{
		private readonly InteractiveControl _control;

		/// <summary>
		/// Initializes a new instance of the <see cref="Tool"/> class for the given control.
		/// </summary>
		protected Tool(InteractiveControl control)
		{
			_control = control;
		}

		/// <summary>
		/// Gets the last mouse input the control recorded.
		/// </summary>
		public ToolInput LastInput
		{
			get { return _control.LastInput; }
		}

		/// <summary>
		/// Returns whether the tool starts on this left button down.
		/// </summary>
		public abstract bool CanStart(MouseButtonEventArgs e);

		/// <summary>
		/// Called on each mouse move while the tool runs.
		/// </summary>
		public abstract void MouseMove();

		/// <summary>
		/// Called when the left button is released while the tool runs.
		/// </summary>
		public abstract void MouseLeftButtonUp(MouseButtonEventArgs e);

		/// <summary>
		/// Ends the tool and releases the mouse.
		/// </summary>
		public void StopTool()
		{
			_control.StopTool();
		}
	}

	/// <summary>
	/// The mouse input an <see cref="InteractiveControl"/> recorded last.
	/// </summary>
	public class ToolInput
	{
		/// <summary>
		/// Gets the mouse position relative to the control's <see cref="InteractiveControl.Canvas"/>, or to the control while it has none.
		/// </summary>
		public Point DocMousePosition { get; internal set; }
	}
}
