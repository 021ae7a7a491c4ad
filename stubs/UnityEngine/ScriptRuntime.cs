// Stand-in for the Unity 3 engine: the UnityScript and Boo runtime helpers that the converted scripts call (UnityScript.Lang.Array, UnityRuntimeServices, Boo RuntimeServices).
using System;
using System.Collections;

namespace UnityScript.Lang
{
	/// <summary>The dynamic array of UnityScript: a list of objects.</summary>
	public class Array : ArrayList
	{
		public Array() { }

		// The size is only a capacity: the new array is empty (State.ResizeTable adds the entries).
		public Array(int capacity) : base(capacity) { }

		/// <summary>Setting the length cuts the array or pads it with nulls.</summary>
		public int length
		{
			get { return Count; }
			set
			{
				if (value < Count) RemoveRange(value, Count - value);
				while (Count < value) base.Add(null);
			}
		}

		public override object this[int index] { get { return base[index]; } set { while (Count <= index) base.Add(null); base[index] = value; } }

		public int Push(object value)
		{
			base.Add(value);
			return Count;
		}

		public object Shift()
		{
			if (Count == 0) return null;
			object first = this[0];
			RemoveAt(0);
			return first;
		}
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object collection)
		{
			IList list = collection as IList;
			if (list != null) return new ListEnumerator(list);
			return ((IEnumerable)collection).GetEnumerator();
		}

		/// <summary>Writes the (coerced) loop variable back into the list entry being visited.</summary>
		public static void Update(IEnumerator enumerator, object newValue)
		{
			ListEnumerator e = enumerator as ListEnumerator;
			if (e != null && e.index >= 0 && e.index < e.list.Count && !ReferenceEquals(e.list[e.index], newValue))
				e.list[e.index] = newValue;
		}

		class ListEnumerator : IEnumerator
		{
			internal readonly IList list;
			internal int index = -1;

			public ListEnumerator(IList list) { this.list = list; }

			public bool MoveNext()
			{
				index++;
				return index < list.Count;
			}

			public object Current { get { return list[index]; } }

			public void Reset() { index = -1; }
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object)
			{
				if ((lhs != null && !(lhs is UnityEngine.Object)) || (rhs != null && !(rhs is UnityEngine.Object)))
					return false;
				return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
			}
			if (lhs == null || rhs == null) return lhs == null && rhs == null;
			if (IsNumber(lhs) && IsNumber(rhs))
				return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		static bool IsNumber(object o)
		{
			return o is int || o is long || o is short || o is byte || o is sbyte || o is uint || o is ushort || o is ulong || o is float || o is double || o is decimal;
		}

		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType))
				return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}
	}
}
