// Stand-in for InteractiveControl of Infragistics' shared WPF assemblies (InfragisticsWPF): a control
// that starts mouse tools. Written from the library's callers, not from the maker's code.
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Windows.Controls
{
	/// <summary>
	/// A control that starts the first of its <see cref="MouseDownTools"/> able to start on a left button down,
	/// and hands it the mouse until the tool stops.
	/// </summary>
	public class InteractiveControl : Control
	{
		private readonly List<Tool> _mouseDownTools = new List<Tool>();
		private readonly ToolInput _lastInput = new ToolInput();
		private Tool _activeTool;

		/// <summary>
		/// Gets the tools that may start on a left button down, in the order they are asked.
		/// </summary>
		public IList<Tool> MouseDownTools
		{
			get { return _mouseDownTools; }
		}

		/// <summary>
		/// Gets or sets the element the mouse positions are taken relative to.
		/// </summary>
		public Canvas Canvas { get; set; }

		/// <summary>
		/// Gets the mouse input recorded last.
		/// </summary>
		public ToolInput LastInput
		{
			get { return _lastInput; }
		}

		/// <summary>
		/// Ends the running tool and releases the mouse.
		/// </summary>
		public void StopTool()
		{
			_activeTool = null;
			this.ReleaseMouseCapture();
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			this.RecordInput(e);

			foreach (Tool tool in _mouseDownTools)
			{
				if (tool.CanStart(e))
				{
					_activeTool = tool;
					this.CaptureMouse();
					break;
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_activeTool != null)
			{
				this.RecordInput(e);
				_activeTool.MouseMove();
			}
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			if (_activeTool != null)
			{
				this.RecordInput(e);
				_activeTool.MouseLeftButtonUp(e);
			}
		}

		private void RecordInput(MouseEventArgs e)
		{
			_lastInput.DocMousePosition = e.GetPosition(this.Canvas ?? (System.Windows.IInputElement)this);
		}
	}
}
