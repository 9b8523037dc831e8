// Stand-in for PriorityQueue of Infragistics' shared WPF assemblies (InfragisticsWPF): a queue that gives
// the item of the highest priority first. Written from the library's callers, not from the maker's code.
using System;
using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>
	/// A queue whose <see cref="Dequeue"/> gives the item of the highest priority first: a binary heap.
	/// </summary>
	public class PriorityQueue<T>
	{
		private readonly List<KeyValuePair<double, T>> _heap = new List<KeyValuePair<double, T>>();

		/// <summary>
		/// Gets the number of items in the queue.
		/// </summary>
		public int Count
		{
			get { return _heap.Count; }
		}

		/// <summary>
		/// Adds an item with the given priority.
		/// </summary>
		public void Enqueue(T item, double priority)
		{
			_heap.Add(new KeyValuePair<double, T>(priority, item));

			int child = _heap.Count - 1;
			while (child > 0)
			{
				int parent = (child - 1) / 2;
				if (_heap[parent].Key >= _heap[child].Key)
				{
					break;
				}
				this.Swap(parent, child);
				child = parent;
			}
		}

		/// <summary>
		/// Removes and returns the item of the highest priority.
		/// </summary>
		public T Dequeue()
		{
			if (_heap.Count == 0)
			{
				throw new InvalidOperationException("The queue is empty.");
			}

			T item = _heap[0].Value;
			int last = _heap.Count - 1;
			_heap[0] = _heap[last];
			_heap.RemoveAt(last);

			int parent = 0;
			while (true)
			{
				int largest = parent;
				int left = 2 * parent + 1;
				int right = left + 1;
				if (left < _heap.Count && _heap[left].Key > _heap[largest].Key)
				{
					largest = left;
				}
				if (right < _heap.Count && _heap[right].Key > _heap[largest].Key)
				{
					largest = right;
				}
				if (largest == parent)
				{
					break;
				}
				this.Swap(parent, largest);
				parent = largest;
			}
			return item;
		}

		private void Swap(int first, int second)
		{
			KeyValuePair<double, T> item = _heap[first];
			_heap[first] = _heap[second];
			_heap[second] = item;
		}
	}
}
