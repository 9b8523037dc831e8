using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics;
using System.Collections.ObjectModel;
using System.Collections;
using System.Collections.Specialized;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// A collection of <see cref="DateTimeEntry"/>s.
    /// </summary>
    /// <remarks>
    /// <p class="body">The DateTimeSeries is a collection of <see cref="DateTimeEntry"/> instances. 
    /// The Entries property stores them.</p>
    /// </remarks>
    /// <seealso cref="DateTimeEntry"/>
    /// <seealso cref="DateTimeSeries.Entries"/>
	public class DateTimeSeries : TimelineSeries
    {
        #region Constructor
        /// <summary>
        /// The registered default is null, so each instance gets its own collection here. The
        /// assignment runs OnEntriesChanged, which subscribes to the new collection from the start.
        /// </summary>
        public DateTimeSeries() : base()
        {
            Entries = new ObservableCollection<DateTimeEntry>();
        }
        #endregion //Constructor

        #region Properties

        #region Entries

        /// <summary>
        /// Identifies the <see cref="Entries"/> dependency property
        /// </summary>
        public static readonly DependencyProperty EntriesProperty = DependencyProperty.Register("Entries", typeof(ObservableCollection<DateTimeEntry>), typeof(DateTimeSeries), new PropertyMetadata(null, OnEntriesChanged));

        /// <summary>
        /// Gets or sets the entries collection.
        /// </summary>
        public ObservableCollection<DateTimeEntry> Entries
        {
            get
            {
                return (ObservableCollection<DateTimeEntry>)GetValue(EntriesProperty);
            }
            set
            {
                SetValue(EntriesProperty, value);
            }
        }

        /// <summary>
        /// This dependency property callback forwards the old and new values to the overridable
        /// instance handler.
        /// </summary>
        private static void OnEntriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DateTimeSeries)d).OnEntriesChanged((ObservableCollection<DateTimeEntry>)e.OldValue, (ObservableCollection<DateTimeEntry>)e.NewValue);
        }

        /// <summary>
        /// Invoked when the Entries property has changed.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <seealso cref="Entries"/>
        protected virtual void OnEntriesChanged(ObservableCollection<DateTimeEntry> oldValue, ObservableCollection<DateTimeEntry> newValue)
        {
            // Detaching from the replaced collection stops its later changes from reaching this
            // series.
            if (oldValue != null)
                oldValue.CollectionChanged -= new NotifyCollectionChangedEventHandler(Series_CollectionChanged);

            if (newValue != null)
            {
                // Entries already in the collection get their back reference to this series before
                // the timeline is arranged. CollectionChanged is subscribed only afterwards, so
                // later additions arrive through Series_CollectionChanged.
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

            // Each item is cast to EventEntry, so an element of any other type throws
            // InvalidCastException.
            foreach (EventEntry item in newItems)
            {
                item.Series = this;
            }
        }

        #endregion // Entries

        #region MinTime

        /// <summary>
        /// Gets the minimum time of all the event entries in the <see cref="DateTimeSeries.Entries"/> collection.
        /// </summary>
        public DateTime MinTime
        {
            get
            {
                // Entries must not be null here, or enumeration throws. Seeding with MaxValue lets
                // the first entry always replace it. An entry exactly at MaxValue is also reported
                // as MinValue.
                DateTime min = DateTime.MaxValue;

                foreach (DateTimeEntry evt in Entries)
                {
                    // This uses the start Time while MaxTime uses EndTime, so the pair spans from
                    // the earliest start to the latest end.
                    if (min > evt.Time)
                    {
                        min = evt.Time;
                    }
                }

                // COMPAT - if there are no items return MinValue
                if (min == DateTime.MaxValue)
                    return DateTime.MinValue;

                return min;
            }
        }

        #endregion // MinTime

        #region MaxTime

        /// <summary>
        /// Gets the maximum time of all the event entries in the <see cref="DateTimeSeries.Entries"/> collection.
        /// </summary>
        public DateTime MaxTime
        {
            get
            {
                // With no entries, or when every EndTime is MinValue, the result is MaxValue. An
                // empty series therefore reports a range from MinValue to MaxValue.
                DateTime max = DateTime.MinValue;

                foreach (DateTimeEntry evt in Entries)
                {
                    DateTime endTime = evt.EndTime;
                    if (max < endTime)
                    {
                        max = endTime;
                    }
                }

                // COMPAT - if the max is DateTime.MinValue, return MaxValue
                if (max == DateTime.MinValue)
                    return DateTime.MaxValue;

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
                return DataType.DateTime;
            }
        }
            #endregion //DataType

            #region EventEntries
            /// <summary>
            /// The base class gets the same collection instance that Entries holds, typed as IList.
            /// </summary>
            internal override IList EventEntries
            {
                get { return this.Entries; }
            }
            #endregion //EventEntries

            #region CreateEntry

        /// <summary>
        /// Returns a DateTimeEntry, so entries created through the base class match the element
        /// type of Entries.
        /// </summary>
        internal override EventEntry CreateEntry()
        {
            return new DateTimeEntry();
        }
            #endregion //CreateEntry

        #endregion // Base class overrides
    }
}
