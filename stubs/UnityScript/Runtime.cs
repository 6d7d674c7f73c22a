// Stand-in for the UnityScript and Boo runtime helpers that the compiled game scripts call
// (UnityScript.Lang.Array, Extensions, UnityRuntimeServices, Boo.Lang.Runtime.RuntimeServices).
using System;
using System.Collections;

namespace UnityScript.Lang
{
	// The dynamic array of UnityScript: a list of objects that grows when an index past its end is set.
	public class Array : CollectionBase
	{
		public int length { get { return Count; } }

		public object this[int index]
		{
			get { return InnerList[index]; }
			set
			{
				while (InnerList.Count <= index) InnerList.Add(null);
				InnerList[index] = value;
			}
		}

		public void Push(object value) { InnerList.Add(value); }

		// Removes and returns the first element (null when empty).
		public object Shift()
		{
			if (Count == 0) return null;
			object first = InnerList[0];
			InnerList.RemoveAt(0);
			return first;
		}

		// A typed copy, e.g. ToBuiltin(typeof(Point)) is a Point[].
		public System.Array ToBuiltin(Type type) { return InnerList.ToArray(type); }
	}

	public static class Extensions
	{
		public static int get_length(System.Array array) { return array.Length; }
	}

	public static class UnityRuntimeServices
	{
		class Empty : IEnumerator
		{
			public object Current { get { return null; } }
			public bool MoveNext() { return false; }
			public void Reset() {}
		}

		public static IEnumerator EmptyEnumerator { get { return new Empty(); } }
	}
}

namespace Boo.Lang
{
	// The scripts only import this namespace; nothing in it is called.
	internal class Namespace {}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
		public static string op_Addition(object lhs, string rhs) { return lhs + rhs; }

		// Equality as the scripts' == on untyped values: numbers by value (1 == 1.0f), a destroyed
		// engine object equals null, the rest by Equals.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (IsNull(lhs) || IsNull(rhs)) return IsNull(lhs) && IsNull(rhs);
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		public static int UnboxInt32(object value)
		{
			if (value is float || value is double || value is decimal) return (int) Convert.ToDouble(value);
			return Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		static bool IsNull(object value)
		{
			if (value is UnityEngine.Object) return (UnityEngine.Object) value == null;
			return value == null;
		}

		static bool IsNumber(object value)
		{
			TypeCode code = Convert.GetTypeCode(value);
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}
	}
}
