// Stand-in for FastItemsSource of Infragistics' shared WPF assemblies (InfragisticsWPF): the items of a
// data source with columns of their numeric values, following the source's changes. Written from the
// library's callers, not from the maker's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Threading;

namespace Infragistics
{
	/// <summary>
	/// The items of <see cref="ItemsSource"/>, with columns of their values registered by property name.
	/// </summary>
	public class FastItemsSource
	{
		#region Members

		private readonly List<object> _items = new List<object>();
		private readonly List<FastItemColumn> _columns = new List<FastItemColumn>();
		private IEnumerable _itemsSource;

		#endregion // Members

		#region Properties

		/// <summary>
		/// Occurs once the items show a change of the source or of one of its items.
		/// </summary>
		public event EventHandler<FastItemsSourceEventArgs> Event;

		/// <summary>
		/// Gets or sets the dispatcher on whose thread the changes are taken in and <see cref="Event"/> is raised.
		/// </summary>
		public Dispatcher Dispatcher { get; set; }

		/// <summary>
		/// Gets or sets the source of the items; null holds none.
		/// </summary>
		public IEnumerable ItemsSource
		{
			get
			{
				return _itemsSource;
			}
			set
			{
				this.Detach();
				_itemsSource = value;

				INotifyCollectionChanged collection = _itemsSource as INotifyCollectionChanged;
				if (collection != null)
				{
					collection.CollectionChanged += this.ItemsSource_CollectionChanged;
				}
				this.Reload();
			}
		}

		/// <summary>
		/// Gets the number of items.
		/// </summary>
		public int Count
		{
			get { return _items.Count; }
		}

		/// <summary>
		/// Gets the item at the given position.
		/// </summary>
		public object this[int index]
		{
			get { return _items[index]; }
		}

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Returns a column whose i-th value is the given property of item i as a double.
		/// </summary>
		public IFastItemColumn<double> RegisterColumn(string propertyName)
		{
			FastItemColumn column = new FastItemColumn(propertyName);
			column.Load(_items);
			_columns.Add(column);
			return column;
		}

		/// <summary>
		/// Stops filling the given column.
		/// </summary>
		public void DeregisterColumn(IFastItemColumn<double> column)
		{
			_columns.Remove(column as FastItemColumn);
		}

		/// <summary>
		/// Stops following the source and its items.
		/// </summary>
		public void Detach()
		{
			INotifyCollectionChanged collection = _itemsSource as INotifyCollectionChanged;
			if (collection != null)
			{
				collection.CollectionChanged -= this.ItemsSource_CollectionChanged;
			}
			this.UnwatchItems();
		}

		private void UnwatchItems()
		{
			foreach (INotifyPropertyChanged item in this.NotifyingItems())
			{
				item.PropertyChanged -= this.Item_PropertyChanged;
			}
		}

		private void Reload()
		{
			_items.Clear();
			if (_itemsSource != null)
			{
				foreach (object item in _itemsSource)
				{
					_items.Add(item);
				}
			}

			foreach (INotifyPropertyChanged item in this.NotifyingItems())
			{
				item.PropertyChanged += this.Item_PropertyChanged;
			}
			this.LoadColumns();
		}

		private void LoadColumns()
		{
			foreach (FastItemColumn column in _columns)
			{
				column.Load(_items);
			}
		}

		private IEnumerable<INotifyPropertyChanged> NotifyingItems()
		{
			foreach (object item in _items)
			{
				INotifyPropertyChanged notifying = item as INotifyPropertyChanged;
				if (notifying != null)
				{
					yield return notifying;
				}
			}
		}

		private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnDispatcher(() =>
			{
				this.UnwatchItems();
				this.Reload();
				switch (e.Action)
				{
					case NotifyCollectionChangedAction.Add when e.NewStartingIndex >= 0:
						for (int i = 0; i < e.NewItems.Count; i++)
						{
							this.Raise(FastItemsSourceEventAction.Insert, e.NewStartingIndex + i);
						}
						break;
					case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0:
						for (int i = 0; i < e.OldItems.Count; i++)
						{
							this.Raise(FastItemsSourceEventAction.Remove, e.OldStartingIndex);
						}
						break;
					case NotifyCollectionChangedAction.Replace when e.NewStartingIndex >= 0:
						for (int i = 0; i < e.NewItems.Count; i++)
						{
							this.Raise(FastItemsSourceEventAction.Replace, e.NewStartingIndex + i);
						}
						break;
					default:
						this.Raise(FastItemsSourceEventAction.Reset, -1);
						break;
				}
			});
		}

		private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.OnDispatcher(() =>
			{
				int position = _items.IndexOf(sender);
				if (position >= 0)
				{
					this.LoadColumns();
					this.Raise(FastItemsSourceEventAction.Change, position);
				}
			});
		}

		private void OnDispatcher(Action action)
		{
			if (this.Dispatcher == null || this.Dispatcher.CheckAccess())
			{
				action();
			}
			else
			{
				this.Dispatcher.BeginInvoke(action);
			}
		}

		private void Raise(FastItemsSourceEventAction action, int position)
		{
			EventHandler<FastItemsSourceEventArgs> handler = this.Event;
			if (handler != null)
			{
				handler(this, new FastItemsSourceEventArgs(action, position));
			}
		}

		#endregion // Methods

		#region FastItemColumn

		private class FastItemColumn : ReadOnlyCollection<double>, IFastItemColumn<double>
		{
			private readonly string _propertyName;

			public FastItemColumn(string propertyName)
				: base(new List<double>())
			{
				_propertyName = propertyName;
			}

			public void Load(List<object> items)
			{
				this.Items.Clear();
				foreach (object item in items)
				{
					this.Items.Add(this.GetValue(item));
				}
			}

			private double GetValue(object item)
			{
				PropertyInfo property = item == null ? null : item.GetType().GetProperty(_propertyName);
				object value = property == null ? null : property.GetValue(item, null);

				if (value is DateTime)
				{
					return ((DateTime)value).Ticks;
				}
				if (value is TimeSpan)
				{
					return ((TimeSpan)value).Ticks;
				}
				return Convert.ToDouble(value, CultureInfoHelper.CultureToUse);
			}
		}

		#endregion // FastItemColumn
	}

	/// <summary>
	/// A column of values of the items of a <see cref="FastItemsSource"/>, one for each item.
	/// </summary>
	public interface IFastItemColumn<T> : IList<T>
	{
	}

	/// <summary>
	/// Provides data for the <see cref="FastItemsSource.Event"/> event.
	/// </summary>
	public class FastItemsSourceEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FastItemsSourceEventArgs"/> class.
		/// </summary>
		public FastItemsSourceEventArgs(FastItemsSourceEventAction action, int position)
		{
			this.Action = action;
			this.Position = position;
		}

		/// <summary>
		/// Gets what changed.
		/// </summary>
		public FastItemsSourceEventAction Action { get; private set; }

		/// <summary>
		/// Gets the position of the item that changed; -1 on a reset.
		/// </summary>
		public int Position { get; private set; }
	}

	/// <summary>
	/// What changed in a <see cref="FastItemsSource"/>.
	/// </summary>
	public enum FastItemsSourceEventAction
	{
		/// <summary>An item was inserted.</summary>
		Insert,

		/// <summary>An item was removed.</summary>
		Remove,

		/// <summary>An item was replaced.</summary>
		Replace,

		/// <summary>A property of an item changed.</summary>
		Change,

		/// <summary>The items changed as a whole.</summary>
		Reset
	}
}
