/*
 * Keeps a numeric timeline series built on an observable collection of NumericTimeEntry items.
 * Replacing the Entries collection stamps this series as the owner of each entry, asks an attached
 * timeline to rearrange its elements, and moves the base class's Series_CollectionChanged
 * subscription to the new collection. MinTime and MaxTime scan the entries on each read, and the
 * base overrides report the numeric data type, expose the same collection as an IList, and create
 * blank entries.
 */
using System.Collections.Generic;
using System.Windows;
using Infragistics;
using System.Collections.ObjectModel;
using System.Collections;
using System.Collections.Specialized;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// A collection of <see cref="NumericTimeEntry"/>s.
    /// </summary>
    /// <remarks>
    /// <p class="body">The NumericTimeSeries is a collection of <see cref="NumericTimeEntry"/> instances. 
    /// The Entries property stores them.</p>
    /// </remarks>
    /// <seealso cref="NumericTimeEntry"/>
    /// <seealso cref="NumericTimeSeries.Entries"/>
	public class NumericTimeSeries : TimelineSeries
    {
        #region Constructor
        public NumericTimeSeries() : base()
        {
            // Assigning through the dependency property makes OnEntriesChanged run with a null old
            // value, so a new series owns and listens to its default collection from the start.
            Entries = new ObservableCollection<NumericTimeEntry>();
        }
        #endregion //Constructor

        #region Properties

        #region Entries

        /// <summary>
        /// Identifies the <see cref="Entries"/> dependency property
        /// </summary>
        public static readonly DependencyProperty EntriesProperty = DependencyProperty.Register("Entries", typeof(ObservableCollection<NumericTimeEntry>), typeof(NumericTimeSeries), new PropertyMetadata(null, OnEntriesChanged));

        /// <summary>
        /// Gets or sets the entries collection.
        /// </summary>
        public ObservableCollection<NumericTimeEntry> Entries
        {
            get
            {
                return (ObservableCollection<NumericTimeEntry>)GetValue(EntriesProperty);
            }
            set
            {
                SetValue(EntriesProperty, value);
            }
        }

        private static void OnEntriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NumericTimeSeries)d).OnEntriesChanged((ObservableCollection<NumericTimeEntry>)e.OldValue, (ObservableCollection<NumericTimeEntry>)e.NewValue);
        }

        /// <summary>
        /// The old collection is unsubscribed first, so edits to a replaced collection no longer
        /// reach this series. Ownership is set before ArrangeElements runs, and the rearrangement
        /// happens only when a timeline is attached.
        /// </summary>
        private void OnEntriesChanged(ObservableCollection<NumericTimeEntry> oldValue, ObservableCollection<NumericTimeEntry> newValue)
        {
            if (oldValue != null)
                oldValue.CollectionChanged -= new NotifyCollectionChangedEventHandler(Series_CollectionChanged);

            if (newValue != null)
            {
                SetProperties(newValue);

                if (this.Timeline != null)
                    this.Timeline.ArrangeElements();

                newValue.CollectionChanged += new NotifyCollectionChangedEventHandler(Series_CollectionChanged);
            }
        }

        private void SetProperties(IList newItems)
        {
            if (newItems == null)
            {
                return;
            }

            // The foreach casts each item to EventEntry. Every item in a NumericTimeEntry
            // collection passes that cast.
            foreach (EventEntry item in newItems)
            {
                item.Series = this;
            }
        }

        #endregion // Entries

        #region MinTime

        /// <summary>
        /// Gets the minimum time of all the event entries in the <see cref="NumericTimeSeries.Entries"/> collection.
        /// </summary>
        public double MinTime
        {
            get
            {
                // An empty collection leaves double.MaxValue as the result. For start times 5, 2
                // and 8, the result is 2.
                double min = double.MaxValue;

                foreach (NumericTimeEntry evt in Entries)
                {
                    if (min > evt.Time)
                    {
                        min = evt.Time;
                    }
                }
                return min;
            }
        }

        #endregion // MinTime

        #region MaxTime

        /// <summary>
        /// Gets the maximum time of all the event entries in the <see cref="NumericTimeSeries.Entries"/> collection.
        /// </summary>
        public double MaxTime
        {
            get
            {
                // An empty collection leaves double.MinValue as the result. Each entry is compared
                // by EndTime, which is Time plus Duration. For example, Time 3 with Duration 4
                // counts as 7, so a span can set the maximum even when its start is not the
                // latest.
                double max = double.MinValue;

                foreach (NumericTimeEntry evt in Entries)
                {
                    double endTime = evt.EndTime;
                    if (max < endTime)
                    {
                        max = endTime;
                    }
                }
                return max;
            }
        }

        #endregion // MaxTime

        #endregion // Properties

        #region Base class overrides

            #region DataType
        internal override DataType DataType
        {
            get
            {
                return DataType.Numeric;
            }
        }
            #endregion //DataType

            #region EventEntries
            /// <summary>
            /// Returns the same collection instance that Entries holds, typed as a non-generic
            /// IList for the base class.
            /// </summary>
            internal override IList EventEntries
            {
                get { return this.Entries; }
            }
            #endregion //EventEntries

            #region CreateEntry

        /// <summary>
        /// The returned entry has no Series set here. Only SetProperties, which runs when Entries
        /// is replaced, assigns an owner in this class.
        /// </summary>
        internal override EventEntry CreateEntry()
        {
            return new NumericTimeEntry();
        }
            #endregion //CreateEntry

        #endregion // Base class overrides
    }
}
