// Stand-in for Boo.Lang's generator base classes and DuckTypedAttribute, which compiled UnityScript
// coroutines and late-bound methods use. Only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
	public abstract class GenericGenerator<T> : IEnumerable<T>
	{
		public abstract IEnumerator<T> GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	// A compiled coroutine body: MoveNext runs from the step in _state to the next yield, which
	// records the next step and the yielded value.
	public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>
	{
		protected T _current;

		protected int _state;

		public T Current
		{
			get { return _current; }
		}

		object IEnumerator.Current
		{
			get { return _current; }
		}

		public abstract bool MoveNext();

		public void Reset()
		{
			throw new NotSupportedException();
		}

		public virtual void Dispose()
		{
		}

		protected bool Yield(int state, T value)
		{
			_state = state;
			_current = value;
			return true;
		}

		protected bool YieldDefault(int state)
		{
			_state = state;
			_current = default(T);
			return true;
		}
	}

	// Marks a member whose value is used late-bound.
	[AttributeUsage(AttributeTargets.All)]
	public class DuckTypedAttribute : Attribute
	{
	}
}
