using System.Collections.Generic;

/// <summary>
/// Values ordered by a priority, the smallest first; values of equal priority leave in the order
/// they were added.
/// </summary>
public class PriorityQueue<TPriority, TValue>
{
	private readonly List<KeyValuePair<TPriority, TValue>> _items = new List<KeyValuePair<TPriority, TValue>>();
	private readonly IComparer<TPriority> _comparer = Comparer<TPriority>.Default;

	public int Count
	{
		get { return _items.Count; }
	}

	public void Add(KeyValuePair<TPriority, TValue> item)
	{
		// Inserted after every item of lower or equal priority.
		int index = _items.Count;
		while (index > 0 && _comparer.Compare(_items[index - 1].Key, item.Key) > 0)
		{
			index--;
		}
		_items.Insert(index, item);
	}

	/// <summary>Removes and returns the value of the smallest priority; the queue must not be empty.</summary>
	public TValue DequeueValue()
	{
		TValue value = _items[0].Value;
		_items.RemoveAt(0);
		return value;
	}
}
