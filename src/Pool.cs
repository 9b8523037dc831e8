/*
 * Caches one EventEntry per data item for each TimelineSeries and tracks which items the current
 * pass has marked as in use, either by the series or by the preview axis. AddSeriesEntry and
 * AddPreviewAxisEntry fill the cache and mark items, and GetEntry reads the cache back.
 * RemoveUnused then cuts the cache down to the marked items, and the Clear methods reset the
 * marks. ActiveEntries is replaced as a whole by RemoveUnused, while the two used-item maps are
 * only emptied by explicit calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace Infragistics.Controls.Timelines
{
	internal class Pool
	{
		#region Private Members

		/// <summary>
		/// Items marked as in use by a series during the current pass, keyed by series; the lists
		/// hold no duplicates.
		/// </summary>
		Dictionary<TimelineSeries, List<object>> _usedSeriesItems;
		/// <summary>
		/// Items marked as in use by the preview axis, kept apart so that RemoveUnused retains them
		/// even when the series did not mark them.
		/// </summary>
		Dictionary<TimelineSeries, List<object>> _usedPreviewAxisItems;

		/// <summary>
		/// The cache itself: per series, the EventEntry created for each data item.
		/// </summary>
		Dictionary<TimelineSeries, Dictionary<object, EventEntry>> _activeEntries;

		#endregion Private Members

		#region Constructor

		public Pool()
		{
			ActiveEntries = new Dictionary<TimelineSeries, Dictionary<object, EventEntry>>();
			UsedSeriesItems = new Dictionary<TimelineSeries, List<object>>();
			UsedPreviewAxisItems = new Dictionary<TimelineSeries, List<object>>();
		}
		#endregion Constructor

		#region Properties

		#region Private/Internal

		#region UsedSeriesItems

		Dictionary<TimelineSeries, List<object>> UsedSeriesItems
		{
			get
			{
				return _usedSeriesItems;
			}
			set
			{
				_usedSeriesItems = value;
			}
		}

		#endregion UsedSeriesItems

		#region UsedPreviewAxisItems

		Dictionary<TimelineSeries, List<object>> UsedPreviewAxisItems
		{
			get
			{
				return _usedPreviewAxisItems;
			}
			set
			{
				_usedPreviewAxisItems = value;
			}
		}

		#endregion UsedPreviewAxisItems

		#region ActiveEntries

		Dictionary<TimelineSeries, Dictionary<object, EventEntry>> ActiveEntries
		{
			get
			{
				return _activeEntries;
			}
			set
			{
				_activeEntries = value;
			}
		}

		#endregion ActiveEntries

		#endregion Private/Internal

		#endregion Properties

		#region Methods

		#region GetEntry
		/// <summary>
		/// Returns null when either the series or the item has no cached entry, so callers must
		/// treat null as a cache miss.
		/// </summary>
		public EventEntry GetEntry(TimelineSeries series, object item)
		{
			if (ActiveEntries.ContainsKey(series) == true)
			{
				Dictionary<object, EventEntry> itemDictionary = ActiveEntries[series];
				if (itemDictionary.ContainsKey(item))
					return itemDictionary[item];
			}
			return null;
		}

		#endregion GetEntry

		#region AddSeriesEntry

		/// <summary>
		/// Creates the per-series dictionary and list lazily; if the item is already cached, the
		/// existing entry is kept and the passed entry is ignored, but the item is still marked as
		/// used.
		/// </summary>
		public void AddSeriesEntry(TimelineSeries series, object item, EventEntry entry)
		{
			// cache AE
			Dictionary<object, EventEntry> itemDictionary;

			if (ActiveEntries.ContainsKey(series) == true)
				itemDictionary = ActiveEntries[series];
			else
			{
				itemDictionary = new Dictionary<object, EventEntry>();
				ActiveEntries.Add(series, itemDictionary);
			}

			if (false == itemDictionary.ContainsKey(item))
				itemDictionary.Add(item, entry);


			// Make sure used series items reflects that.
			List<object> usedItems;

			if (UsedSeriesItems.ContainsKey(series) == true)
				usedItems = UsedSeriesItems[series];
			else
			{
				usedItems = new List<object>();
				UsedSeriesItems.Add(series, usedItems);
			}

			if (false == usedItems.Contains(item))
				usedItems.Add(item);
		}

		/// <summary>
		/// Same caching as AddSeriesEntry, but the mark goes into the preview-axis list, so the
		/// entry survives RemoveUnused on that basis alone.
		/// </summary>
		public void AddPreviewAxisEntry(TimelineSeries series, object item, EventEntry entry)
		{
			// cache AE
			Dictionary<object, EventEntry> itemDictionary;

			if (ActiveEntries.ContainsKey(series) == true)
				itemDictionary = ActiveEntries[series];
			else
			{
				itemDictionary = new Dictionary<object, EventEntry>();
				ActiveEntries.Add(series, itemDictionary);
			}

			if (false == itemDictionary.ContainsKey(item))
				itemDictionary.Add(item, entry);


			// special case where we can't remove the item because it is used in preview axis
			List<object> usedItems;

			if (UsedPreviewAxisItems.ContainsKey(series) == true)
				usedItems = UsedPreviewAxisItems[series];
			else
			{
				usedItems = new List<object>();
				UsedPreviewAxisItems.Add(series, usedItems);
			}

			if (false == usedItems.Contains(item))
				usedItems.Add(item);
		}

		#endregion AddSeriesEntry

		#region RemoveEntry
		/// <summary>
		/// Removes the item from the cache and from both used lists, and drops any series key whose
		/// dictionary or list becomes empty, so later lookups see no stale empty containers.
		/// </summary>
		public void RemoveEntry(TimelineSeries series, object item)
		{
			// remove from AE
			if (ActiveEntries.ContainsKey(series) == true)
			{
				Dictionary<object, EventEntry> itemDictionary = ActiveEntries[series];

				if (itemDictionary.ContainsKey(item))
					itemDictionary.Remove(item);

				if (itemDictionary.Count == 0)
					ActiveEntries.Remove(series);
			}

			// clear the cached used items
			if (UsedSeriesItems.ContainsKey(series) == true)
			{
				List<object> usedItems = UsedSeriesItems[series];

				if (usedItems.Contains(item) == true)
					usedItems.Remove(item);

				if (usedItems.Count == 0)
					UsedSeriesItems.Remove(series);
			}

			if (UsedPreviewAxisItems.ContainsKey(series) == true)
			{
				List<object> usedItems = UsedPreviewAxisItems[series];

				if (usedItems.Contains(item) == true)
					usedItems.Remove(item);

				if (usedItems.Count == 0)
					UsedPreviewAxisItems.Remove(series);
			}
		}
		#endregion RemoveEntry

		#region RemoveUnused

		/// <summary>
		/// Rebuilds the cache from the marks: each series keeps only entries whose items appear in
		/// either used list and are still cached, and series with no marks vanish. For example,
		/// cached {a,b,c}, series marks [a], preview marks [c,a] gives {a,c}. It indexes
		/// ActiveEntries directly, so every marked series is expected to still have a cache
		/// dictionary.
		/// </summary>
		public void RemoveUnused()
		{
			Dictionary<TimelineSeries, Dictionary<object, EventEntry>> remainingUsedEntries = new Dictionary<TimelineSeries, Dictionary<object, EventEntry>>();

			foreach (TimelineSeries series in UsedSeriesItems.Keys)
			{
				var activeItems = ActiveEntries[series];
				var dictionary = UsedSeriesItems[series].Where(activeItems.ContainsKey).ToDictionary(item => item, item => activeItems[item]);

				remainingUsedEntries.Add(series, dictionary);
			}

			foreach (TimelineSeries series in UsedPreviewAxisItems.Keys)
			{
				var activeItems = ActiveEntries[series];

				// A series marked only by the preview axis has no dictionary yet from the first
				// loop.
				if (remainingUsedEntries.ContainsKey(series) == false)
					remainingUsedEntries.Add(series, new Dictionary<object, EventEntry>());

				var dictionary = remainingUsedEntries[series];

				foreach (var item in UsedPreviewAxisItems[series])
				{
					// Skips items already copied in the first loop and marked items that are no
					// longer cached.
					if (!dictionary.ContainsKey(item) && activeItems.ContainsKey(item))
					{
						dictionary.Add(item, activeItems[item]);
					}
				}
			}

			ActiveEntries = remainingUsedEntries;
		}

		#endregion RemoveUnused

		#region ClearActiveEntries
		/// <summary>
		/// Empties the series dictionary but leaves the key in place, so the series still counts as
		/// present.
		/// </summary>
		public void ClearActiveEntries(TimelineSeries series)
		{
			if (ActiveEntries.ContainsKey(series))
				ActiveEntries[series].Clear();
		}
		#endregion ClearActiveEntries

		#region ClearUsedSeriesItems

		public void ClearUsedSeriesItems()
		{
			UsedSeriesItems.Clear();
		}

		#endregion ClearUsedSeriesItems

		#region ClearUsedPreviewAxisItems

		public void ClearUsedPreviewAxisItems()
		{
			UsedPreviewAxisItems.Clear();
		}

		#endregion // ClearUsedPreviewAxisItems

		#region Clear

		/// <summary>
		/// Resets only the marks; cached entries stay until RemoveUnused runs.
		/// </summary>
		public void Clear()
		{
			UsedSeriesItems.Clear();
			UsedPreviewAxisItems.Clear();
		}
		#endregion Clear

		#endregion Methods
	}
}
