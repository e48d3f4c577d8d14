// Stand-in for UnityScript.Lang.UnityRuntimeServices, the late-bound member access that compiled
// UnityScript calls: properties and methods by name, for-in enumeration with write-back, and the
// write-back of modified struct copies. Only the members the game's scripts call.
using System;
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// A field or property of target by name (static ones when target is a Type).
		public static object GetProperty(object target, string name)
		{
			return RuntimeServices.GetProperty(target, name);
		}

		// Calls the best-fitting overload of name on target (a static method when target is a Type).
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			return RuntimeServices.Invoke(target, name, args);
		}

		// Lists are walked by index so that Update can write the loop variable back; any other
		// enumerable is walked by its own enumerator.
		public static IEnumerator GetEnumerator(object obj)
		{
			IList list = obj as IList;
			if (list != null)
				return new ListUpdateableEnumerator(list);
			IEnumerable enumerable = obj as IEnumerable;
			if (enumerable != null)
				return enumerable.GetEnumerator();
			throw new ArgumentException("Cannot iterate over " + (obj == null ? "null" : obj.GetType().FullName) + ".");
		}

		// Writes the for-in variable back into the list element it came from; other enumerators are
		// left alone.
		public static void Update(IEnumerator e, object newValue)
		{
			ListUpdateableEnumerator updateable = e as ListUpdateableEnumerator;
			if (updateable != null)
				updateable.Update(newValue);
		}

		// Applies the write-backs in order, inner copy first, and stops at the first value that is not
		// a struct, since an object reference needs no writing back.
		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			foreach (ValueTypeChange change in changes)
			{
				if (!(change.Value is ValueType))
					break;
				change.Propagate();
			}
		}

		public abstract class ValueTypeChange
		{
			public object Target;

			public object Value;

			protected ValueTypeChange(object target, object value)
			{
				Target = target;
				Value = value;
			}

			public abstract void Propagate();
		}

		// Target.Member = Value.
		public class MemberValueTypeChange : ValueTypeChange
		{
			public string Member;

			public MemberValueTypeChange(object target, string member, object value) : base(target, value)
			{
				Member = member;
			}

			public override void Propagate()
			{
				RuntimeServices.SetProperty(Target, Member, Value);
			}
		}

		class ListUpdateableEnumerator : IEnumerator
		{
			readonly IList list;

			int index = -1;

			public ListUpdateableEnumerator(IList list)
			{
				this.list = list;
			}

			public object Current
			{
				get { return list[index]; }
			}

			public bool MoveNext()
			{
				return ++index < list.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			public void Update(object newValue)
			{
				list[index] = newValue;
			}
		}
	}
}
