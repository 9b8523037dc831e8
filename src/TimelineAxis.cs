/*
 * Maps numeric axis values to pixel positions for a timeline and keeps that mapping in step with
 * its size, scroll settings and owning Timeline. Calculate drives the core path: subclasses set
 * limits through SetMinMax, the series range is padded and rounded to an interval that subclasses
 * choose, and ScrollScale and ScrollPosition then cut a visible window out of that full range. Two
 * pairs of conversion methods use either the full InternalMinimum–InternalMaximum range or the
 * WindowMinimum–WindowMaximum window, with SizeInPixels as the virtual width of the whole range.
 * Property callbacks ask the Timeline, its Scene or the stripes to re-arrange or redraw, and
 * several skip their work while SuspendPropertyUpdates is set or the Timeline is not initialized.
 * OnApplyTemplate must run before UpdateThumb can place the AxisThumb, which it creates and adds
 * to the templated canvas.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using System.ComponentModel.Design;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Represents the abstract properties for a timeline axis.
    /// </summary>
	[TemplatePart(Name = ThumbCanvasElementName, Type = typeof(Canvas))]
	[StyleTypedProperty(Property = "MajorGridLineStyle", StyleTargetType = typeof(Mark))]
    [StyleTypedProperty(Property = "MinorGridLineStyle", StyleTargetType = typeof(Mark))]
    [StyleTypedProperty(Property = "ThumbStyle", StyleTargetType = typeof(AxisThumb))]
    public abstract class TimelineAxis : RangeAxis
    {
        #region Constants
        /// <summary>
        /// Has to match the name of the Canvas in the control template; OnApplyTemplate looks it up
        /// by this name and RootCanvas stays null without it.
        /// </summary>
        private const string ThumbCanvasElementName = "ThumbCanvasElement";

        /// <summary>
        /// The maximum number of interval marks to draw on the axis.
        /// </summary>
        protected const double MaximumAxisIntervals = 8d;
        #endregion Constants

        #region Members
        private Canvas _rootCanvas;
		private AxisThumb _thumb;
        private bool _suspendPropertyUpdates;
        /// <summary>
        /// The internal pair holds the full rounded range of the axis, while the window pair holds
        /// the slice of it that the current scroll scale and position make visible.
        /// </summary>
        private double _internalMinimum;
        private double _internalMaximum;
        private double _windowMinimum;
        private double _windowMaximum;
        /// <summary>
        /// Set from Unit at the start of Calculate, then possibly replaced by a subclass in
        /// CalculateActualUnit.
        /// </summary>
        private double _actualUnit;
        #endregion Members

        #region Abstract Methods
        /// <summary>
        /// Subclasses supply the range used when there is no data, the initial limits, the auto
        /// interval used for rounding, the selected time that positions the thumb, and the stripe
        /// drawing.
        /// </summary>
        internal abstract DataRange GetEmptyAxisRange();
		internal protected abstract void SetMinMax();
		protected abstract double DetermineAutoInterval(double minimum, double maximum);
        internal abstract double SelectedTimeValue { get; set; }
        internal abstract void DrawStripes();
        #endregion Abstract Methods

        #region Custom
        /// <summary>
        /// When false, the window always equals the full range and SizeInPixels equals ActualWidth,
        /// so the window-based conversions fall back to the plain ones.
        /// </summary>
        private bool _scrollEnabled = true;
        #endregion Custom

		#region Construction
		/// <summary>
        /// Constructs the axis.
		/// </summary>
		protected TimelineAxis()
		{
			// Sets the default style key to the base type, so every subclass looks up the
			// TimelineAxis style unless it sets its own key.
			this.DefaultStyleKey = typeof(TimelineAxis);
			// Resizing changes SizeInPixels, so every size change recalculates it and re-arranges
			// the timeline.
			this.SizeChanged += new SizeChangedEventHandler( Axis_SizeChanged );
            // Assigning a new collection runs OnStripesChanged, which subscribes to its changes,
            // so groups added later get this axis as their owner.
            Stripes = new ObservableCollection<StripeGroup>();
            // Binds InnerVisibility to this control's own Visibility, so a change to Visibility
            // reaches OnInnerVisibilityChanged even though Visibility has no callback here.
            this.SetBinding(InnerVisibilityProperty, new Binding("Visibility") { Source = this });
		}
		#endregion //Construction

		#region Properties

        #region AutoRange

        /// <summary>
        /// Identifies the <see cref="AutoRange"/> dependency property
        /// </summary>
        public static readonly DependencyProperty AutoRangeProperty = DependencyProperty.Register("AutoRange", typeof(bool), typeof(TimelineAxis), new PropertyMetadata(true, OnAutoRangeChanged));

        /// <summary>
        /// Gets or sets the auto range.
        /// </summary>
        /// <value>The auto range.</value>
        public bool AutoRange
        {
            get
            {
                return (bool)GetValue(AutoRangeProperty);
            }
            set
            {
                SetValue(AutoRangeProperty, value);
            }
        }

        private static void OnAutoRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineAxis)d).OnAutoRangeChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        /// <summary>
        /// Turning AutoRange on or off changes how FindRoundedMinimum and FindRoundedMaximum pick
        /// the limits, so the whole timeline is re-arranged.
        /// </summary>
        private void OnAutoRangeChanged(bool oldValue, bool newValue)
        {
            if (Timeline != null)
            {
               Timeline.ArrangeElements();
            }
        }

        #endregion //AutoRange

        #region ScrollScale

        /// <summary>
        /// Identifies the ScrollScale dependency property
        /// </summary>
        public static readonly DependencyProperty ScrollScaleProperty = DependencyProperty.Register("ScrollScale", typeof(double), typeof(TimelineAxis), new PropertyMetadata(1d, OnScrollScaleChanged));

        /// <summary>
        /// Gets or sets the factor of how many pixels are visible on the axis.
        /// </summary>
        public double ScrollScale
        {
            get
            {
                return (double)GetValue(ScrollScaleProperty);
            }
            set
            {
                SetValue(ScrollScaleProperty, value);
            }
        }

        private static void OnScrollScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineAxis)d).OnScrollScaleChanged((double)e.OldValue, (double)e.NewValue);
        }

        private void OnScrollScaleChanged(double oldValue, double newValue)
        {
            // Recomputed before the suspend check, because SizeInPixels must always follow
            // ScrollScale: with ActualWidth 800 and ScrollScale 0.5 it becomes 1600.
            CalculateSizeInPixels();

            if (SuspendPropertyUpdates)
			{
				return;
			}

			// Before the Timeline is initialized no layout exists to update; the values are still
			// read by the next Calculate.
			if (Timeline != null && Timeline.Initialized)
			{
				Timeline.Scene.ArrangeElements();

                // Initialized is cleared around the zoombar sync, so the handlers here that test
                // Timeline.Initialized skip any work triggered while the zoombar range is brought
                // in line with the new scale and position.
                Timeline.Initialized = false;
                Timeline.Zoombar.Range.FromScaleScroll(ScrollScale, ScrollPosition);
                Timeline.Initialized = true;
			}
        }

        #endregion //ScrollScale

        #region ScrollPosition

        /// <summary>
        /// Identifies the ScrollPosition dependency property
        /// </summary>
        public static readonly DependencyProperty ScrollPositionProperty = DependencyProperty.Register("ScrollPosition", typeof(double), typeof(TimelineAxis), new PropertyMetadata(0d, OnScrollPositionChanged));

        /// <summary>
        /// Gets or sets the relative start position from where the axis should start displaying its range.
        /// </summary>
        public double ScrollPosition
        {
            get
            {
                return (double)GetValue(ScrollPositionProperty);
            }
            set
            {
                SetValue(ScrollPositionProperty, value);
            }
        }

        private static void OnScrollPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineAxis)d).OnScrollPositionChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        /// Same steps as the scale handler, except that SizeInPixels does not depend on the
        /// position and is not recomputed.
        /// </summary>
        private void OnScrollPositionChanged(double oldValue, double newValue)
        {
            if (SuspendPropertyUpdates)
			{
				return;
			}

            if (Timeline != null && Timeline.Initialized)
			{
				Timeline.Scene.ArrangeElements();

                Timeline.Initialized = false;
                Timeline.Zoombar.Range.FromScaleScroll(ScrollScale, ScrollPosition);
                Timeline.Initialized = true;
			}
        }

        #endregion //ScrollPosition

        #region Unit

        /// <summary>
        /// Identifies the Unit dependency property
        /// </summary>
        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(double), typeof(TimelineAxis), new PropertyMetadata(0d, OnUnitChanged));

        /// <summary>
        /// Gets or sets the unit used in calculating the timeline's mark position.
        /// This will determine the spacing between the timeline's tick marks.
        /// </summary>
        public double Unit
        {
            get
            {
                return (double)GetValue(UnitProperty);
            }
            set
            {
                SetValue(UnitProperty, value);
            }
        }

        private static void OnUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineAxis)d).OnUnitChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        /// Unit is copied into ActualUnit by Calculate, so a full re-arrange is what makes the new
        /// spacing visible.
        /// </summary>
        private void OnUnitChanged(double oldValue, double newValue)
        {
            if (Timeline != null)
            {
                Timeline.ArrangeElements();
            }
        }

        #endregion //Unit

        #region ShowMajorGridLine

        /// <summary>
        /// Identifies the ShowMajorGridLines dependency property
        /// </summary>
        public static readonly DependencyProperty ShowMajorGridLinesProperty = DependencyProperty.Register("ShowMajorGridLines", typeof(bool), typeof(TimelineAxis), new PropertyMetadata(false, OnShowMajorGridLinesChanged));

        /// <summary>
        /// Gets or sets if the major grid lines should be displayed
        /// </summary>
        public bool ShowMajorGridLines
        {
            get
            {
                return (bool)GetValue(ShowMajorGridLinesProperty);
            }
            set
            {
                SetValue(ShowMajorGridLinesProperty, value);
            }
        }

        private static void OnShowMajorGridLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineAxis)d).OnShowMajorGridLinesChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        /// <summary>
        /// Grid lines are drawn by the Scene, so the axis only asks it to redraw; nothing happens
        /// before the Timeline and its Scene exist.
        /// </summary>
        private void OnShowMajorGridLinesChanged(bool oldValue, bool newValue)
        {
            if (Timeline != null)
            {
                if (Timeline.Scene != null)
                {
            	  Timeline.Scene.DrawGridLines();
                }
               
            }
        }

        #endregion ShowMajorGridLine

        #region MajorGridLineStyle

        /// <summary>
        /// Identifies the MajorGridLineStyle dependency property
        /// </summary>
        public static readonly DependencyProperty MajorGridLineStyleProperty = DependencyProperty.Register("MajorGridLineStyle", typeof(Style), typeof(TimelineAxis), new PropertyMetadata(null, OnMajorGridLineStyleChanged));

        /// <summary>
        /// Gets or sets the Style that is applied to all the major grid lines
        /// </summary>
        [TypeConverter(typeof(System.Windows.StyleConverter))]
        public Style MajorGridLineStyle
        {
            get
            {
                return (Style)GetValue(MajorGridLineStyleProperty);
            }
            set
            {
                SetValue(MajorGridLineStyleProperty, value);
            }
        }

        private static void OnMajorGridLineStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            ((TimelineAxis)d).OnMajorGridLineStyleChanged((Style)e.OldValue, (Style)e.NewValue);


        }

        /// <summary>
        /// A new style takes effect only through a full grid-line redraw by the Scene.
        /// </summary>
        private void OnMajorGridLineStyleChanged(Style oldValue, Style newValue)
        {
            if (Timeline != null)
            {
                if (Timeline.Scene != null)
                {
            		Timeline.Scene.DrawGridLines();
                }
               
            }
        }

        #endregion MajorGridLineStyle

        #region ShowMinorGridLines

        /// <summary>
        /// Identifies the ShowMinorGridLines dependency property
        /// </summary>
        public static readonly DependencyProperty ShowMinorGridLinesProperty = DependencyProperty.Register("ShowMinorGridLines", typeof(bool), typeof(TimelineAxis), new PropertyMetadata(false, OnShowMinorGridLinesChanged));

        /// <summary>
        /// Gets or sets if the minor grid lines should be displayed
        /// </summary>
        public bool ShowMinorGridLines
        {

            get
            {
                return (bool)GetValue(ShowMinorGridLinesProperty);

            }
            set
            {

                SetValue(ShowMinorGridLinesProperty, value);

            }
        }

        private static void OnShowMinorGridLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineAxis)d).OnShowMinorGridLinesChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        /// <summary>
        /// Handled exactly as the major grid-line switch; the Scene decides which lines to draw.
        /// </summary>
        private void OnShowMinorGridLinesChanged(bool oldValue, bool newValue)
        {
            if (Timeline != null)
            {
                if (Timeline.Scene != null)
                {
                	Timeline.Scene.DrawGridLines();
                }
               
            }
        }

        #endregion ShowMinorGridLines

        #region MinorGridLineStyle

        /// <summary>
        /// Identifies the MinorGridLineStyle dependency property
        /// </summary>
        public static readonly DependencyProperty MinorGridLineStyleProperty = DependencyProperty.Register("MinorGridLineStyle", typeof(Style), typeof(TimelineAxis), new PropertyMetadata(null, OnMinorGridLineStyleChanged));

        /// <summary>
        /// Gets or sets the Style that is applied to all the minor grid lines
        /// </summary>
        [TypeConverter(typeof(System.Windows.StyleConverter))]
        public Style MinorGridLineStyle
        {
            get
            {
                return (Style)GetValue(MinorGridLineStyleProperty);
            }
            set
            {
                SetValue(MinorGridLineStyleProperty, value);
            }
        }

        private static void OnMinorGridLineStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            ((TimelineAxis)d).OnMinorGridLineStyleChanged((Style)e.OldValue, (Style)e.NewValue);


        }

        /// <summary>
        /// Redrawing all grid lines applies the new minor style.
        /// </summary>
        private void OnMinorGridLineStyleChanged(Style oldValue, Style newValue)
        {
            if (Timeline != null)
            {
                if (Timeline.Scene != null)
                {
                	Timeline.Scene.DrawGridLines();
                }
               
            }
        }

        #endregion MinorGridLineStyle

        #region ShowThumb

        /// <summary>
        /// Identifies the ShowThumb dependency property
        /// </summary>
        public static readonly DependencyProperty ShowThumbProperty = DependencyProperty.Register("ShowThumb", typeof(bool), typeof(TimelineAxis), new PropertyMetadata(true, OnShowThumbPropertyChanged));

        /// <summary>
        /// Sets the property value to decide if the thumb is visible or not
        /// </summary>
        public bool ShowThumb
        {
            get
            {
                return (bool)GetValue(ShowThumbProperty);
            }
            set
            {
                SetValue(ShowThumbProperty, value);
            }
        }

        private static void OnShowThumbPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as TimelineAxis).OnShowThumbPropertyChanged(e);
		}

        /// <summary>
        /// Before the Timeline is initialized the thumb is placed by OnApplyTemplate instead, which
        /// calls UpdateThumb itself.
        /// </summary>
        private void OnShowThumbPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			if (SuspendPropertyUpdates)
			{
				return;
			}

			if (Timeline != null && Timeline.Initialized)
			{
            	UpdateThumb();
			}
		}

        #endregion //ShowThumb

        #region ThumbStyle

        /// <summary>
        /// Identifies the ThumbStyle dependency property
        /// </summary>
        public static readonly DependencyProperty ThumbStyleProperty = DependencyProperty.Register("ThumbStyle", typeof(Style), typeof(TimelineAxis), new PropertyMetadata(null, OnThumbStyleChanged));

        /// <summary>
        /// Gets or sets the Style that is applied to the axis thumb
        /// </summary>
        [TypeConverter(typeof(System.Windows.StyleConverter))]
        public Style ThumbStyle
        {
            get
            {
                return (Style)GetValue(ThumbStyleProperty);
            }
            set
            {
                SetValue(ThumbStyleProperty, value);
            }
        }

        private static void OnThumbStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineAxis)d).OnThumbStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        /// <summary>
        /// A null style clears the local value so the thumb falls back to its default style instead
        /// of having a null style set on it.
        /// </summary>
        private void OnThumbStyleChanged(Style oldValue, Style newValue)
        {
            if (Thumb != null)
            {
                if (newValue != null)
                {
                    Thumb.Style = newValue;
                }
                else
                {
                    Thumb.ClearValue(AxisThumb.StyleProperty);
                }
            }
        }

        #endregion //ThumbStyle

        #region Stripes

        /// <summary>
        /// Identifies the Stripes dependency property
        /// </summary>
        public static readonly DependencyProperty StripesProperty = DependencyProperty.Register("Stripes", typeof(ObservableCollection<StripeGroup>), typeof(TimelineAxis), new PropertyMetadata(null, OnStripesChanged));

        /// <summary>
        /// Gets or sets the StripeGroup objects for this axis
        /// </summary>
        public ObservableCollection<StripeGroup> Stripes
        {
            get
            {
                return (ObservableCollection<StripeGroup>)GetValue(StripesProperty);
            }
            set
            {
                SetValue(StripesProperty, value);
            }
        }

        private static void OnStripesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineAxis)d).OnStripesChanged((ObservableCollection<StripeGroup>)e.OldValue, (ObservableCollection<StripeGroup>)e.NewValue);
        }

        /// <summary>
        /// The old collection is detached first so its later changes stop redrawing this axis; each
        /// group already in the new collection is given this axis as owner before anything is
        /// drawn.
        /// </summary>
        private void OnStripesChanged(ObservableCollection<StripeGroup> oldValue, ObservableCollection<StripeGroup> newValue)
        {
            if (oldValue != null)
            {
                oldValue.CollectionChanged -= new NotifyCollectionChangedEventHandler(Stripes_CollectionChanged);
            }

            if (newValue != null)
            {
                foreach (StripeGroup group in newValue)
                {
                    group.Axis = this;
                }
                newValue.CollectionChanged += new NotifyCollectionChangedEventHandler(Stripes_CollectionChanged);
            }

            if (Timeline != null && Timeline.Initialized)
            {
               DrawStripes();
            }
        }

        /// <summary>
        /// Owners are set for added or replaced groups even while updates are suspended or the
        /// Timeline is not ready, so groups never miss their axis; only the redraw is skipped.
        /// </summary>
        private void Stripes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
            {
               foreach (StripeGroup group in e.NewItems)
               {
                  group.Axis = this;
               }
            }

            if (SuspendPropertyUpdates || Timeline == null || !Timeline.Initialized)
			{
				return;
			}

            DrawStripes();
        }

        #endregion //Stripes

        #region RootCanvas

        internal Canvas RootCanvas
        {
            get
            {
                return _rootCanvas;
            }
            set
            {
                _rootCanvas = value;
            }
        }

        #endregion //RootCanvas

        #region Thumb

        internal AxisThumb Thumb
        {
            get
            {
                return _thumb;
            }
            set
            {
                _thumb = value;
            }
        }

        #endregion //Thumb

        #region InnerVisibility

        /// <summary>
        /// Identifies the InnerVisibility dependency property
        /// </summary>
        internal static readonly DependencyProperty InnerVisibilityProperty = DependencyProperty.Register("InnerVisibility", typeof(Visibility), typeof(TimelineAxis), new PropertyMetadata(Visibility.Visible, OnInnerVisibilityChanged));

        internal Visibility InnerVisibility
        {
            get
            {
                return (Visibility)GetValue(InnerVisibilityProperty);
            }
            set
            {
                SetValue(InnerVisibilityProperty, value);
            }
        }

        private static void OnInnerVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineAxis)d).OnInnerVisibilityChanged((Visibility)e.OldValue, (Visibility)e.NewValue);
        }

        /// <summary>
        /// Without a Timeline and Scene there is nothing to show or clear; values other than
        /// Visible and Collapsed do nothing.
        /// </summary>
        private void OnInnerVisibilityChanged(Visibility oldValue, Visibility newValue)
        {
            if (Timeline == null || Timeline.Scene == null)
            {
                return;
            }

            switch (newValue)
            {
                case Visibility.Visible:
                    // The Scene and preview axis are arranged and the layout is forced to update
                    // before the details are arranged, so the details see the new sizes.
                    Timeline.Scene.ArrangeElements();
                    Timeline.PreviewAxis.ArrangeElements();
                    Timeline.Scene.UpdateLayout();
                    Timeline.ArrangeDetails();
                    break;

                case Visibility.Collapsed:
                    // On collapse the details are re-arranged and the grid lines and event titles
                    // drawn for this axis are cleared, since they would otherwise stay on screen.
                    Timeline.ArrangeDetails();
                    Timeline.Scene.ClearGridLines();
                    Timeline.Scene.ClearEventTitles();
                    break;
            }

        }

        #endregion
        #endregion //Properties

        #region Custom Properties

        internal bool ScrollEnabled
        {
            get { return _scrollEnabled; }
            set { _scrollEnabled = value; }
        }

        /// <summary>
        /// When true, the ScrollScale, ScrollPosition and ShowThumb handlers and the stripe
        /// collection handler skip their layout work; callers set it to batch several changes.
        /// </summary>
        internal bool SuspendPropertyUpdates
        {
            get { return _suspendPropertyUpdates; }
            set { _suspendPropertyUpdates = value; }
        }

        internal double InternalMinimum
        {
            get { return _internalMinimum; }
            set { _internalMinimum = value; }
        }

        internal double InternalMaximum
        {
            get { return _internalMaximum; }
            set { _internalMaximum = value; }
        }

        internal override double WindowMinimum
        {
            get { return _windowMinimum; }
            set { _windowMinimum = value; }
        }

        internal override double WindowMaximum
        {
            get { return _windowMaximum; }
            set { _windowMaximum = value; }
        }

        /// <summary>
        /// The actual unit calculated based on the current Unit.
    	/// </summary>
        public override double ActualUnit
        {
            get { return _actualUnit; }
            protected internal set { _actualUnit = value; }
        }

        #endregion //Custom Properties

        #region Methods

        public override double GetPixelValue(double pixelPosition)
        {
            // Inverse of GetPosition over the full range: with InternalMinimum 0, InternalMaximum
            // 100 and SizeInPixels 1600, pixel 800 gives 50.
            return (pixelPosition * (InternalMaximum - InternalMinimum) / SizeInPixels) + InternalMinimum;
        }

        public override double GetWindowBasedPixelValue(double pixelPosition)
        {
            if (!ScrollEnabled)
            {
                return GetPixelValue(pixelPosition);
            }

            // Inverse of GetWindowBasedPosition: with window 20 to 70, SizeInPixels 1600 and
            // ScrollScale 0.5, pixel 400 gives 400 × 50 / 800 + 20 = 45.
            return ((pixelPosition * (WindowMaximum - WindowMinimum)) / (SizeInPixels * ScrollScale)) + WindowMinimum;
        }

        public override double GetPosition(double valuePosition)
        {
            // Linear map of the full range onto SizeInPixels, measured from InternalMinimum; when
            // the range is zero the division yields infinity or NaN.
            return SizeInPixels / (InternalMaximum - InternalMinimum) * (valuePosition - InternalMinimum);
        }

        public override double GetWindowBasedPosition(double valuePosition)
        {
            if (!ScrollEnabled)
            {
                return GetPosition(valuePosition);
            }

            // SizeInPixels × ScrollScale equals ActualWidth, so the window is spread across the
            // visible width: window 20 to 70, SizeInPixels 1600 and scale 0.5 put value 45 at 800
            // / 50 × 25 = 400.
            return ((SizeInPixels * ScrollScale) / (WindowMaximum - WindowMinimum)) * (valuePosition - WindowMinimum);
        }

        internal bool IsPointVisible(double valuePosition)
        {
            // Checks against ActualWidth, the visible width, with both edges counted as visible.
            double position = GetWindowBasedPosition(valuePosition);

            // Be sure it's not out of the range of the axie first.
            if (position >= 0 && position <= ActualWidth)
            {
                return true;
            }

            return false;
        }

        internal override void ArrangeElements()
        {
            // The range and window must be recalculated first, because the series' visible-entry
            // data and the axis pane both read the new window.
            Calculate();

            if (Timeline.Series != null)
            {
                Timeline.Series.UpdateVisibleEntriesData();
            }

            if (AxisPane != null)
            {
                AxisPane.ArrangeElements();
            }
        }

        /// <summary>
        /// Calculates required information for an axis to display values.
        /// </summary>
        internal void Calculate()
        {
            // Subclasses set their limits before the data range is read, and FindRoundedMinimum
            // and FindRoundedMaximum return InternalMinimum and InternalMaximum unchanged when
            // AutoRange is off.
            SetMinMax();

            // The base CalculateActualUnit does nothing, so ActualUnit equals Unit unless a
            // subclass overrides it.
            ActualUnit = Unit;

            double range;
            double scale;
            // With no series an inverted range from double.MaxValue to double.MinValue is used; an
            // empty range takes the subclass's empty-axis range without padding, any other is
            // padded by CalculateRounding.
            DataRange dataRange = Timeline.Series == null ? new DataRange(double.MaxValue, double.MinValue) : Timeline.Series.Range;
            if (dataRange.IsEmpty)
            {
                dataRange = GetEmptyAxisRange();
            }
            else
            {
                dataRange = CalculateRounding(dataRange);
            }
            SetRoundValues(dataRange);

            if (ScrollEnabled)
            {
                range = InternalMaximum - InternalMinimum;
                scale = range * ScrollScale;

                // ScrollPosition runs from 0 to 1 across the scrollable part: with range 0 to 100,
                // ScrollScale 0.5 and ScrollPosition 0.4 the window starts at 100 × (0.4 − 0.2) =
                // 20 and ends at 70, and position 1 gives 50 to 100.
                WindowMinimum = InternalMinimum + range * (ScrollPosition - (ScrollPosition * ScrollScale));
                WindowMaximum = WindowMinimum + scale;
            }
            else
            {
                WindowMinimum = InternalMinimum;
                WindowMaximum = InternalMaximum;
            }

            // Runs last because the unit depends on the window, not on the full range.
            CalculateActualUnit(WindowMinimum, WindowMaximum);
        }

        private void CalculateSizeInPixels()
        {
            double pixelSize;

            if (ScrollEnabled)
            {
                // Gives the virtual width of the whole range: ActualWidth 800 with ScrollScale
                // 0.25 makes SizeInPixels 3200, of which 800 pixels are visible.
                pixelSize = ActualWidth / ScrollScale;
            }
            else
            {
                pixelSize = ActualWidth;
            }

            // Assigned only when the value differs, so an unchanged width does not set
            // SizeInPixels again.
            if (SizeInPixels != pixelSize)
            {
                SizeInPixels = pixelSize;
            }
        }

        /// <summary>
        /// Calculates the range rounding adjustment.
        /// </summary>
        /// <param name="range">The range to adjust.</param>
        internal protected virtual DataRange CalculateRounding(DataRange range)
        {
            // Pads each end by 1% of the span: 100 to 200 becomes 99 to 201; a zero span such as
            // 50 to 50 gets a padding of 1 and becomes 49 to 51.
            double adjustment = Math.Abs(range.Maximum - range.Minimum) * .01;

            if (adjustment == 0)
            {
                adjustment = 1;
            }

            return new DataRange(range.Minimum - adjustment, range.Maximum + adjustment);
        }

        /// <summary>
        /// Sets the rounded values.
        /// </summary>
        /// <param name="range">The range.</param>
        internal protected virtual void SetRoundValues(DataRange range)
        {
            // Both ends are rounded to the same interval, which DetermineAutoInterval computes
            // from the padded range.
            InternalMinimum = FindRoundedMinimum(range);
            InternalMaximum = FindRoundedMaximum(range);
        }

        /// <summary>
        /// Calculates the actual unit value.
        /// </summary>
        internal protected virtual void CalculateActualUnit(double min, double max)
        { }

        /// <summary>
        /// Validates that the axis range values are supported.
        /// </summary>
        internal virtual bool ValidateRange()
        {
            return true;
        }

        /// <summary>
        /// Rounds the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        private static double Round(double value)
        {
            // Values below 1e-14 in magnitude (inverse above 1e14) are returned as they are, and
            // zero also passes through since its inverse is infinity; all others are rounded to 15
            // decimal places.
            double inverted = 1d / value;
            if (Math.Abs(inverted) > 1E4 && Math.Log10(Math.Abs(inverted)) > 14d)
            {
                return value;
            }
            else
            {
                return Math.Round(value, 15);
            }
        }

        private static double FindRoundedInterval(double interval)
        {
            // Only positive intervals are accepted; zero or a negative value from
            // DetermineAutoInterval throws.
            if (interval <= 0d)
            {
                throw new ArgumentException("ErrorString.Exc11", "interval");
            }
            // Keeps only the leading digit at its power of ten: 37.5 gives scale 10 and result 30,
            // 0.042 gives scale 0.01 and result 0.04.
            double scaleFactor = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(interval))));

            return Round(Math.Floor(interval / scaleFactor) * scaleFactor);
        }

        /// <summary>
        /// Finds the rounded maximum.
        /// </summary>
        /// <param name="range">The axis range.</param>
        internal virtual double FindRoundedMaximum(DataRange range)
        {
            if (AutoRange)
            {
                double interval = DetermineAutoInterval(range.Minimum, range.Maximum);
                interval = FindRoundedInterval(interval);

                // Rounds the maximum up to a multiple of the interval: 201 with interval 30 gives
                // ceiling 6.7 = 7, so 210.
                return Round(Math.Ceiling(range.Maximum / interval) * interval);
            }
            // With AutoRange off the current maximum is kept, which is whatever SetMinMax or an
            // earlier calculation left there.
            return InternalMaximum;
        }

        /// <summary>
        /// Finds the rounded minimum.
        /// </summary>
        /// <param name="range">The axis range.</param>
        internal virtual double FindRoundedMinimum(DataRange range)
        {
            if (AutoRange)
            {
                double interval = DetermineAutoInterval(range.Minimum, range.Maximum);
                interval = FindRoundedInterval(interval);

                // Rounds the minimum down to a multiple of the interval: 99 with interval 30 gives
                // floor 3.3 = 3, so 90.
                return Round(Math.Floor(range.Minimum / interval) * interval);
            }
            return InternalMinimum;
        }

        internal static double RemoveNoiseFromDoubleMath(double value)
        {
            // Magnitudes between 1e-27 and 1e27, and zero, fit the decimal type and go through it;
            // all other values take a round trip through an invariant-culture string instead.
            if (value == 0 || Math.Abs(Math.Log10(Math.Abs(value))) < 27)
            {
                return (double)(decimal)value;
            }

            return (double.Parse(value.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

			// Detaches from the canvas of any earlier template first, so the old thumb and its
			// size handler are not left on a canvas that is no longer used.
			if (RootCanvas != null)
			{
				if (Thumb != null && RootCanvas.Children.Contains(Thumb))
				{
                    RootCanvas.Children.Remove(Thumb);
				}

				RootCanvas.SizeChanged -= new SizeChangedEventHandler(RootCanvas_SizeChanged);
			}

			RootCanvas = GetTemplateChild(ThumbCanvasElementName) as Canvas;

			if (RootCanvas != null)
			{
				RootCanvas.SizeChanged += new SizeChangedEventHandler(RootCanvas_SizeChanged);
			}            

			// A new thumb is made on each template application, and the current ThumbStyle is
			// copied over because OnThumbStyleChanged only styles a thumb that already exists.
			Thumb = new AxisThumb();

			if (ThumbStyle != null)
			{
				Thumb.Style = ThumbStyle;
			}

			UpdateThumb();
        }

		/// <summary>
		/// Expects RootCanvas to have been found in the template whenever a Timeline is present;
		/// the Contains checks keep the thumb from being added twice or removed when absent.
		/// </summary>
		private void UpdateThumb()
		{
			if (Timeline == null)
			{
				return;
			}

			// The Timeline gets the canvas each time, so it tracks the one from the latest
			// template.
			Timeline.SetCanvas(RootCanvas);

			if (ShowThumb)
			{
				if (!RootCanvas.Children.Contains(Thumb))
				{
                    RootCanvas.Children.Add(Thumb);
				}
			}
			else
			{
				if (RootCanvas.Children.Contains(Thumb))
				{
                    RootCanvas.Children.Remove(Thumb);
				}
            }
        }
        #region Render

        /// <summary>
        /// Does nothing until a thumb exists; it sets the thumb's Bounds from the window-based
        /// position and the height of the axis events panel.
        /// </summary>
        internal void ArrangeThumb()
        {
            double x = 0;

            if (Thumb == null)
            {
                return;
            }

            Rect bounds = Thumb.Bounds;

            // Thumb to the beginning or time selection
            if (SelectedTimeValue != double.MinValue && SelectedTimeValue != InternalMinimum)
            {
                // A selected time other than double.MinValue and InternalMinimum centres the thumb
                // on it by shifting left half its width; otherwise the thumb's left edge sits at
                // the start of the range.
                x = GetWindowBasedPosition(SelectedTimeValue);
                x -= bounds.Width / 2d;
            }
            else
            {
                x = GetWindowBasedPosition(InternalMinimum);
            }

            // GetWindowBasedPosition gives NaN when the window has zero width, so the thumb falls
            // back to the left edge.
            if (double.IsNaN(x))
            {
                x = 0;
            }

            bounds.X = x;

            // Center thumb vertically
            double y = (AxisPane.AxisEventsPanel.ActualHeight - bounds.Height) / 2d;
            // The panel height can make this NaN before layout, so the thumb falls back to the
            // top.
            if (double.IsNaN(y))
            {
                y = 0;
            }
            bounds.Y = y;

            Thumb.Bounds = bounds;
        }

        internal Point GetThumbLocation()
		{
			Point point = new Point(0d, 0d);

			try
			{
                // Converts the thumb's origin into DetailsCanvas coordinates; any exception from
                // the transform leaves the point at (0, 0).
                point = Thumb.TransformToVisual(Timeline.DetailsCanvas).Transform(point);
			}
			catch (Exception)
			{
			}

			return point;
		}

        #endregion //Render

        #region Event Handlers
        private void RootCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Clips the canvas to its own size so a thumb placed partly outside the window is cut
            // off at the canvas edges.
            RectangleGeometry geometry = new RectangleGeometry();
            geometry.Rect = new Rect(0, 0, e.NewSize.Width, e.NewSize.Height);

            RootCanvas.Clip = geometry;
        }

		private void Axis_SizeChanged(object sender, SizeChangedEventArgs e)
		{
            // The pixel size is updated before any arranging, since every position below is
            // computed from it; the thumb is placed last, once the scene and preview axis are
            // arranged.
            CalculateSizeInPixels();

			if (Timeline != null)
			{
				Timeline.ValidateData();
				Timeline.Scene.ArrangeElements();
				Timeline.PreviewAxis.ArrangeElements();
                ArrangeThumb();
			}
		}
        #endregion Event Handlers
        #endregion //Methods

        protected internal override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }
    }
}
