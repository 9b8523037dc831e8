/*
 * Hosts a timeline control that lays out an axis and a collection of event series across parts
 * supplied by its control template: a scene, a legend, a details canvas, a zoombar panel and a
 * message control. OnApplyTemplate tears down whatever the previous template left behind, fetches
 * the new parts, rebuilds the zoombar, re-adds the series to the zoombar panel and then queues
 * Initialize at background dispatcher priority. Initialize creates a default axis that matches the
 * series data type, validates the data and brings the Initialized counter to zero; until then,
 * arrangement and zoom handling return early. Property-change callbacks for the axis, series,
 * styles and layout settings link child objects back to this control and trigger rearrangement.
 * Data-type or range problems are shown through the message control and latch ExceptionOccurred,
 * which stops arranging until ValidateData clears it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Collections;
using System.Windows.Threading;
using System.Windows.Automation.Peers;
using System.Reflection;
using Infragistics.Controls.Timelines.AutomationPeers;
using Infragistics.Windows.Licensing;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Resizing;

namespace Infragistics.Controls.Timelines
{
    #region Control Attributes

    // Each part is fetched in OnApplyTemplate with an `as` cast, so a part that is missing or of
    // the wrong type leaves its reference null rather than throwing.
    [TemplatePart(Name = LegendElementName, Type = typeof(TimelineLegend))]
    [TemplatePart(Name = SceneElementName, Type = typeof(Scene))]
    [TemplatePart(Name = DetailsPaneElementName, Type = typeof(Canvas))]
    [TemplatePart(Name = ZoombarPanelElementName, Type = typeof(Panel))]
    [TemplatePart(Name = MessageControlElementName, Type = typeof(MessageControl))]

    [StyleTypedProperty(Property = "TitleStyle", StyleTargetType = typeof(Title))]
    [StyleTypedProperty(Property = "LegendStyle", StyleTargetType = typeof(TimelineLegend))]
    [StyleTypedProperty(Property = "ZoombarStyle", StyleTargetType = typeof(XamZoombar))]
    [StyleTypedProperty(Property = "SceneStyle", StyleTargetType = typeof(Scene))]
    [StyleTypedProperty(Property = "EventPointStyle", StyleTargetType = typeof(EventPoint))]
    [StyleTypedProperty(Property = "EventTitleTopStyle", StyleTargetType = typeof(EventTitle))]
    [StyleTypedProperty(Property = "EventTitleBottomStyle", StyleTargetType = typeof(EventTitle))]
    [StyleTypedProperty(Property = "EventSpanTopStyle", StyleTargetType = typeof(EventSpan))]
    [StyleTypedProperty(Property = "EventSpanBottomStyle", StyleTargetType = typeof(EventSpan))]
    [StyleTypedProperty(Property = "EventDetailsTopStyle", StyleTargetType = typeof(EventDetails))]
    [StyleTypedProperty(Property = "EventDetailsBottomStyle", StyleTargetType = typeof(EventDetails))]
    [StyleTypedProperty(Property = "MessageControlStyle", StyleTargetType = typeof(MessageControl))]

    #endregion Control Attributes

    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("XamTimeline", UltraLicenseAttribute.WpfProductType.XamTimeline)]
	public class XamTimeline : InteractiveControl
    {
        #region Constants

        // These names are passed to GetTemplateChild and must match the element names used in the
        // control template.
        private const string LegendElementName = "LegendElement";
        private const string SceneElementName = "SceneElement";
        private const string DetailsPaneElementName = "DetailsPaneElement";
        private const string ZoombarPanelElementName = "ZoombarPanelElement";
        private const string MessageControlElementName = "MessageControlElement";
        private const int VerticalPreviewMargin = 2;
        // Fallback height for the zoombar panel when ZoombarStyle changes; an explicit non-NaN
        // zoombar Height replaces it, so a style setting Height 90 gives a 90 panel and a style
        // without a height gives 70.
        private const int DefaultZoombarHeight = 70;

        #endregion Constants

        #region Members

        // Replaced by AddZoombar on each template application and detached at the start of the
        // next one; stays null before the template is applied or when ZoombarPanel is missing.
        private XamZoombar _zoombar;
        // Backing counter for Initialized: zero means initialized, each assignment of false adds
        // one and each assignment of true subtracts one.
        private int _initialized;
        private Scene _scene ;
        private Canvas _detailsCanvas;
        private TimelineLegend _legend;
        private Panel _zoombarPanel;
        // Target of ErrorMessage and ClearWarnings; when the template lacks this part, errors are
        // still latched but nothing is shown.
        private MessageControl _messageControl;
        // Latched by ErrorMessage and reset only by ClearWarnings; while it is set,
        // ArrangeElements and ArrangeDetails return after validation without laying anything out.
        private bool _exceptionOccurred;
        #endregion Members

        #region Dependency Properties

        #region Axis
         // The static callback forwards the new value first and the old value second to the
         // instance handler.
         public static readonly DependencyProperty AxisProperty = DependencyProperty.Register("Axis",
                                                                     typeof(TimelineAxis),
                                                                     typeof(XamTimeline),
                                                                     new PropertyMetadata(null, OnAxisPropertyChanged)
                                                                     );
        public TimelineAxis Axis
        {
            get { return (TimelineAxis)GetValue(AxisProperty); }
            set { SetValue(AxisProperty, value); }
        }

        private static void OnAxisPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamTimeline)d).OnAxisPropertyChanged((TimelineAxis)e.NewValue, e.OldValue as TimelineAxis);
        }

        // Detaches the old axis, attaches the new one, rebinds the preview axis and, once
        // initialized, validates the data and pushes the axis scroll and scale into the scene and
        // zoombar; the axis's own property updates stay suspended throughout that sync.
        private void OnAxisPropertyChanged(TimelineAxis newAxis, TimelineAxis oldAxis)
        {
            if (oldAxis != null)
            {
                // Drops the back-reference so the replaced axis no longer points at this control.
                oldAxis.Timeline = null;
            }
            if (newAxis == null)
            {
                // A null axis only detaches the old one; the scene and zoombar keep their current
                // state.
                return;
            }
            if (this.PreviewAxis != null)
            {
                // The preview axis is rebound before the new axis is attached, so its bindings
                // target the new axis from the start.
                this.PreviewAxis.SetAxisBindings(newAxis);
            }
            newAxis.Timeline = this;
            newAxis.SuspendPropertyUpdates = true;
            // While the counter is nonzero (before the queued Initialize runs), only the
            // attachment happens; InitAxis later syncs the zoombar from whatever axis is set.
            if (Initialized)
            {
                ValidateData();
                // A data-type or range error reported by ValidateData leaves the scene and zoombar
                // on their previous axis state.
                if (!ExceptionOccurred)
                {
                    if (this.Scene != null)
                    {
                        this.Scene.Axis = newAxis;
                    }
                    // Raises the counter for the duration of FromScaleScroll so any ZoomChanged
                    // raised while the range is set returns early and does not write those values
                    // back into the axis; for example the counter goes 0 → 1 during the call and
                    // back to 0 after it.
                    Initialized = false;
                    Zoombar.Range.FromScaleScroll(newAxis.ScrollScale, newAxis.ScrollPosition);
                    Initialized = true;
                }
            }
            // Updates resume only after the scene and zoombar have been synced, including on the
            // paths that skip the sync.
            newAxis.SuspendPropertyUpdates = false;
            if (this.PreviewAxis != null)
            {
                // Preview elements are rearranged after updates resume, so they see the final axis
                // state.
                this.PreviewAxis.ArrangeElements();
            }
        }
        #endregion Axis

        #region PreviewAxis

        public static readonly DependencyProperty PreviewAxisProperty = DependencyProperty.Register("PreviewAxis",
                                                                 typeof(PreviewAxis),
                                                                 typeof(XamTimeline),
                                                                 new PropertyMetadata(null, OnPreviewAxisChanged)
                                                                 );
        public PreviewAxis PreviewAxis
        {
            get { return (PreviewAxis)GetValue(PreviewAxisProperty); }
            set { SetValue(PreviewAxisProperty, value); }
        }

        private static void OnPreviewAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamTimeline)d).OnPreviewAxisChanged((PreviewAxis)e.OldValue, (PreviewAxis)e.NewValue);
        }

        // Links the preview axis to this control, hosts it as the zoombar's horizontal preview
        // content and binds it to the current axis; a null value returns at once and leaves the
        // zoombar content as it was.
        private void OnPreviewAxisChanged(PreviewAxis oldValue, PreviewAxis newValue)
        {
            if (newValue == null)
            {
                return;
            }
            newValue.Timeline = this;
            // The zoombar is null until the template is applied; AddZoombar then assigns
            // PreviewAxis itself.
            if (Zoombar != null)
            {
                Zoombar.HorizontalPreviewContent = newValue;
            }
            if (Axis != null)
            {
                // Without an axis the bindings are made later, when OnAxisPropertyChanged runs for
                // the assigned axis.
                newValue.SetAxisBindings(Axis);
            }
            newValue.ArrangeElements();
        }              

        #endregion PreviewAxis

        #region Series

        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register("Series",
                                                                        typeof(TimelineSeriesCollection),
                                                                        typeof(XamTimeline),
                                                                        new PropertyMetadata(null, OnSeriesChanged)
                                                                        );
        public TimelineSeriesCollection Series
        {
            get { return (TimelineSeriesCollection)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        private static void OnSeriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamTimeline)d).OnSeriesChanged((TimelineSeriesCollection)e.OldValue, (TimelineSeriesCollection)e.NewValue);
        }

        // Replaces the series collection: the old one is unsubscribed, its series are removed from
        // the zoombar panel and its pool is cleared; the new one and each of its series get this
        // control as Timeline, are added to the panel and subscribed; a full arrange follows in
        // both cases.
        protected virtual void OnSeriesChanged(TimelineSeriesCollection oldValue, TimelineSeriesCollection newValue)
        {
            if (oldValue != null)
            {
                oldValue.CollectionChanged -= new NotifyCollectionChangedEventHandler(Series_CollectionChanged);
                RemoveSeriesFromVisualTree(oldValue);
                // Clears the pool so cached entries that belong to the old collection are not
                // reused by the new one.
                if (oldValue.Pool != null)
                {
                    oldValue.Pool.Clear();
                }
            }
            if (newValue != null)
            {
                newValue.Timeline = this;
                foreach (TimelineSeries series in newValue)
                {
                    series.Timeline = this;
                }
                AddSeriesToVisualTree(newValue);
                // Subscribing after the initial add means only later changes flow through
                // Series_CollectionChanged.
                newValue.CollectionChanged += new NotifyCollectionChangedEventHandler(Series_CollectionChanged);
            }
            ArrangeElements();
        }

        // Two separate switches let Replace run both halves: for example, replacing series A with
        // B adds B to the panel and sets its Timeline, then removes A; Move matches neither switch
        // and only rearranges.
        private void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Replace:
                    // AddSeriesToVisualTree skips items that already have a parent, so re-adding a
                    // hosted series is harmless.
                    AddSeriesToVisualTree(e.NewItems);
                    foreach (object o in e.NewItems)
                    {
                        ((TimelineSeries)o).Timeline = this;
                    }
                    break;
            }
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                    RemoveSeriesFromVisualTree(e.OldItems);
                    break;
                // Reset carries no OldItems, so removal is done by scanning the panel for
                // TimelineSeries children instead.
                case NotifyCollectionChangedAction.Reset:
                    ClearSeriesFromVisualTree();
                    break;
            }
            ArrangeElements();
        }
        // Series are hosted as children of the zoombar panel beside the zoombar; a series that
        // already has a parent is skipped because an element can have only one parent.
        private void AddSeriesToVisualTree(IList newSeries)
        {
            // Before the template is applied the panel is null; OnApplyTemplate adds the whole
            // collection once the panel exists.
            if (ZoombarPanel == null || newSeries == null)
            {
                return;
            }
            foreach (TimelineSeries series in newSeries)
            {
                if (series.Parent == null)
                {
                    ZoombarPanel.Children.Add(series);
                }
            }
        }

        private void RemoveSeriesFromVisualTree(IList oldSeries)
        {
            if (ZoombarPanel == null || oldSeries == null)
            {
                return;
            }
            foreach (TimelineSeries series in oldSeries)
            {
                ZoombarPanel.Children.Remove(series);
            }
        }

        private void ClearSeriesFromVisualTree()
        {
            if (ZoombarPanel == null)
            {
                return;
            }
            // Walks backwards so RemoveAt does not shift indexes still to be visited; for children
            // [zoombar, S1, S2], index 2 removes S2, index 1 removes S1 and index 0 keeps the
            // zoombar.
            for (int index = ZoombarPanel.Children.Count - 1; index >= 0; index--)
            {
                if (ZoombarPanel.Children[index] is TimelineSeries)
                {
                    ZoombarPanel.Children.RemoveAt(index);
                }
            }
        }
        #endregion Series

        #region Title

        // Registered without metadata, so changes take effect only through whatever binds to this
        // property.
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title",
                                                                    typeof(object),
                                                                    typeof(XamTimeline),
                                                                    null
                                                                    );
		[TypeConverter(typeof(Infragistics.ObjectConverter))]
        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        #endregion Title

        #region TitleStyle

        public static readonly DependencyProperty TitleStyleProperty = DependencyProperty.Register("TitleStyle",
                                                                        typeof(Style),
                                                                        typeof(XamTimeline),
                                                                        null
                                                                        );

        public Style TitleStyle
        {
            get { return (Style)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }

        #endregion TitleStyle

        #region LegendStyle

        public static readonly DependencyProperty LegendStyleProperty = DependencyProperty.Register("LegendStyle",
                                                                                                    typeof(Style),
                                                                                                    typeof(XamTimeline),
                                                                                                    new PropertyMetadata(null, OnLegendStyleChanged)
                                                                                                    );

        public Style LegendStyle
        {
            get { return (Style)GetValue(LegendStyleProperty); }
            set { SetValue(LegendStyleProperty, value); }
        }
        private static void OnLegendStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamTimeline)d).OnLegendStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }
        // Applies the style directly to the legend part, and a null style clears the local value
        // so the default style applies again; OnApplyTemplate reapplies a non-null style when a
        // new legend part arrives.
        private void OnLegendStyleChanged(Style oldValue, Style newValue)
        {
            if (this.Legend != null)
            {
                if (newValue != null)
                {
                    this.Legend.Style = newValue;
                }
                else
                {
                    this.Legend.ClearValue(FrameworkElement.StyleProperty);
                }
            }
        }
        #endregion LegendStyle

        #region LegendTitle

        public static readonly DependencyProperty LegendTitleProperty = DependencyProperty.Register("LegendTitle",
                                                                typeof(object),
                                                                typeof(XamTimeline),
                                                                null
                                                                );
		[TypeConverter(typeof(Infragistics.ObjectConverter))]
        public object LegendTitle
        {
            get { return GetValue(LegendTitleProperty); }
            set { SetValue(LegendTitleProperty, value); }
        }
        #endregion LegendTitle

        #region ZoombarStyle

        public static readonly DependencyProperty ZoombarStyleProperty = DependencyProperty.Register("ZoombarStyle",
                                                                        typeof(Style),
                                                                        typeof(XamTimeline),
                                                                        new PropertyMetadata(null, OnZoombarStyleChanged)
                                                                        );

        public Style ZoombarStyle
        {
            get { return (Style)GetValue(ZoombarStyleProperty); }
            set { SetValue(ZoombarStyleProperty, value); }
        }

        private static void OnZoombarStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamTimeline)d).OnZoombarStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        // Restyles the live zoombar: its preview content is detached while the style is swapped
        // and then hosted again, after which the panel's visibility and height are brought back in
        // line with the restyled zoombar.
        private void OnZoombarStyleChanged(Style oldValue, Style newValue)
        {
            if (Zoombar != null)
            {
                Zoombar.HorizontalPreviewContent = null;
                if (ZoombarStyle != null)
                {
                    Zoombar.Style = ZoombarStyle;
                }
                else
                {
                    Zoombar.ClearValue(FrameworkElement.StyleProperty);
                }
                Zoombar.HorizontalPreviewContent = this.PreviewAxis;
                // The panel mirrors the zoombar's visibility in both directions here, whereas
                // AddZoombar only ever collapses it.
                ZoombarPanel.Visibility = Zoombar.Visibility;
                // The height is reset to the default first so that removing a height from the
                // style does not leave the old value; NaN means the zoombar has no explicit
                // height.
                ZoombarPanel.Height = DefaultZoombarHeight;
                if (!Double.IsNaN( Zoombar.Height ))
                {
                    ZoombarPanel.Height = Zoombar.Height;
                }
            }
        }

        #endregion ZoombarStyle

        #region SceneStyle

        public static readonly DependencyProperty SceneStyleProperty = DependencyProperty.Register("SceneStyle",
                                                                        typeof(Style),
                                                                        typeof(XamTimeline),
                                                                        null
                                                                        );

        public Style SceneStyle
        {
            get { return (Style)GetValue(SceneStyleProperty); }
            set { SetValue(SceneStyleProperty, value); }
        }

        #endregion SceneStyle

        #region MessageControlStyle

        public static readonly DependencyProperty MessageControlStyleProperty = DependencyProperty.Register("MessageControlStyle",
                                                                        typeof(Style),
                                                                        typeof(XamTimeline),
                                                                        null
                                                                        );

        public Style MessageControlStyle
        {
            get { return (Style)GetValue(MessageControlStyleProperty); }
            set { SetValue(MessageControlStyleProperty, value); }
        }
        #endregion MessageControlStyle

        #region EventTitleTopStyle

        // All event entry style properties share OnEntryStylePropertyChanged, which rearranges
        // everything; metadata built from only a callback leaves the default value null.
        public static readonly DependencyProperty EventTitleTopStyleProperty = DependencyProperty.Register("EventTitleTopStyle",
                                                                    typeof(Style),
                                                                    typeof(XamTimeline),
                                                                    new PropertyMetadata(OnEntryStylePropertyChanged)
                                                                    );

        public Style EventTitleTopStyle
        {
            get { return (Style)GetValue(EventTitleTopStyleProperty); }
            set { SetValue(EventTitleTopStyleProperty, value); }
        }

        #endregion EventTitleTopStyle

        #region EventTitleBottomStyle

        public static readonly DependencyProperty EventTitleBottomStyleProperty = DependencyProperty.Register("EventTitleBottomStyle",
                                                                            typeof(Style),
                                                                            typeof(XamTimeline),
                                                                            new PropertyMetadata(OnEntryStylePropertyChanged)
                                                                            );
        public Style EventTitleBottomStyle
        {
            get { return (Style)GetValue(EventTitleBottomStyleProperty); }
            set { SetValue(EventTitleBottomStyleProperty, value); }
        }

        #endregion EventTitleBottomStyle

        #region EventSpanTopStyle

        public static readonly DependencyProperty EventSpanTopStyleProperty = DependencyProperty.Register("EventSpanTopStyle",
                                                                        typeof(Style),
                                                                        typeof(XamTimeline),
                                                                        new PropertyMetadata(OnEntryStylePropertyChanged)
                                                                        );

        public Style EventSpanTopStyle
        {
            get { return (Style)GetValue(EventSpanTopStyleProperty); }
            set { SetValue(EventSpanTopStyleProperty, value); }
        }

        #endregion EventSpanTopStyle

        #region EventSpanBottomStyle

        public static readonly DependencyProperty EventSpanBottomStyleProperty = DependencyProperty.Register("EventSpanBottomStyle",
                                                                        typeof(Style),
                                                                        typeof(XamTimeline),
                                                                        new PropertyMetadata(OnEntryStylePropertyChanged)
                                                                        );

        public Style EventSpanBottomStyle
        {
            get { return (Style)GetValue(EventSpanBottomStyleProperty); }
            set { SetValue(EventSpanBottomStyleProperty, value); }
        }

        #endregion EventSpanBottomStyle

        #region EventDetailsBottomStyle

        public static readonly DependencyProperty EventDetailsBottomStyleProperty = DependencyProperty.Register("EventDetailsBottomStyle",
                                                                        typeof(Style),
                                                                        typeof(XamTimeline),
                                                                        new PropertyMetadata(OnEntryStylePropertyChanged)
                                                                        );

        public Style EventDetailsBottomStyle
        {
            get { return (Style)GetValue(EventDetailsBottomStyleProperty); }
            set { SetValue(EventDetailsBottomStyleProperty, value); }
        }

        #endregion EventDetailsBottomStyle

        #region EventDetailsTopStyle

        public static readonly DependencyProperty EventDetailsTopStyleProperty = DependencyProperty.Register("EventDetailsTopStyle",
                                                                        typeof(Style),
                                                                        typeof(XamTimeline),
                                                                        new PropertyMetadata(OnEntryStylePropertyChanged)
                                                                        );

        public Style EventDetailsTopStyle
        {
            get { return (Style)GetValue(EventDetailsTopStyleProperty); }
            set { SetValue(EventDetailsTopStyleProperty, value); }
        }

        #endregion EventDetailsTopStyle

        #region EventPointStyle

        public static readonly DependencyProperty EventPointStyleProperty = DependencyProperty.Register("EventPointStyle",
                                                                        typeof(Style),
                                                                        typeof(XamTimeline),
                                                                        new PropertyMetadata(OnEntryStylePropertyChanged)
                                                                        );


        public Style EventPointStyle
        {
            get { return (Style)GetValue(EventPointStyleProperty); }
            set { SetValue(EventPointStyleProperty, value); }
        }
        #endregion EventPointStyle

        #region EventTitleLayoutSettings

        public static readonly DependencyProperty EventTitleLayoutSettingsProperty = DependencyProperty.Register("EventTitleLayoutSettings",
                                                                    typeof(EventTitleLayoutSettings),
                                                                    typeof(XamTimeline),
                                                                    new PropertyMetadata(null, OnEventTitleLayoutSettingsChanged)
                                                                    );
        public EventTitleLayoutSettings EventTitleLayoutSettings
        {
            get { return (EventTitleLayoutSettings)GetValue(EventTitleLayoutSettingsProperty); }
            set { SetValue(EventTitleLayoutSettingsProperty, value); }
        }

        private static void OnEventTitleLayoutSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamTimeline)d).OnEventTitleLayoutSettingsChanged((EventTitleLayoutSettings)e.OldValue, (EventTitleLayoutSettings)e.NewValue);
        }

        // Links the settings back to this control and, once initialized, rearranges only the
        // scene, leaving the legend and preview axis as they are.
        private void OnEventTitleLayoutSettingsChanged(EventTitleLayoutSettings oldValue, EventTitleLayoutSettings newValue)
        {
            if (newValue != null)
            {
                newValue.Timeline = this;
            }
            if (Initialized)
            {
				this.Scene.ArrangeElements();
            }
        }

        #endregion EventTitleLayoutSettings        
        #endregion Dependency Properties

        #region Public Properties

		#region Zoombar

		 // Readable publicly but assigned only by AddZoombar and by OnApplyTemplate, which sets it
		 // to null during teardown.
		 public XamZoombar Zoombar
        { 
            get
            {
                return _zoombar;
            }
            private set 
            {
                _zoombar = value;
            }
        }       
       #endregion Zoombar        
        #endregion Public Properties

        #region Private Properties

        #region Initialized

        // Reads true only when the counter is zero, so each assignment of false must be matched by
        // one of true; for example the constructor raises it to 1 and the first Initialize brings
        // it back to 0.
        internal bool Initialized
        {
            get 
            {
                return _initialized == 0;
            }
            set 
            {
                if (value)
                {
                    _initialized--;
                }
                else
                {
                    _initialized++;
                }
            }
        }
		#endregion Initialized

		#region Scene
		internal Scene Scene
        {
            get
            {
                return _scene;
            }
            private set
            {
                _scene = value;
            }
        }
		#endregion Scene        

		#region DetailsCanvas

		internal Canvas DetailsCanvas
        {
            get
            {
                return _detailsCanvas;
            }
            private set
            {
                _detailsCanvas = value;
            }
        }       
		#endregion DetailsCanvas        

		#region Legend

		internal TimelineLegend Legend
        {
            get
            {
                return _legend;
            }
            set
            {
                _legend = value;
            }
        }       
		#endregion Legend
                
		#region ZoombarPanel

		internal Panel ZoombarPanel
        {
            get
            {
                return _zoombarPanel;
            }
            set
            {
                _zoombarPanel = value;
            }
        }
		#endregion ZoombarPanel

		#region SeriesDataType 
		
		// Returns the data type of the first series in enumeration order, or Numeric when the
		// collection is empty; the remaining series are checked against the axis type by
		// ValidateData.
		internal DataType SeriesDataType
        {
            get
            {
                foreach (TimelineSeries item in Series)
                {
                    return item.DataType;
                }
                return DataType.Numeric;
            }
        }		
		#endregion SeriesDataType         

		#region MessageControl

		private MessageControl MessageControl
        {
            get
            {
                return _messageControl;
            }
            set
            {
                _messageControl = value;
            }
        }        
		#endregion MessageControl
		
		#region ExceptionOccurred

		internal bool ExceptionOccurred
        {
            get
            {
                return _exceptionOccurred;
            }
            set
            {
                _exceptionOccurred = value;
            }
        }       

		#endregion ExceptionOccurred
		#endregion Private Properties

		#region Methods

		#region Internal

		// Latches ExceptionOccurred even when there is no message control, and shows the exception
		// message after a localized prefix.
		internal void ErrorMessage(Exception e)
        {
            this.ExceptionOccurred = true;
            if (this.MessageControl != null)
            {
                this.MessageControl.Visibility = Visibility.Visible;
                this.MessageControl.Content = SR.GetString("WarningString") + e.Message;
            }
        }

        // Hides the message control but leaves its last text in place, so the next ErrorMessage
        // overwrites it.
        internal void ClearWarnings()
        {
            ExceptionOccurred = false;
            if (this.MessageControl != null)
            {
                this.MessageControl.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Sets the Canvas to the values needed,
        /// so we can use it to arrange the Details
        /// </summary>
        /// <remarks>
        /// Only needed while developing special types of events
        /// </remarks>
        /// <param name="canvas">System.Windows.Controls.Canvas</param>
        internal void SetCanvas(Canvas canvas)
        {
            this.Canvas = canvas;
        }


        /// <summary>
        /// Arranges the details of the selected time value.
        /// </summary>
        /// <remarks>
        /// Only needed while developing special types of events
        /// </remarks>
        internal void ArrangeDetails()
        {
            // When an error is latched, nothing is arranged and the scene keeps its previous
            // details.
            if (ExceptionOccurred)
            {
                return;
            }
            // Collects entries at the axis's selected time from visible series only, through
            // GetEntries.
            IList<EventEntry> entries = GetEntries(this.Axis.SelectedTimeValue);
            this.Scene.ArrangeDetails(entries);
        }

		// Clears the pool's active entries for every series first, even before initialization;
		// then, when initialized with an axis and a scene, it validates the data and rearranges
		// the scene, the preview axis and the legend.
		internal void ArrangeElements()
        {
			if (this.Series != null)
			{
				foreach (TimelineSeries series in this.Series)
				{
					this.Series.Pool.ClearActiveEntries(series);
				}
			}
            if (!this.Initialized || this.Axis == null || this.Scene == null)
            {
                return;
            }
            // Validation runs on every full arrange, so a data-type mismatch introduced by adding
            // a series is reported here.
            ValidateData();
            if (ExceptionOccurred)
            {
                return;
            }
            this.SeriesChanged();            
            this.Legend.ArrangeElements();
        }

        // Lighter than ArrangeElements: no pool clearing, no validation and no legend update, only
        // the scene and the preview axis.
        internal void SeriesChanged()
        {
            if (!this.Initialized || this.Axis == null || this.Scene == null)
            {
                return;
            }
            this.Scene.ArrangeElements();
            if (this.PreviewAxis != null)
            {
                this.PreviewAxis.ArrangeElements();
            }
        }

        // Every entry change results in the same scene and preview rearrangement through
        // SeriesChanged.
        internal void EntryChanged(EventEntry entry)
        {
             SeriesChanged();
        }
        #endregion Internal

        #region Private

        // Runs from Initialize while the counter is still nonzero, so assigning a default axis
        // here makes OnAxisPropertyChanged attach it without syncing; the zoombar range is then
        // set from the axis, and any ZoomChanged this raises returns early for the same reason.
        private void InitAxis()
        {
            if (this.Axis == null)
            {
                // Only Numeric and DateTime produce a default axis here, chosen from the first
                // series; an empty collection yields a numeric axis.
                switch (SeriesDataType)
                {
                    case DataType.Numeric:
                        Axis = new NumericTimeAxis();
                        break;
                    case DataType.DateTime:
                        Axis = new DateTimeAxis();
                        break;
                }
            }
            if (Zoombar != null)
            {
                Zoombar.Range.FromScaleScroll(Axis.ScrollScale, Axis.ScrollPosition);
            }
        }

        #endregion Private

		#region Public

		#region AddZoombar

		// Builds a fresh zoombar into the current zoombar panel, applies ZoombarStyle, sizes the
		// panel, hosts the preview axis and subscribes to ZoomChanged; any exception is replaced
		// by a localized error text shown in the panel.
		private void AddZoombar()
        {
            try
            {
                if (this.ZoombarPanel == null)
                {
                    return;
                }
                this.Zoombar = new XamZoombar();
                if (ZoombarStyle != null)
                {
                    Zoombar.Style = ZoombarStyle;
                }
                // Added before the series, because OnApplyTemplate calls AddSeriesToVisualTree
                // after this, so the zoombar is the panel's first child.
                ZoombarPanel.Children.Add(Zoombar);
                // The panel is only ever collapsed here, never made visible, so it follows a style
                // that hides the zoombar.
                if (Zoombar.Visibility == Visibility.Collapsed)
                {
                    ZoombarPanel.Visibility = Visibility.Collapsed;
                }
                // Height is NaN when no explicit size is set; an explicit height is copied so the
                // panel fits the zoombar.
                if (!Double.IsNaN( Zoombar.Height ))
                {
                    ZoombarPanel.Height = Zoombar.Height;
                }
                Zoombar.HorizontalPreviewContent = this.PreviewAxis;
                // Unsubscribed in the next OnApplyTemplate before the old zoombar is discarded.
                Zoombar.ZoomChanged += new EventHandler<ZoomChangedEventArgs>(Zoombar_ZoomChanged);
            }
            catch
            {
                // The fallback text is added to the same panel, so it appears where the zoombar
                // would have been.
                TextBlock textBlock = new TextBlock();
                textBlock.Text = SR.GetString("Error_Zoombar_Reference");
                textBlock.TextWrapping = TextWrapping.Wrap;
                textBlock.VerticalAlignment = VerticalAlignment.Center;
                ZoombarPanel.Children.Add(textBlock);
            }
        }

        #endregion AddZoombar

        #region ValidateData

        // Every series must share the axis data type; the first mismatch is reported and returns
        // before the range check, for example an axis of DateTime with series [DateTime, Numeric]
        // fails on the second series. Warnings are cleared only when the axis range validates, so
        // an earlier latched error stays until then.
        internal void ValidateData()
        {
            if (this.Series != null)
            {
                DataType dataType = Axis.DataType;
                foreach (TimelineSeries series in this.Series)
                {
                    if (dataType != series.DataType)
                    {
                        ErrorMessage(new ArgumentException(SR.GetString("Error_DifferentDataTypes")));
                        return;
                    }
                }
            }
            if (Axis.ValidateRange())
            {
                ClearWarnings();
            }
        }

        #endregion ValidateData

        #endregion Public 

		#region Event Handlers

		#region Zoombar_ZoomChanged

		// Copies the zoombar's new scroll and scale into the axis, clears the axis pane and
		// rearranges the scene; it returns early while the counter is nonzero, as during the axis
		// sync and before Initialize.
		private void Zoombar_ZoomChanged(object sender, ZoomChangedEventArgs e)
        {
            if (!this.Initialized)
            {
                return;
            }
            // Axis property updates are held off until both scroll position and scale have been
            // set.
            Axis.SuspendPropertyUpdates = true;
            Axis.ScrollPosition = e.NewRange.Scroll;
            Axis.ScrollScale = e.NewRange.Scale;
            Axis.SuspendPropertyUpdates = false;
            if (Axis.AxisPane != null)
            {
                // The axis pane is cleared before the scene is rearranged, so the new range is
                // drawn without the previous axis content.
                Axis.AxisPane.Clear();
            }
            if (this.Scene != null && this.Initialized)
            {
                this.Scene.ArrangeElements();
            }
        }      

		#endregion Zoombar_ZoomChanged
		#endregion Event Handlers        
        #endregion Methods

        #region Static Methods

		#region OnEntryStylePropertyChanged

		// Shared by every event entry style property; a style change rearranges the whole control,
		// which does nothing until it is initialized.
		private static void OnEntryStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as XamTimeline).ArrangeElements();
        }
		#endregion OnEntryStylePropertyChanged
        #endregion Static Methods

        #region Constructors

		#region Default Constructor
		// Sets up defaults: the counter is raised before Series, EventTitleLayoutSettings and
		// PreviewAxis are assigned, so their change callbacks run with Initialized false and skip
		// layout until the queued Initialize.
		public XamTimeline()
        {
            this.DefaultStyleKey = typeof(XamTimeline);
            this.MouseDownTools.Add(new DraggingTool(this));
			// Runs the license check before any state is created.
			Infragistics.Windows.Utilities.ValidateLicense(typeof(XamTimeline), this);
			this.Initialized = false;
            // Assigning through the dependency property runs OnSeriesChanged, which links the
            // empty collection and subscribes to its changes.
            this.Series = new TimelineSeriesCollection();
            this.EventTitleLayoutSettings = new EventTitleLayoutSettings();
            this.PreviewAxis = new PreviewAxis();
        }


        #endregion Default Constructor

		#region Static Constructor
		// Registers the control type with the theme manager once per application domain, before
		// any instance is created.
		static XamTimeline()
        {
			Infragistics.Themes.ThemeManager.RegisterControl(typeof(XamTimeline));
        }

		#endregion Static Constructor
		#endregion Constructors

        #region Events

        #region Overrides

        #region OnApplyTemplate

        // Rebuilds for a new template: the pooled and added entries, scene elements, the old
        // zoombar (its handler, preview content and preview events) and the old panel's children
        // are cleared first; then the new parts are fetched, the zoombar and the series are added,
        // and Initialize is queued.
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (this.Series != null)
            {
                this.Series.Pool.Clear();
                this.Series.CleanAddedEntries();
            }
            if (this.Scene != null)
            {
                this.Scene.ClearElements();
            }
            this.Scene = GetTemplateChild(SceneElementName) as Scene;
            if (this.Scene != null)
            {
                this.Scene.Timeline = this;
            }
            this.Legend = GetTemplateChild(LegendElementName) as TimelineLegend;
            if (this.Legend != null)
            {
                this.Legend.Timeline = this;
                if (LegendStyle != null)
                {
                    this.Legend.Style = LegendStyle;
                }
            }
            if (this.ZoombarPanel != null)
            {
                if (this.Zoombar != null)
                {
                    // Unsubscribing with a new delegate instance works because delegates with the
                    // same target and method compare equal.
                    this.Zoombar.ZoomChanged -= new EventHandler<ZoomChangedEventArgs>(Zoombar_ZoomChanged);
                    this.Zoombar.HorizontalPreviewContent = null;
                    this.Zoombar = null;
                    this.PreviewAxis.AxisPane.AxisEventsPanel.Children.Clear();
                }
                // The old panel is emptied so its series lose their parent and can be added to the
                // new panel, since AddSeriesToVisualTree skips series that still have one.
                this.ZoombarPanel.Children.Clear();
            }
            this.ZoombarPanel = GetTemplateChild(ZoombarPanelElementName) as Panel;
            this.MessageControl = GetTemplateChild(MessageControlElementName) as MessageControl;
            this.DetailsCanvas = GetTemplateChild(DetailsPaneElementName) as Canvas;
            AddZoombar();
            AddSeriesToVisualTree(this.Series);

            // Initialization is deferred to Background priority so it runs after higher-priority
            // dispatcher work such as layout; each template application queues another Initialize.
            BackgroundInvoke(this.Dispatcher, new Action(Initialize));
        }

        // Queues the action asynchronously with an empty argument array; the caller does not wait
        // for it to run.
        internal static void BackgroundInvoke(Dispatcher dispatcher, Action action )
        {
            dispatcher.BeginInvoke(action, DispatcherPriority.Background, new object[0]);
        }

        // Order matters: the axis must exist before ValidateData reads its data type, and layout
        // is enabled last. The guard keeps the counter from going below zero when a later template
        // queues Initialize again; the first run takes it 1 → 0 and later runs leave it at 0.
        private void Initialize()
        {
            InitAxis();
            ValidateData();
            if (!this.Initialized)
            {
                this.Initialized = true;
            }
        }
        #endregion OnApplyTemplate

        #region MeasureOverride

        // Claims all finite available space and falls back to the base desired size only in
        // infinite dimensions; available (Infinity, 300) with a base result of (200, 150) returns
        // (200, 300).
        protected override Size MeasureOverride(Size availableSize)
        {
            Size result = base.MeasureOverride(availableSize);
            if (double.IsInfinity(availableSize.Width))
                availableSize.Width = result.Width;
            if (double.IsInfinity(availableSize.Height))
                availableSize.Height = result.Height;
            return availableSize;
        }

        // Supplies the automation peer used by UI automation clients for this control.
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new XamTimelineAutomationPeer(this);
        }

        #endregion MeasureOverride

        #endregion Overrides

        #region Public

        #region GetEntries

        /// <summary>
        /// Retrieves the Entries of the Timelines Series of that Timevalue.
        /// </summary>
        /// <param name="time">the time value</param>
        /// <returns>An IList with the Entries</returns>
        public IList<EventEntry> GetEntries(double time)
            {
            // Returns null when there is no collection; otherwise the entries are concatenated in
            // collection order, skipping Hidden and Collapsed series.
            if (this.Series == null)
            {
                return null;
            }
            List<EventEntry> result = new List<EventEntry>();
            foreach (TimelineSeries series in this.Series)
            {
                if (series.Visibility == Visibility.Visible)
                {
                    result.AddRange(series.GetEntries(time));
                }
            }
            return result;
        }

        /// <summary>
        /// Retrieves the Entries of the Timelines Series of that TimeValue.
        /// </summary>
        /// <param name="time">the time value</param>
        /// <returns>An IList with the Entries</returns>
        public IList<EventEntry> GetEntries(DateTime time)
        {
            // Converted with DateTimeHelper to the double time scale that the numeric overload
            // compares against.
            return GetEntries(DateTimeHelper.ToDouble(time));
        }
        #endregion GetEntries

        #region GetClosestEntry

        /// <summary>
        /// Retrieves the Timeline Entries of the Series which has the TimeValue closest to the parameter value.
        /// </summary>
        /// <param name="time">the time value</param>
        /// <returns>An IList with the Entries</returns>
        public EventEntry GetClosestEntry(double time)
        {
            // Scans the axis's visible entries for the smallest absolute time difference and
            // returns null when there are none; because the comparison is strict, the first entry
            // wins ties. For time 5 and entries at 3, 7 and 6, the differences 2, 2 and 1 select
            // the entry at 6; with only 3 and 7, the entry at 3 is kept.
            EventEntry result = null;
            double currentDiff = Double.MaxValue;
            foreach (EventEntry entry in this.Axis.VisibleEntries)
            {
                double diff = time - entry.TimeValue;
                if (diff < 0)
                {
                    diff = -diff;
                }
                if (currentDiff > diff)
                {
                    currentDiff = diff;
                    result = entry;
                }
            }
            return result;
        }

        /// <summary>
        /// Retrieves the Timeline Entries of the Series which has the TimeValue closest to the parameter value.
        /// </summary>
        /// <param name="time">the time value</param>
        /// <returns>An IList with the Entries</returns>
        public EventEntry GetClosestEntry(DateTime time)
        {
            // Converted with DateTimeHelper to the double scale used by the numeric overload.
            return GetClosestEntry(DateTimeHelper.ToDouble(time));
        }

        #endregion GetClosestEntry

        #endregion Public
  
        #endregion Events


        #region ResourceManagement

        /// <summary>
        /// Registers custom resource strings.
        /// </summary>
        /// <param name="name">Base resource name</param>
        /// <param name="assembly">Assembly which contains the resources.</param>
        public static void RegisterResources( string name, Assembly assembly )
        {
            // Registers the resource set with SR, the string source that ErrorMessage, AddZoombar
            // and ValidateData read localized texts from.
            SR.AddResource( name, assembly );
        }

        /// <summary>
        /// Unregisters custom resource strings.
        /// </summary>
        /// <param name="name">Base resource name</param>
        public static void UnregisterResources( string name )
        {
            SR.RemoveResource( name );
        }

        // Hidden from property grids and editor completion.
        [Browsable( false )]
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldKeepResourcesOnUnload
        { get; set; }

        #endregion // ResourceManagement
    }
}
