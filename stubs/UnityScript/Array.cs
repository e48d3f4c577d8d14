// Stand-in for UnityScript.Lang.Array, UnityScript's growable untyped list. Only the members the
// game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	// An IList so that for-in loops can write their variable back (UnityRuntimeServices.Update).
	public class Array : IList
	{
		readonly List<object> items = new List<object>();

		public Array()
		{
		}

		public Array(IEnumerable items)
		{
			foreach (object item in items)
				this.items.Add(item);
		}

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		// Setting it shortens the list or pads it with nulls.
		public int length
		{
			get { return items.Count; }
			set
			{
				if (value < items.Count)
					items.RemoveRange(value, items.Count - value);
				while (items.Count < value)
					items.Add(null);
			}
		}

		// Appends and returns the new length.
		public int push(object value)
		{
			items.Add(value);
			return items.Count;
		}

		public int Push(object value)
		{
			return push(value);
		}

		public int Add(object value)
		{
			items.Add(value);
			return items.Count - 1;
		}

		public void Remove(object value)
		{
			items.Remove(value);
		}

		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		// A new list of these items followed by the others.
		public Array Concat(IEnumerable others)
		{
			Array result = new Array(items);
			foreach (object item in others)
				result.items.Add(item);
			return result;
		}

		// A built-in array of that element type; an item of another type throws.
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++)
				result.SetValue(items[i], i);
			return result;
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		int ICollection.Count
		{
			get { return items.Count; }
		}

		void IList.Clear()
		{
			items.Clear();
		}

		bool IList.Contains(object value)
		{
			return items.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return items.IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			items.Insert(index, value);
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		void ICollection.CopyTo(System.Array array, int index)
		{
			((ICollection)items).CopyTo(array, index);
		}
	}
}
