using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents an element on a <see cref="TimelineAxis"/> that can be dragged to modify the window of an associated <see cref="XamTimeline"/>.
	/// </summary>
	public class AxisThumb : Control
	{
		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisThumb"/> class.
		/// </summary>
		public AxisThumb()
		{
            // Makes the theme's AxisThumb style apply instead of the one for Control.
            this.DefaultStyleKey = typeof(AxisThumb);
		}
		#endregion // Ctor

		#region Properties

		internal Rect Bounds
		{
			// Position comes from the Canvas attached properties, so it only means something
			// inside a Canvas. Unset Left, Top, Width or Height read back as NaN.
			get
			{
				double left = Canvas.GetLeft(this);
				double top = Canvas.GetTop(this);
				return new Rect(left, top, Width, Height);
			}
			set
			{
				Canvas.SetLeft(this, value.X);
				Canvas.SetTop(this, value.Y);
				Width = value.Width;
				Height = value.Height;
			}
		}

		#endregion // Properties

		#region Methods

		#region Protected

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Controls.Control.MouseLeftButtonDown"/> event.
		/// </summary>
		/// <param name="e"><see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			// Capture keeps mouse input on the thumb when the pointer leaves it mid-drag. It lasts
			// until the left button is released.
			CaptureMouse();
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Controls.Control.MouseLeftButtonUp"/> event.
		/// </summary>
		/// <param name="e"><see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			ReleaseMouseCapture();
		}
		#endregion // Protected
		#endregion // Methods

	}
}
