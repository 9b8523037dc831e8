using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	#region RangeAxis Class

	/// <summary>
	/// A abstract class for axes that show a given range of the <see cref="RangeAxis"/>.
	/// </summary>
	[StyleTypedProperty(Property = "MajorTickMarkStyle", StyleTargetType = typeof(Mark))]
	[StyleTypedProperty(Property = "MinorTickMarkStyle", StyleTargetType = typeof(Mark))]
	[StyleTypedProperty(Property = "PaneStyle", StyleTargetType = typeof(Mark))]
	[StyleTypedProperty(Property = "LabelStyle", StyleTargetType = typeof(AxisLabel))]
	[StyleTypedProperty(Property = "AxisPaneStyle", StyleTargetType = typeof(AxisPane))]
	public abstract class RangeAxis : Control
	{
		#region Constants & Variables

		// Template Element
		private const string AxisPaneElementName = "AxisPaneElement";


		#endregion Constants & Variables

		#region Constructor
		/// <summary>
		/// Creates an instance of a <see cref="RangeAxis"/>
		/// </summary>
		protected RangeAxis()
		{
		}
		#endregion Constructor

		#region Public Properties/Methods

		#region ActualUnit
		/// <summary>
		/// Returns the effective unit between the visible lables.
		/// <para></para>
		/// If the <see cref="TimelineAxis.Unit"/> is 0 then it is automatically 
		/// calculated. 
		/// </summary>
		/// <value>A double value.</value>
		public abstract double ActualUnit 
		{
			// Used as the fallback step for major tick marks and labels, and halved for minor tick
			// marks, whenever the mark style gives no Unit of its own.
			get;
			protected internal set;
		}
		#endregion ActualUnit

		#region WindowMaximum
		/// <summary>
		/// Upper bound of the visible window; IsValid requires it to be above WindowMinimum.
		/// </summary>
		internal abstract double WindowMaximum
		{
			get;
			set;
		}
		#endregion WindowMaximum

		#region WindowMinimum
		internal abstract double WindowMinimum
		{
			get;
			set;
		}
		#endregion WindowMinimum

		#region DataType
		/// <summary>
		/// Copied onto every label by SetDataTypeInfo so labels can format values by data type.
		/// </summary>
		internal abstract DataType DataType
		{
			get;
		}
		#endregion DataType

		#region ArrangeElements

		/// <summary>
		/// Invoked on a LabelStyle change only once a Timeline with a Series is attached.
		/// </summary>
		internal abstract void ArrangeElements();

		#endregion ArrangeElements

		#region ShowTickMarks

		#region Dependency Property

		/// <summary>
		/// Identifies the <see cref="ShowMajorTickMarks"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ShowMajorTickMarksProperty = DependencyProperty.Register("ShowMajorTickMarks",
			typeof(bool), typeof(RangeAxis), new PropertyMetadata(true, OnShowMajorTickMarksChanged));

		/// <summary>
		/// The property is registered on RangeAxis, so the sender is expected to be a RangeAxis.
		/// </summary>
		private static void OnShowMajorTickMarksChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((RangeAxis)d).OnShowMajorTickMarksChanged((bool)e.OldValue, (bool)e.NewValue);
		}

		/// <summary>
		/// Before OnApplyTemplate finds the pane, nothing is redrawn and only the stored value
		/// changes.
		/// </summary>
		private void OnShowMajorTickMarksChanged(bool oldValue, bool newValue)
		{
			if (this.AxisPane != null)
				this.AxisPane.DrawTickMarks();
		}

		#endregion Dependency Property

		/// <summary>
		/// Gets or sets whether to show <see cref="RangeAxis"/> major tick marks.
		/// <para></para>
		/// <see cref="ShowMajorTickMarks"/> specifies if the tick marks are displayed. To
		/// customize how the Tickmarks are drawn you can set <see cref="MajorTickMarkStyle"/> 
		/// property.
		/// </summary>
		public bool ShowMajorTickMarks
		{
			get
			{
				return (bool)this.GetValue(ShowMajorTickMarksProperty);
			}
			set
			{
				this.SetValue(ShowMajorTickMarksProperty, value);
			}
		}

		#endregion ShowTickMarks

		#region MajorTickMarkStyle

		#region Dependency Property

		/// <summary>
		/// Identifies the <see cref="MajorTickMarkStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MajorTickMarkStyleProperty = DependencyProperty.Register("MajorTickMarkStyle",
			typeof(Style), typeof(RangeAxis), new PropertyMetadata(null, OnMajorTickMarkStyleChanged));

		private static void OnMajorTickMarkStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((RangeAxis)d).OnMajorTickMarkStyleChanged((Style)e.OldValue, (Style)e.NewValue);
		}

		/// <summary>
		/// GetMajorTickMarkIntervals reads the style again on every call, so a redraw is enough to
		/// pick up a new Unit.
		/// </summary>
		private void OnMajorTickMarkStyleChanged(Style oldValue, Style newValue)
		{
			if (this.AxisPane != null)
				this.AxisPane.DrawTickMarks();
		}

		#endregion Dependency Property

		/// <summary>
		/// Gets/sets the default style to be used for the <see cref="RangeAxis"/> 
		/// <see cref="Tick"/> marks.
		/// <para></para>
		/// The <see cref="Mark.Unit"/> property on the <see cref="Style"/> specifies
		/// the unit at which the Tick marks are displayed.
		/// </summary>
		public Style MajorTickMarkStyle
		{
			get
			{
				return (Style)this.GetValue(MajorTickMarkStyleProperty);
			}
			set
			{
				this.SetValue(MajorTickMarkStyleProperty, value);
			}
		}
		#endregion MajorTickMarkStyle

		#region ShowMinorTickMarks

		#region Dependency Property

		/// <summary>
		/// Identifies the <see cref="ShowMinorTickMarks"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ShowMinorTickMarksProperty = DependencyProperty.Register("ShowMinorTickMarks",
			typeof(bool), typeof(RangeAxis), new PropertyMetadata(false, OnShowMinorTickMarksChanged));

		private static void OnShowMinorTickMarksChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((RangeAxis)d).OnShowMinorTickMarksChanged((bool)e.OldValue, (bool)e.NewValue);
		}

		/// <summary>
		/// Redraws all tick marks, not only the minor ones, because both kinds are drawn together.
		/// </summary>
		private void OnShowMinorTickMarksChanged(bool oldValue, bool newValue)
		{
			if (this.AxisPane != null)
				this.AxisPane.DrawTickMarks();
		}

		#endregion Dependency Property

		/// <summary>
		/// Gets or sets whether to show <see cref="RangeAxis"/> minor tick marks. 
		/// <para></para>
		/// <see cref="ShowMinorTickMarks"/> specifies if the tick marks are displayed. To
		/// customize how the Tickmarks are drawn you can set <see cref="MinorTickMarkStyle"/> 
		/// property.
		/// </summary>
		public bool ShowMinorTickMarks
		{
			get
			{
				return (bool)this.GetValue(ShowMinorTickMarksProperty);
			}
			set
			{
				this.SetValue(ShowMinorTickMarksProperty, value);
			}
		}
		#endregion ShowMinorTickMarks

		#region MinorTickMarkStyle

		#region Dependency Property

		/// <summary>
		/// Identifies the <see cref="MinorTickMarkStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MinorTickMarkStyleProperty = DependencyProperty.Register("MinorTickMarkStyle",
			typeof(Style), typeof(RangeAxis), new PropertyMetadata(null, OnMinorTickMarkStyleChanged));

		private static void OnMinorTickMarkStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((RangeAxis)d).OnMinorTickMarkStyleChanged((Style)e.OldValue, (Style)e.NewValue);
		}

		private void OnMinorTickMarkStyleChanged(Style oldValue, Style newValue)
		{
			if (this.AxisPane != null)
				this.AxisPane.DrawTickMarks();
		}

		#endregion Dependency Property

		/// <summary>
		/// Gets/sets the default style to be used for the <see cref="RangeAxis"/> 
		/// <see cref="Tick"/> marks.
		/// <para></para>
		/// The <see cref="Mark.Unit"/> property on the <see cref="Style"/> specifies
		/// the unit at which the Tick marks are displayed.
		/// </summary>
		public Style MinorTickMarkStyle
		{
			get
			{
				return (Style)this.GetValue(MinorTickMarkStyleProperty);
			}
			set
			{
				this.SetValue(MinorTickMarkStyleProperty, value);
			}
		}
		#endregion MinorTickMarkStyle

		#region AxisPaneStyle

		#region Dependency Property

		/// <summary>
		/// Identifies the <see cref="AxisPaneStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AxisPaneStyleProperty = DependencyProperty.Register("AxisPaneStyle",
			typeof(Style), typeof(RangeAxis), new PropertyMetadata(null, OnAxisPaneStyleChanged));

		private static void OnAxisPaneStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((RangeAxis)d).OnAxisPaneStyleChanged((Style)e.OldValue, (Style)e.NewValue);
		}

		/// <summary>
		/// A null style clears the local value so the pane falls back to its default style instead
		/// of being given a null Style.
		/// </summary>
		private void OnAxisPaneStyleChanged(Style oldValue, Style newValue)
		{
			if (this.AxisPane != null)
			{
				if (newValue != null)
				{
					this.AxisPane.Style = newValue;
				}
				else
				{
					this.AxisPane.ClearValue(FrameworkElement.StyleProperty);
				}
			}
		}

		#endregion Dependency Property

		/// <summary>
		/// Gets or sets the <see cref="RangeAxis"/> pane <see cref="Style"/>.
		/// </summary>
		/// <remarks>
		/// <para>The pane are basically a rectangles that represent a range to which we 
		/// want to set to a different color than the rest of the <see cref="TimelineAxis"/>.</para>
		/// <para>The <see cref="TimelineAxis"/> holds a collection of <see cref="AxisPane"/>s</para>.
		/// <para></para>
		/// For example backgrounds, weekend highlighting and other visual effects are
		/// acheived by setting panes on the <see cref="TimelineAxis"/>.
		/// </remarks>
		public Style AxisPaneStyle
		{
			get
			{
				return (Style)(this.GetValue(RangeAxis.AxisPaneStyleProperty));
			}
			set
			{
				this.SetValue(RangeAxis.AxisPaneStyleProperty, value);
			}
		}
		#endregion AxisPaneStyle

		#region ShowLabels

		#region Dependency Property

		/// <summary>
		/// Identifies the <see cref="ShowLabels"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ShowLabelsProperty = DependencyProperty.Register("ShowLabels",
			typeof(bool), typeof(RangeAxis), new PropertyMetadata(true, OnShowLabelsChanged));

		private static void OnShowLabelsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((RangeAxis)d).OnShowLabelsChanged((bool)e.OldValue, (bool)e.NewValue);
		}

		/// <summary>
		/// Only labels are redrawn; tick marks do not depend on this flag.
		/// </summary>
		private void OnShowLabelsChanged(bool oldValue, bool newValue)
		{
			if (this.AxisPane != null)
				this.AxisPane.DrawLabels();
		}


		#endregion Dependency Property

		/// <summary>
		/// Gets/sets whether to show Axis Labels. If <c>false</c> the labels are hidden.
		/// </summary>

		public bool ShowLabels
		{
			get
			{
				return (bool)this.GetValue(ShowLabelsProperty);
			}
			set
			{
				this.SetValue(ShowLabelsProperty, value);
			}
		}
		#endregion ShowLabels

		#region LabelStyle
		#region Dependency Property

		/// <summary>
		/// Identifies the <see cref="LabelStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelStyleProperty = DependencyProperty.Register("LabelStyle",
			typeof(Style), typeof(RangeAxis), new PropertyMetadata(null, OnLabelStyleChanged));

		private static void OnLabelStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((RangeAxis)d).OnLabelStyleChanged((Style)e.OldValue, (Style)e.NewValue);
		}

		/// <summary>
		/// A new label style rearranges the whole axis, because the style is applied to labels as
		/// they are created in SetLabelProperties.
		/// </summary>
		private void OnLabelStyleChanged(Style oldValue, Style newValue)
		{
			if (this.Timeline != null && 
				this.Timeline.Series != null)
				this.ArrangeElements();
		}

		#endregion Dependency Property
		/// <summary>
		/// Gets or sets the label <see cref="Style"/>.
		/// </summary>
		public Style LabelStyle
		{
			get
			{
				return (Style)this.GetValue(LabelStyleProperty);
			}
			set
			{
				this.SetValue(LabelStyleProperty, value);
			}
		}
		#endregion LabelStyle

		#region PaneStyle
		#region Dependency Property

		/// <summary>
		/// Identifies the <see cref="PaneStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty PaneStyleProperty = DependencyProperty.Register("PaneStyle",
			typeof(Style), typeof(RangeAxis), new PropertyMetadata(null, OnPaneStyleChanged));

		private static void OnPaneStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((RangeAxis)d).OnPaneStyleChanged((Style)e.OldValue, (Style)e.NewValue);
		}

		/// <summary>
		/// This style targets the inner Pane of the AxisPane, while AxisPaneStyle targets the
		/// AxisPane itself; with no template or no inner pane, the change is only stored.
		/// </summary>
		private void OnPaneStyleChanged(Style oldValue, Style newValue)
		{
			if (this.AxisPane != null && this.AxisPane.Pane != null)
			{
				if (newValue != null)
				{
					this.AxisPane.Pane.Style = newValue;
				}
				else
				{
					this.AxisPane.Pane.ClearValue(FrameworkElement.StyleProperty);
				}
			}
		}

		#endregion Dependency Property

		/// <summary>
		/// Gets or sets the pane <see cref="Style"/>.
		/// </summary>
		public Style PaneStyle
		{
			get
			{
				return (Style)this.GetValue(PaneStyleProperty);
			}
			set
			{
				this.SetValue(PaneStyleProperty, value);
			}
		}
		#endregion PaneStyle

		#endregion Public Properties/Methods

		#region Internal Properties/Methods

		#region Timeline

		private XamTimeline _timeline;

		/// <summary>
		/// Null until the axis is attached to a timeline; every callback that rearranges checks it
		/// first.
		/// </summary>
		internal XamTimeline Timeline
		{
			get
			{
				return this._timeline;
			}
			set
			{
				this._timeline = value;
			}
		}
		#endregion Timeline

		#region AxisPane

		private AxisPane _axisPane;

		/// <summary>
		/// The associated <see cref="AxisPane"/>.
		/// </summary>
		internal AxisPane AxisPane
		{
			get
			{
				return this._axisPane;
			}
			set
			{
				this._axisPane = value;
			}
		}
		#endregion AxisPane

		#region VisibleEntries

		private List<EventEntry> _visibleEntries;

		internal List<EventEntry> VisibleEntries
		{
			get
			{
				return this._visibleEntries;
			}
			set
			{
				this._visibleEntries = value;
			}
		}

		#endregion VisibleEntries

		#region IsValid
		/// <summary>
		/// Checks if all the required parameters for the <see cref="RangeAxis"/> are set.
		/// </summary>
		internal bool IsValid
		{
			// TickMarksPanel skips arranging when this is false. A zero size or an empty window,
			// such as 10 to 10, would put a zero in the divisor of the position formulas.
			get
			{
				return
					this.Visibility == Visibility.Visible &&
					this.SizeInPixels > 0 &&
					this.WindowMinimum < this.WindowMaximum;
			}
		}
		#endregion IsValid

		#region SizeInPixels

		private double _sizeInPixels;

		/// <summary>
		/// For a TimelineAxis this is ActualWidth divided by ScrollScale, so it can exceed the
		/// control width when zoomed in.
		/// </summary>
		internal double SizeInPixels
		{
			get
			{
				return this._sizeInPixels;
			}
			set
			{
				this._sizeInPixels = value;
			}
		}
		#endregion SizeInPixels

		#region OnApplyTemplate

		/// <summary>
		/// Invoked whenever application code or internal processes (such as a rebuilding layout 
		/// pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest 
		/// terms, this means the method is called just before a UI element 
		/// displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// The base call comes first so the template is in place before its parts are looked
			// up.
			base.OnApplyTemplate();

			// If the template has no part with this name, AxisPane stays null and all redraw
			// callbacks above do nothing.
			this.AxisPane = this.GetTemplateChild(RangeAxis.AxisPaneElementName) as AxisPane;

			if (this.AxisPane != null)
			{
				// Gives the pane its back reference to the axis before any style is applied.
				this.AxisPane.Axis = this;
				// AxisPaneStyle may have been set before the template existed, when its change
				// callback had no pane to reach, so it is applied here. A null value leaves the
				// pane's default style.
				if (this.AxisPaneStyle != null)
				{
					this.AxisPane.Style = this.AxisPaneStyle;
				}
			}
		}
		#endregion OnApplyTemplate

		#region SetDataTypeInfo
		/// <summary>
		/// Passes info to the axis label that are dependent on the type of data in the underlying axis
		/// This is necessary for the axis label to do necessary data type specific formatting.
		/// </summary>
		/// <param name="axisLabel"></param> 
		protected internal virtual void SetDataTypeInfo(AxisLabel axisLabel)
		{
			// Derived axes can override this to pass further type-specific details to the label.
			axisLabel.DataType = this.DataType;
		}
		#endregion SetDataTypeInfo

		#region SetLabelProperties
		internal void SetLabelProperties(AxisLabel label, object dataContext)
		{
			// A null LabelStyle leaves whatever style the label already has, rather than clearing
			// it.
			if (this.LabelStyle != null)
			{
				label.Style = this.LabelStyle;
			}
			label.DataContext = dataContext;

			// Formatting runs last, after the style and data context are in place.
			label.SetFormatting(this);
		}
		#endregion SetLabelProperties

		#region GetMajorTickMarkIntervals
		internal IEnumerable<double> GetMajorTickMarkIntervals()
		{
			// A throwaway Mark is created only so the style's setters can resolve the Unit value.
			Mark majorTickMark = new Mark();
			
			if (this.MajorTickMarkStyle != null)
			{
				majorTickMark.Style = this.MajorTickMarkStyle;
			}

			// A Unit of 0 counts as unset. For example, a style with Unit 5 gives steps of 5, and
			// with no Unit an ActualUnit of 10 gives steps of 10.
			double interval = majorTickMark.Unit != 0 ? majorTickMark.Unit : this.ActualUnit;

			return GetIntervals(interval);
		}
		#endregion GetMajorTickMarkIntervals

		#region GetMinorTickMarkIntervals
		internal IEnumerable<double> GetMinorTickMarkIntervals()
		{
			Mark minorTickMark = new Mark();
			if (this.MinorTickMarkStyle != null)
			{
				minorTickMark.Style = this.MinorTickMarkStyle;
			}

			// Without a style Unit the minor step is half the major one, for example 5 when
			// ActualUnit is 10.
			double interval = minorTickMark.Unit != 0 ?
				minorTickMark.Unit :
				this.ActualUnit / 2;

			return GetIntervals(interval);
		}
		#endregion GetMinorTickMarkIntervals

		#region GetLabelIntervals
		internal IEnumerable<double> GetLabelIntervals()
		{
			// Labels use the major tick positions, so there is one label per major tick.
			return this.GetMajorTickMarkIntervals();
		}
		#endregion GetLabelIntervals
		#endregion Internal Properties/Methods
		#region Abstract Methods
		#region GetPixelValue

		/// <summary>
		/// Returns the event value corresponding to the specified pixel position.
		/// </summary>
		/// <param name="pixelPosition">Position in pixels.</param>
		/// <returns>Event value</returns>
		public abstract double GetPixelValue(double pixelPosition);

		#endregion GetPixelValue

		#region GetWindowBasedPixelValue

		/// <summary>
		/// Returns the event value corresponding to the specified pixel position in a window based axis.
		/// <para></para>
		/// Window based axis can have scaling applied to it. To convert the value to a pixel position
		/// on un-windowed axis you can use the GetPixelValue method.
		/// </summary>
		/// <param name="pixelPosition"></param>
		/// <returns></returns>
		/// <seealso cref="RangeAxis.GetPixelValue"/>
		public abstract double GetWindowBasedPixelValue(double pixelPosition);
		#endregion GetWindowBasedPixelValue

		#region GetPosition
		/// <summary>
		/// Get the pixel position corresponding to the specified event value.
		/// </summary>
		/// <param name="valuePosition">Event value</param>
		/// <returns>Pixel position.</returns>
		public abstract double GetPosition(double valuePosition);
		#endregion GetPosition

		#region GetWindowBasedPosition

		/// <summary>
		/// Returns the pixel position corresponding to the specified event value in a window
		/// based axis.
		/// <para></para>
		/// Window based axis can have scaling applied to it. To convert the value to a pixel position
		/// on un-windowed axis you can use the GetPosition method.
		/// </summary>
		/// <param name="valuePosition"></param>
		/// <returns></returns>
		/// <seealso cref="RangeAxis.GetPosition"/>
		public abstract double GetWindowBasedPosition(double valuePosition);
		#endregion GetWindowBasedPosition

		#region GetIntervals

		/// <summary>
		/// Returns the axis values spaced by the given step; callers pass the major or minor step.
		/// </summary>
		internal abstract IEnumerable<double> GetIntervals(double interval);
		#endregion GetIntervals

		#endregion Abstract Methods

		/// <summary>
		/// Shared change callback that derived classes can register for their own properties; it
		/// forwards to the instance overload.
		/// </summary>
		protected internal static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as RangeAxis).OnPropertyChanged(e);
		}

		/// <summary>
		/// By default any change rearranges the whole timeline; before the axis is attached,
		/// nothing happens.
		/// </summary>
		internal protected virtual void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			if (this.Timeline != null)
			{
				this.Timeline.ArrangeElements();
			}
		}
	} 
	#endregion RangeAxis Class
}
