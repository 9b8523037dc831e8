using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using Infragistics;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Represents a grouping of events with specific formatting characteristics.
    /// </summary>
	[StyleTypedProperty(Property = "EventDetailsStyle", StyleTargetType = typeof(EventDetails))]
	[StyleTypedProperty(Property = "EventTitleStyle", StyleTargetType = typeof(EventTitle))]
	[StyleTypedProperty(Property = "EventSpanStyle", StyleTargetType = typeof(EventSpan))]
	[StyleTypedProperty(Property = "EventPointStyle", StyleTargetType = typeof(EventPoint))]
	[StyleTypedProperty(Property = "LegendItemStyle", StyleTargetType = typeof(LegendItem))]
    [ContentProperty("Entries")]
    [DesignTimeVisible(false)]
    public abstract class TimelineSeries : FrameworkElement
    {
        /// <summary>
        /// This is implemented by each concrete series.
        /// </summary>
        internal abstract DataType DataType { get; }
        /// <summary>
        /// The manually declared entries. They are used whenever the series is not data-bound.
        /// </summary>
        internal abstract IList EventEntries { get; }

        #region Members

        /// <summary>
        /// These are parallel arrays: _bindProperties[i] is the entry property filled from item
        /// property _bindColumns[i]. Both are null when DataMapping is null.
        /// </summary>
        private string[] _bindColumns, _bindProperties;
        private Dictionary<string, string> _bindParams;
        private Type _itemType;

        private IFastItemColumn<double> _fastTimeColumn;
        private IFastItemColumn<double> _fastDurationColumn;
        private FastItemsSource _fastItemsSource;
        /// <summary>
        /// NaN means "unknown". MinTimeValue and MaxTimeValue rescan the whole source on their next
        /// read.
        /// </summary>
        private double _fastSourceMaxValue = double.NaN, _fastSourceMinValue = double.NaN;

        #endregion // Members

        #region DependencyProperties

        /// <summary>
        /// These are the entries this series added to its own logical tree. LogicalChildren
        /// enumerates this list.
        /// </summary>
        private List<FrameworkElement> logicalChildren = new List<FrameworkElement>();

        #region Title Property

        /// <summary>
        /// Identifies the <see cref="Title"/> dependency property
        /// </summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(object), typeof(TimelineSeries), new PropertyMetadata(OnTitlePropertyChanged));

        private static void OnTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimelineSeries).OnTitlePropertyChanged(e);
        }

        private void OnTitlePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The legend is rearranged only once the timeline has initialized, because the title
            // appears only in the legend.
            if (Timeline == null || !Timeline.Initialized || SuspendPropertyUpdates)
            {
                return;
            }

            // arrange the legend
            this.Timeline.Legend.ArrangeElements();
        }

        #endregion // Title Property

        #region Fill Property

        /// <summary>
        /// Identifies the <see cref="Fill"/> dependency property
        /// </summary>
        public static readonly DependencyProperty FillProperty =
            DependencyProperty.Register("Fill", typeof(Brush), typeof(TimelineSeries),
            new PropertyMetadata(OnPropertyChanged));

        #endregion // Fill Property

        #region HollowFill Property

        /// <summary>
        /// Identifies the <see cref="HollowFill"/> dependency property
        /// </summary>
        public static readonly DependencyProperty HollowFillProperty =
            DependencyProperty.Register("HollowFill", typeof(Brush), typeof(TimelineSeries),
            new PropertyMetadata(null, OnPropertyChanged));

        #endregion // HollowFill Property

        #region Stroke Property

        /// <summary>
        /// Identifies the <see cref="Stroke"/> dependency property
        /// </summary>
        public static readonly DependencyProperty StrokeProperty =
            DependencyProperty.Register("Stroke", typeof(Brush), typeof(TimelineSeries),
            new PropertyMetadata(OnPropertyChanged));

        #endregion // Stroke Property

        #region Position Property

        /// <summary>
        /// Identifies the <see cref="Position"/> dependency property
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(Position), typeof(TimelineSeries),
            new PropertyMetadata(Position.TopOrLeft, OnPositionChanged));

        private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineSeries)d).OnPositionChanged((Position)e.OldValue, (Position)e.NewValue);
        }

        private void OnPositionChanged(Position oldValue, Position newValue)
        {
            // Position decides which side each item is placed on, so the whole timeline must be
            // arranged again.
            if (Timeline == null || SuspendPropertyUpdates)
            {
                return;
            }

            // since this causes the items to be split up, the elements need to be arranged again
            Timeline.ArrangeElements();
        }

        #endregion // Position Property

        #region EventTitleStyle Property

        /// <summary>
        /// Identifies the <see cref="EventTitleStyle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty EventTitleStyleProperty =
            DependencyProperty.Register("EventTitleStyle", typeof(Style), typeof(TimelineSeries),
            new PropertyMetadata(OnPropertyChanged));

        #endregion // EventTitleStyle Property

        #region EventDetailsStyle Property

        /// <summary>
        /// Identifies the <see cref="EventDetailsStyle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty EventDetailsStyleProperty =
            DependencyProperty.Register("EventDetailsStyle", typeof(Style), typeof(TimelineSeries),
            new PropertyMetadata(OnPropertyChanged));

        #endregion // EventDetailsStyle Property

        #region EventPointStyle Property

        /// <summary>
        /// Identifies the <see cref="EventPointStyle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty EventPointStyleProperty =
            DependencyProperty.Register("EventPointStyle", typeof(Style), typeof(TimelineSeries),
            new PropertyMetadata(OnPropertyChanged));

        #endregion // EventPointStyle Property

        #region EventSpanStyle Property

        /// <summary>
        /// Identifies the <see cref="EventSpanStyle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty EventSpanStyleProperty =
            DependencyProperty.Register("EventSpanStyle", typeof(Style), typeof(TimelineSeries),
            new PropertyMetadata(OnPropertyChanged));

        #endregion // EventSpanStyle Property

        #region LegendItemStyle Property

        /// <summary>
        /// Identifies the <see cref="LegendItemStyle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty LegendItemStyleProperty =
            DependencyProperty.Register("LegendItemStyle", typeof(Style), typeof(TimelineSeries),
            new PropertyMetadata(OnPropertyChanged));

        #endregion // LegendItemStyle Property

        #region DataMapping Property

        /// <summary>
        /// Identifies the <see cref="DataMapping"/> dependency property
        /// </summary>
		public static readonly DependencyProperty DataMappingProperty =
            DependencyProperty.Register("DataMapping", typeof(string), typeof(TimelineSeries),
            new PropertyMetadata(null, OnDataMappingChanged));

        private static void OnDataMappingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineSeries)d).OnDataMappingChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnDataMappingChanged(string oldValue, string newValue)
        {
            // The mapping is parsed before binding because DataBind and AttachFastItemsSource read
            // BindParams to decide which fast columns to register.
            SplitDataMapping();
            DataBind();

            if (Timeline != null)
            {
                Timeline.SeriesChanged();
            }
        }

        private void SplitDataMapping()
        {
            if (DataMapping == null)
            {
                _bindColumns = null;
                _bindProperties = null;
                return;
            }

            // split the mapping parameter on semicolins to get the individual parameters
            string[] mappings = DataMapping.Split(new char[] { ';' });
            _bindColumns = new string[mappings.Length];
            _bindProperties = new string[mappings.Length];
            _bindParams = new Dictionary<string, string>();

            // A lone entry with no '=' is read as the Time column, so "Start" means "Time=Start".
            // This shortcut applies only when there is exactly one entry.
            if (mappings.Length == 1)
            {
                // for a shortcut we allow the first mapping to not be specified
                // however the Time column is only allowed to be implied in
                // this one case
                string[] pair = mappings[0].Split(new char[] { '=' });
                if (pair.Length == 1)
                {
                    pair = new string[2];
                    pair[0] = "Time";
                    pair[1] = mappings[0];
                }
                else if (pair.Length != 2)
                {
                    throw new InvalidOperationException("Bad format");
                }
                _bindProperties[0] = pair[0].Trim();
                _bindColumns[0] = pair[1].Trim();
                _bindParams.Add(_bindProperties[0], _bindColumns[0]);
                return;
            }

            for (int i = 0; i < mappings.Length; i++)
            {
                string[] param = mappings[i].Split(new char[] { '=' });

                // In a multi-entry mapping, a bare name becomes a property with an empty column.
                // CreateEntry skips it, and it never registers a fast column.
                if (param.Length == 1)
                {
                    param = new string[2];
                    param[0] = mappings[i];
                    param[1] = string.Empty;
                }
                else if (param.Length != 2)
                {
                    throw new InvalidOperationException("Bad format");
                }
                _bindProperties[i] = param[0].Trim();
                _bindColumns[i] = param[1].Trim();
                
                // If a property is named twice, the first column wins in BindParams. The parallel
                // arrays still keep every entry, so CreateEntry assigns the property more than
                // once, in order.
                if (!_bindParams.ContainsKey(_bindProperties[i]))
                {
                    _bindParams.Add(_bindProperties[i], _bindColumns[i]);
                }
            }
        }

        #endregion // DataMapping Property

        #region DataSource Property

        /// <summary>
        /// Identifies the <see cref="DataSource"/> dependency property
        /// </summary>
		public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(object), typeof(TimelineSeries),
            new PropertyMetadata(null, OnDataSourceChanged));

        private static void OnDataSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineSeries)d).OnDataSourceChanged(e.OldValue, e.NewValue);
        }

        private void OnDataSourceChanged(object oldValue, object newValue)
        {
            DataBind();

            if (Timeline != null)
            {
                // Pooled entries were built from the old source's items and must not be reused for
                // the new one.
                Timeline.Series.Pool.ClearActiveEntries(this);
                Timeline.SeriesChanged();
            }
        }

        /// <summary>
        /// Tears down any previous fast source before rebinding. Columns are deregistered before
        /// Detach, and the cached bounds and ItemType are reset so nothing from the old source
        /// survives.
        /// </summary>
        internal void DataBind()
        {
            if (FastItemsSource != null)
            {
                if (FastDurationColumn != null)
                {
                    FastItemsSource.DeregisterColumn(FastDurationColumn);
                    FastDurationColumn = null;
                }
                if (FastTimeColumn != null)
                {
                    FastItemsSource.DeregisterColumn(FastTimeColumn);
                    FastTimeColumn = null;
                }
                FastItemsSource.Detach();
                FastItemsSource = null;
                _fastSourceMinValue = double.NaN;
                _fastSourceMaxValue = double.NaN;
            }
            ItemType = null;

            // Binding needs both a data source and a parsed mapping, and the source must be
            // enumerable. Otherwise the series falls back to its own EventEntries.
            if (!IsValidDataSource || !(DataSource is IEnumerable))
            {
                return;
            }

            AttachFastItemsSource();
        }

        private void AttachFastItemsSource()
        {
            // This avoids rebuilding when Loaded fires again for a source that is still attached.
            if (FastItemsSource != null && FastItemsSource.ItemsSource == DataSource)
            {
                return;
            }

            FastItemsSource = new FastItemsSource();
            FastItemsSource.ItemsSource = DataSource as IEnumerable;
            FastItemsSource.Dispatcher = this.Dispatcher;
            FastItemsSource.Event += new EventHandler<FastItemsSourceEventArgs>(FastItemsSource_ItemsSourceChanged);

            // A fast column is registered only for Time and Duration, and only if the mapping
            // names them. When a column is absent, callers treat that value as 0.
            if (BindParams != null && BindParams.ContainsKey("Time"))
            {
                FastTimeColumn = FastItemsSource.RegisterColumn(BindParams["Time"]);
            }
            if (BindParams != null && BindParams.ContainsKey("Duration"))
            {
                FastDurationColumn = FastItemsSource.RegisterColumn(BindParams["Duration"]);
            }
        }

        /// <summary>
        /// This is the counterpart of AttachFastItemsSource used on unload. It also unsubscribes
        /// from the source event so the detached source no longer calls back into this series.
        /// </summary>
        private void DetachFastItemsSource()
        {
            if (FastItemsSource == null)
            {
                return;
            }
            FastItemsSource.Event -= FastItemsSource_ItemsSourceChanged;
            FastItemsSource.DeregisterColumn(FastTimeColumn);
            FastItemsSource.DeregisterColumn(FastDurationColumn);
            FastTimeColumn = FastDurationColumn = null;
            FastItemsSource.Detach();
            FastItemsSource = null;
            _fastSourceMinValue = double.NaN;
            _fastSourceMaxValue = double.NaN;
        }

        private void FastItemsSource_ItemsSourceChanged(object sender, FastItemsSourceEventArgs e)
        {
            if (Timeline != null && Timeline.Axis != null && Timeline.Axis.AxisPane != null)
            {
                // The axis pane caches content built from the old items, so it is cleared before
                // the series is re-laid out.
                Timeline.Axis.AxisPane.Clear();
            }

            UpdateFastMinMax(e);

            if (Timeline != null)
            {
                // Remove the changed entry from the pool
                if (e.Action == FastItemsSourceEventAction.Change)
                {
                    // On a Change event the pooled entry built from the old values of this item is
                    // discarded, so the next arrange recreates it from the current values.
                    if (null != Timeline.Series && null != Timeline.Series.Pool)
                    {
                        Timeline.Series.Pool.RemoveEntry(this, FastItemsSource[e.Position]);
                    }
                }

                // Several source notifications in one burst collapse into a single background
                // SeriesChanged rather than one rebuild per item.
                QueueSingleInvoke(() => Timeline.SeriesChanged());
            }
        }

        private List<Action> QueuedActions { get; set; }

        /// <summary>
        /// Delegates compare equal when they wrap the same method on the same target. A lambda from
        /// the same call site on the same instance is therefore found in QueuedActions while its
        /// invocation is still pending, and it is not queued again. The entry is removed only after
        /// it runs, so a later burst can schedule it again.
        /// </summary>
        private void QueueSingleInvoke(System.Action action)
        {
            if (QueuedActions == null)
            {
                QueuedActions = new List<Action>();
            }

            if (!QueuedActions.Contains(action))
            {
                QueuedActions.Add(action);
                // Background priority defers the work until pending input and layout have been
                // processed, which lets a batch of changes accumulate first.
                Dispatcher.BeginInvoke(new Action(() => { action(); QueuedActions.Remove(action); }), DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// Only an Insert can be folded into the cached bounds cheaply. Any other action may remove
        /// the current extreme, so both bounds are invalidated.
        /// </summary>
        private void UpdateFastMinMax(FastItemsSourceEventArgs e)
        {
            switch (e.Action)
            {
                // Actions not listed leave the cached bounds unchanged.
                default:
                    return;
                case FastItemsSourceEventAction.Insert:
                    // calculate the absolute time this event will end
                    double value = 0;
                    if (FastTimeColumn != null)
                    {
                        value = FastTimeColumn[e.Position];
                    }
                    // The start is kept separately because the minimum uses the start time and the
                    // maximum uses the end time (start plus duration).
                    double startValue = value;
                    if (FastDurationColumn != null)
                    {
                        value += FastDurationColumn[e.Position];
                    }

                    // update the max and min
                    // if we are not currently null
                    _fastSourceMaxValue = Math.Max(_fastSourceMaxValue, value);
                    _fastSourceMinValue = Math.Min(_fastSourceMinValue, startValue);
                    break;
                case FastItemsSourceEventAction.Remove:
                case FastItemsSourceEventAction.Replace:
                case FastItemsSourceEventAction.Change:
                case FastItemsSourceEventAction.Reset:
                    // since we don't know where this item fits in order to validate our min and max
                    // we will clear our test until the next time we need it
                    _fastSourceMinValue = double.NaN;
                    _fastSourceMaxValue = double.NaN;
                    break;
            }
        }

        #endregion // DataSource Property

        internal Type ItemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }

        /// <summary>
        /// Builds an entry for one data item by copying each mapped item property onto the entry
        /// property of the same mapping index, then tags the entry with this series.
        /// </summary>
        internal EventEntry CreateEntry(object current)
        {
            EventEntry entry = CreateEntry();

            entry.DataContext = current;
            for (int i = 0; i < _bindColumns.Length; i++)
            {
                string column = _bindColumns[i];
                string property = _bindProperties[i];

                if (string.IsNullOrEmpty(column))
                {
                    continue;
                }

                // The item type is taken from the first item seen and reused for every later item,
                // so all items are expected to share one type. DataBind resets it on rebind.
                if (ItemType == null)
                {
                    ItemType = current.GetType();
                }

                // Mapped columns that the item type does not expose are skipped rather than
                // failing.
                if (null == ItemType.GetProperty(column))
                {
                    continue;
                }
                object value = ItemType.GetProperty(column).GetValue(current, null);
                entry.GetType().GetProperty(property).SetValue(entry, value, null);
            }
            entry.Series = this;

            return entry;
        }

        /// <summary>
        /// Both DataSource and a parsed DataMapping are required. Without either, the series uses
        /// EventEntries.
        /// </summary>
        internal bool IsValidDataSource
        {
            get
            {
                return DataSource != null && _bindProperties != null;
            }
        }

        #region FastTimeColumn Property
        internal IFastItemColumn<double> FastTimeColumn
        {
            get
            {
                return this._fastTimeColumn;
            }
            set
            {
                this._fastTimeColumn = value;
            }
        }
        #endregion
        #region FastDurationColumn Property
        internal IFastItemColumn<double> FastDurationColumn
        {
            get
            {
                return this._fastDurationColumn;
            }
            set
            {
                this._fastDurationColumn = value;
            }
        }
        #endregion
        #region FastItemsSource Property
        internal FastItemsSource FastItemsSource
        {
            get
            {
                return this._fastItemsSource;
            }
            set
            {
                this._fastItemsSource = value;
            }
        }
        #endregion

        /// <summary>
        /// The value is read by reflection on the item's own type. The indexer throws
        /// KeyNotFoundException when the mapping has no Time entry.
        /// </summary>
        internal double GetTime(object item)
        {
            return Convert.ToDouble(item.GetType().GetProperty(BindParams["Time"]).GetValue(item, null), CultureInfoHelper.CultureToUse);
        }

        /// <summary>
        /// This throws KeyNotFoundException when the mapping has no Duration entry.
        /// </summary>
        internal double GetDuration(object item)
        {
            return Convert.ToDouble(item.GetType().GetProperty(BindParams["Duration"]).GetValue(item, null), CultureInfoHelper.CultureToUse);
        }

        #region InnerVisibility Property

        /// <summary>
        /// This property is bound to Visibility in the constructor, so hiding or showing the series
        /// reaches OnInnerVisibilityChanged and refreshes both the layout and the legend.
        /// </summary>
        static readonly DependencyProperty InnerVisibilityProperty = DependencyProperty.Register(
            "InnerVisibility", typeof(Visibility), typeof(TimelineSeries),
            new PropertyMetadata(OnInnerVisibilityChanged));

        Visibility InnerVisibility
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

        static void OnInnerVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineSeries)d).OnInnerVisibilityChanged((Visibility)e.OldValue, (Visibility)e.NewValue);
        }

        void OnInnerVisibilityChanged(Visibility oldValue, Visibility newValue)
        {
            if (this.Timeline != null)
            {
                this.Timeline.SeriesChanged();
                if (this.Timeline.Legend != null)
                {
                    this.Timeline.Legend.ArrangeElements();
                }
            }
        }

        #endregion // InnerVisibility Property

        /// <summary>
        /// Matching uses exact double equality against the entry time. In the bound path, new
        /// entries are created on every call, and when no Time column is registered every item's
        /// time counts as 0.
        /// </summary>
        internal IList<EventEntry> GetEntries(double time)
        {
            List<EventEntry> entries = new List<EventEntry>();
            if (!IsValidDataSource)
            {
                if (EventEntries != null)
                {
                    foreach (EventEntry entry in EventEntries)
                    {
                        if (entry.TimeValue == time)
                        {
                            entries.Add(entry);
                        }
                    }
                }
            }
            else
            {
                if (FastItemsSource != null)
                {
                    for (int i = 0; i < FastItemsSource.Count; i++)
                    {
                        if ((this.FastTimeColumn != null ? this.FastTimeColumn[i] : 0) == time)
                        {
                            EventEntry entry = CreateEntry(FastItemsSource[i]);
                            entries.Add(entry);
                        }
                    }
                }
            }
            return entries;
        }

        /// <summary>
        /// Gets/sets the dictionary of binding parameters that map the specified properties to the passed in DataSource
        /// </summary>
        private Dictionary<string, string> BindParams
        {
            get { return _bindParams; }
            set { _bindParams = value; }
        }

        #region Timeline Property

        private XamTimeline _timeline;

        internal XamTimeline Timeline
        {
            get { return _timeline; }
            set { _timeline = value; }
        }

        #endregion // Timeline Property

        #region SuspendPropertyUpdates Property

        private bool _suspendPropertyUpdates;

        internal bool SuspendPropertyUpdates
        {
            get { return _suspendPropertyUpdates; }
            set { _suspendPropertyUpdates = value; }
        }

        #endregion // SuspendPropertyUpdates Property

        /// <summary>
        /// The end of the latest event, meaning time plus duration. For example, Time 10 with
        /// Duration 5 gives 15. The bound path caches this value until it is invalidated.
        /// </summary>
        internal double MaxTimeValue
        {
            get
            {
                if (IsValidDataSource && FastItemsSource != null)
                {
                    if (double.IsNaN(_fastSourceMaxValue))
                    {
                        // The maximum is seeded with MinValue, so an empty source returns
                        // double.MinValue.
                        _fastSourceMaxValue = double.MinValue;
                        for (int i = 0; i < FastItemsSource.Count; i++)
                        {
                            double value = 0;
                            if (FastTimeColumn != null)
                            {
                                value = FastTimeColumn[i];
                            }
                            if (FastDurationColumn != null)
                            {
                                value += FastDurationColumn[i];
                            }
                            _fastSourceMaxValue = Math.Max(_fastSourceMaxValue, value);
                        }
                    }
                    return _fastSourceMaxValue;
                }

                // Manual entries are measured by EndTimeValue. An empty or null list yields
                // double.MinValue.
                double maxvalue = double.MinValue;

                if (EventEntries != null)
                {
                    // calculate the max value
                    foreach (EventEntry entry in EventEntries)
                    {
                        double value = entry.EndTimeValue;
                        if (maxvalue < value)
                        {
                            maxvalue = value;
                        }
                    }
                }

                return maxvalue;
            }
        }

        /// <summary>
        /// The earliest start time. Duration is ignored here.
        /// </summary>
        internal double MinTimeValue
        {
            get
            {
                if (IsValidDataSource && FastItemsSource != null)
                {
                    if (double.IsNaN(_fastSourceMinValue))
                    {
                        // The minimum is seeded with MaxValue, so an empty source returns
                        // double.MaxValue.
                        _fastSourceMinValue = double.MaxValue;
                        for (int i = 0; i < FastItemsSource.Count; i++)
                        {
                            double value = 0;
                            if (FastTimeColumn != null)
                            {
                                value = FastTimeColumn[i];
                            }
                            _fastSourceMinValue = Math.Min(_fastSourceMinValue, value);
                        }
                    }
                    return _fastSourceMinValue;
                }

                // An empty or null entry list yields double.MaxValue.
                double minvalue = double.MaxValue;

                if (null != this.EventEntries)
                {
                    // calculate the min value
                    foreach (EventEntry entry in this.EventEntries)
                    {
                        if (minvalue > entry.TimeValue)
                        {
                            minvalue = entry.TimeValue;
                        }
                    }
                }

                return minvalue;
            }
        }

        #region Series_CollectionChanged
        /// <summary>
        /// Keeps logical-tree ownership in step with the Entries collection.
        /// </summary>
        protected internal void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (EventEntry item in e.NewItems)
                    {
                        // Entries that already have a parent are not adopted. They still get this
                        // series assigned, but they are not tracked for removal.
                        if (item.Parent == null)
                        {
                            this.AddLogicalChild(item);
                            logicalChildren.Add(item);
                        }

                        item.Series = this;
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                    foreach (EventEntry item in e.OldItems)
                    {
                        // Only children this series added itself are removed from the logical
                        // tree.
                        if (logicalChildren.Contains(item))
                        {
                            this.RemoveLogicalChild(item);
                            logicalChildren.Remove(item);
                        }
                    }
                    if (e.Action == NotifyCollectionChangedAction.Replace)
                    {
                        // A Replace first releases the old items, then adopts the new ones through
                        // the Add branch.
                        goto case NotifyCollectionChangedAction.Add;
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    for (int i = 0; i < logicalChildren.Count; i++)
                    {
                        // On Reset, only tracked children that still report this series as parent
                        // are detached.
                        if (logicalChildren[i].Parent == this)
                        {
                            this.RemoveLogicalChild(logicalChildren[i]);
                        }
                    }

                    logicalChildren.Clear();
                    break;
            }

            // whene ever our Entries collections changes we need to remove the
            // AxisPanes or their contents will get stale
            if (Timeline != null && !this.SuspendPropertyUpdates && Timeline.Axis != null && Timeline.Axis.AxisPane != null)
            {
                Timeline.Axis.AxisPane.Clear();
                Timeline.ArrangeElements();
            }
        }

        #endregion Series_CollectionChanged

        static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TimelineSeries series = d as TimelineSeries;
            if (series != null)
            {
                series.OnPropertyChanged(e);
            }
        }

        void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Appearance changes only need a re-arrange, and only when the series belongs to a
            // timeline and updates are not suspended.
            if (this.Timeline != null && !this.SuspendPropertyUpdates)
            {
                this.Timeline.ArrangeElements();
            }
        }

		#region TimelineSeries_Unloaded

		/// <summary>
		/// Reset the values that are only valid while the control is shown
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void TimelineSeries_Unloaded(object sender, RoutedEventArgs e)
		{
			// Resources are released on unload unless the owning timeline asks to keep them.
			// Loaded reattaches them.
			if (this.Timeline == null || this.Timeline.ShouldKeepResourcesOnUnload == false)
			{
				this.DetachFastItemsSource();
			}
		}

		#endregion // TimelineSeries_Unloaded

		#region TimelineSeries_Loaded
		/// <summary>
		/// Reset the values that are only valid while the control is shown
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void TimelineSeries_Loaded(object sender, RoutedEventArgs e)
		{
			// This rebuilds the fast source that an earlier unload released. It does nothing if
			// the same source is still attached.
			AttachFastItemsSource();
		}

		#endregion // TimelineSeries_Loaded

		/// <summary>
		/// Construcutor
		/// </summary>
		protected TimelineSeries()
		{
			// Bind the inner visiblity to the outer visibility to enforce 
			// the fact that property changes on TimelineSeries shouldn't 
			// affect the underlying shape elements
			this.SetBinding(InnerVisibilityProperty, new Binding("Visibility") { Source = this });
            // Loaded and Unloaded pair up to attach the fast items source while the series is
            // shown and release it when it is not.
            this.Loaded += new RoutedEventHandler(this.TimelineSeries_Loaded);
            this.Unloaded += new RoutedEventHandler(this.TimelineSeries_Unloaded);
        }

        #endregion // DependencyProperties

        #region Properties

        #region Public Properties

        #region Title

        /// <summary>
        /// Gets/sets the title of the series
        /// </summary>
		[TypeConverter(typeof(ObjectConverter))]
		public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        #endregion // Title

        #region Fill

        /// <summary>
        /// Gets/sets the default brush used to paint within the series items.
        /// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to specify the general color of the bars in the Timeline, markers used in the Timeline, and the text* beneath the bars.  Use the more specific properties such as the <see cref="EventSpanStyle"/> and <see cref="LegendItemStyle"/> to specify the colors of the bars appearing in the legend.
		/// </para>
		/// <para class="note">
		/// <b>Note:</b> When <see cref="HollowFill"/> has been set, this property is ignored for the rendering of the <see cref="EventSpan"/> and <see cref="EventPoint"/> elements.
		/// </para>
		/// </remarks>
		/// <seealso cref="Fill"/>
		/// <seealso cref="Series.HollowFill"/>
		/// <seealso cref="Stroke"/>
		/// <seealso cref="Series.Stroke"/>
        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        #endregion // Fill

        #region HollowFill

        /// <summary>
        /// Gets/sets the hollow brush used to paint within the series items.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Use this property to specify the general color of marker borders in the Timeline.  Use the more specific properties such as the <see cref="EventSpanStyle"/> and <see cref="LegendItemStyle"/> to specify the colors of the bars appearing in the legend.
        /// </para>
		/// <para class="note">
		/// <b>Note:</b> The <see cref="Stroke"/> and <see cref="Series.Stroke"/> properties are ignored for the rendering of the <see cref="EventSpan"/> and <see cref="EventPoint"/> elements.
		/// </para>
		/// </remarks>
		/// <seealso cref="HollowFill"/>
        public Brush HollowFill
        {
            get { return (Brush)GetValue(HollowFillProperty); }
            set { SetValue(HollowFillProperty, value); }
        }

        #endregion // HollowFill

        #region Stroke

        /// <summary>
        /// Gets/sets the default brush used to paint line elements within the series items.
        /// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to specify the general color of the bar and marker borders in the Timeline.  Use the more specific properties such as the <see cref="EventSpanStyle"/> and <see cref="LegendItemStyle"/> to specify the colors of the bars appearing in the legend.
		/// </para>
		/// <para class="note">
		/// <b>Note:</b> The <see cref="HollowFill"/> or <see cref="Series.Stroke"/> properties are ignored for the rendering of the <see cref="EventSpan"/> and <see cref="EventPoint"/> elements.
		/// </para>
		/// </remarks>
		/// <seealso cref="Stroke"/>		
        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        #endregion // Stroke

        #region Position

        /// <summary>
        /// Gets/sets a value that determines if the series items should be split by their location in relation to the timeline.
        /// </summary>
		public Position Position
		{
			get
			{
				return (Position)this.GetValue(TimelineSeries.PositionProperty);
			}
			set
			{
				this.SetValue(TimelineSeries.PositionProperty, value);
			}
		}

        #endregion // Position

        #region EventTitleStyle

        /// <summary>
        /// Gets/sets the <see cref="EventTitle"/> style.
        /// </summary>
        public Style EventTitleStyle
        {
            get { return (Style)GetValue(EventTitleStyleProperty); }
            set { SetValue(EventTitleStyleProperty, value); }
        }

        #endregion // EventTitleStyle

        #region EventDetailsStyle

        /// <summary>
        /// Gets/sets the default <see cref="Style"/> for the <see cref="EventDetails"/> elements in this series.
        /// </summary>
        public Style EventDetailsStyle
        {
            get { return (Style)GetValue(EventDetailsStyleProperty); }
            set { SetValue(EventDetailsStyleProperty, value); }
        }

        #endregion // EventDetailsStyle

        #region EventPointStyle

        /// <summary>
		/// Gets/sets the default <see cref="Style"/> for the <see cref="EventPoint"/> elements in this series.
        /// </summary>
		/// <remarks>
		/// <para class="body">
		/// This style is applied to the <see cref="EventPoint"/> elements at design-time.  For information on the properties affecting final rendering see the <see cref="Fill"/> and <see cref="HollowFill"/> properties.
		/// </para>
		/// </remarks>
        public Style EventPointStyle
        {
            get { return (Style)GetValue(EventPointStyleProperty); }
            set { SetValue(EventPointStyleProperty, value); }
        }

        #endregion // EventPointStyle

        #region EventSpanStyle

        /// <summary>
        /// Gets/sets the <see cref="EventSpan"/> style.
        /// </summary>
		/// <remarks>
		/// <para class="body">
		/// This style is applied to the <see cref="EventSpan"/> elements at design-time.  For information on the properties affecting final rendering see the <see cref="Fill"/> and <see cref="HollowFill"/> properties.
		/// </para>
		/// </remarks>
        public Style EventSpanStyle
        {
            get { return (Style)GetValue(EventSpanStyleProperty); }
            set { SetValue(EventSpanStyleProperty, value); }
        }

        #endregion // EventSpanStyle

        #region LegendItemStyle

        /// <summary>
        /// Gets/sets the <see cref="LegendItem"/> style.
        /// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to change the color of the corresponding <see cref="LegendItem"/> element.
		/// </para>
		/// </remarks>
        public Style LegendItemStyle
        {
            get { return GetValue(LegendItemStyleProperty) as Style; }
            set { SetValue(LegendItemStyleProperty, value); }
        }

        #endregion // LegendItemStyle

        #region DataMapping

        /// <summary>
        /// Gets/sets the mapping of the data source columns to the entry properties.
        /// </summary>
        public string DataMapping
        {
            get { return (string)GetValue(DataMappingProperty); }
            set { SetValue(DataMappingProperty, value); }
        }

        #endregion // DataMapping

        #region DataSource

        /// <summary>
        /// Gets/sets the data source providing the entries of the series.
        /// </summary>
        public object DataSource
        {
            get { return GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        #endregion // DataSource

        #endregion Public Properties

        #endregion Properties
        #region Methods

        /// <summary>
        /// Exposes only the entries this series adopted, not every item in Entries.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                return this.logicalChildren.GetEnumerator();
            }
        }

		#region CreateEntry
		/// <summary>
		/// Implementation function
		/// </summary>
		/// <returns>Returns an <see cref="EventEntry"/> object.</returns>
        internal abstract EventEntry CreateEntry();
		#endregion CreateEntry

		#endregion Methods
    }
}
