// Stand-in for the Boo and UnityScript runtime libraries that src/'s compiled UnityScript calls,
// written from those calls: late-bound members, operators and conversions by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Boo.Lang
{
	[AttributeUsage(AttributeTargets.All)]
	public class DuckTypedAttribute : Attribute { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static int NormalizeArrayIndex(System.Array array, int index) => index < 0 ? index + array.Length : index;

		public static object GetProperty(object target, string name)
		{
			var p = target.GetType().GetProperty(name);
			return p != null ? p.GetValue(target) : target.GetType().GetField(name).GetValue(target);
		}

		public static object SetProperty(object target, string name, object value)
		{
			var p = target.GetType().GetProperty(name);
			if (p != null) p.SetValue(target, Coerce(value, p.PropertyType));
			else { var f = target.GetType().GetField(name); f.SetValue(target, Coerce(value, f.FieldType)); }
			return value;
		}

		public static bool ToBool(object value) =>
			value is bool b ? b : value is UnityEngine.Object o ? (bool)o : value is IConvertible c && !(value is string) ? c.ToDouble(null) != 0 : value != null;

		static bool Numeric(object v) => v is IConvertible && !(v is string) && !(v is bool);

		public static object InvokeBinaryOperator(string op, object a, object b)
		{
			if (op == "op_Addition" && (a is string || b is string)) return "" + a + b;
			double x = Convert.ToDouble(a), y = Convert.ToDouble(b);
			if (op == "op_LessThanOrEqual") return x <= y;
			// Only addition, subtraction and less-or-equal are handled; any other operator throws
			// NotSupportedException here, whereas the Boo runtime also evaluates the other
			// arithmetic and comparison operators.
			double r = op == "op_Addition" ? x + y : op == "op_Subtraction" ? x - y : throw new NotSupportedException(op);
			return a is double || b is double ? r : a is float || b is float ? (object)(float)r : (int)r;
		}

		public static bool EqualityOperator(object a, object b) =>
			a == null || b == null ? a == b : Numeric(a) && Numeric(b) ? Convert.ToDouble(a) == Convert.ToDouble(b) : a.Equals(b);

		public static int UnboxInt32(object value) => Convert.ToInt32(value);

		public static object Coerce(object value, Type type) =>
			value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);

		// Calls the public method of that name whose parameters take the arguments.
		public static object Invoke(object target, string name, object[] args)
		{
			var m = target.GetType().GetMethods().Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == args.Length)
				.OrderByDescending(x => x.GetParameters().Select((p, i) => args[i] != null && p.ParameterType == args[i].GetType()).Count(e => e))
				.First(x => x.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i]) || (p.ParameterType.IsPrimitive && Numeric(args[i]))).All(e => e));
			try
			{
				return m.Invoke(target, m.GetParameters().Select((p, i) => Coerce(args[i], p.ParameterType)).ToArray());
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}
}

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		List<object> items = new List<object>();
		public int length => items.Count;
		public object this[int index] { get => items[index]; set => items[index] = value; }
		public void Add(object item) => items.Add(item);
		public object Shift()
		{
			var first = items[0];
			items.RemoveAt(0);
			return first;
		}
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType) =>
			Boo.Lang.Runtime.RuntimeServices.Invoke(target, name, args);

		public static IEnumerator GetEnumerator(object collection) => new Cursor { list = (IList)collection };

		// Writes the item back at the enumerator's place in its collection.
		public static void Update(IEnumerator enumerator, object item)
		{
			if (enumerator is Cursor c) c.list[c.index] = item;
		}

		class Cursor : IEnumerator
		{
			internal IList list;
			internal int index = -1;
			public object Current => list[index];
			public bool MoveNext() => ++index < list.Count;
			public void Reset() => index = -1;
		}
	}
}
