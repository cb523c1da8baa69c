// Plain stand-in for the Unity engine (which is not rebuilt here): the Boo and UnityScript runtime helpers that compiled scripts call.
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags Members = BindingFlags.Public | BindingFlags.DeclaredOnly;

		public static string op_Addition(string lhs, string rhs) { return string.Concat(lhs, rhs); }
		public static string op_Addition(string lhs, object rhs) { return string.Concat(lhs, rhs); }

		static bool IsNumeric(object o)
		{
			System.IConvertible c = o as System.IConvertible;
			if (c == null) return false;
			System.TypeCode t = c.GetTypeCode();
			return t >= System.TypeCode.SByte && t <= System.TypeCode.Decimal;
		}

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is UnityEngine.Object) return (UnityEngine.Object)value != null;
			if (value is string) return ((string)value).Length > 0;
			if (IsNumeric(value)) return System.Convert.ToDouble(value) != 0.0;
			return true;
		}

		public static float UnboxSingle(object value) { return value is float ? (float)value : System.Convert.ToSingle(value, CultureInfo.InvariantCulture); }
		public static int UnboxInt32(object value) { return value is int ? (int)value : System.Convert.ToInt32(value, CultureInfo.InvariantCulture); }

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == rhs) return true;
			if (IsNumeric(lhs) && IsNumeric(rhs)) return System.Convert.ToDouble(lhs) == System.Convert.ToDouble(rhs);
			MethodInfo op = Operator("op_Equality", lhs, rhs);
			if (op != null) return (bool)Call(op, null, new object[] { lhs, rhs });
			return lhs != null && lhs.Equals(rhs);
		}

		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (operatorName == "op_Addition" && (lhs is string || rhs is string)) return string.Concat(lhs, rhs);
			if (IsNumeric(lhs) && IsNumeric(rhs)) return Arithmetic(operatorName, lhs, rhs);
			MethodInfo op = Operator(operatorName, lhs, rhs);
			if (op == null) throw new System.InvalidOperationException(operatorName + " is not defined for these operands.");
			return Call(op, null, new object[] { lhs, rhs });
		}

		// Boo's numeric promotion: double > float > long > int.
		static object Arithmetic(string op, object lhs, object rhs)
		{
			System.TypeCode a = ((System.IConvertible)lhs).GetTypeCode(), b = ((System.IConvertible)rhs).GetTypeCode();
			System.TypeCode t = System.TypeCode.Int32;
			foreach (System.TypeCode c in new System.TypeCode[] { System.TypeCode.Int64, System.TypeCode.Single, System.TypeCode.Double, System.TypeCode.Decimal })
				if (a == c || b == c || (c == System.TypeCode.Int64 && (a == System.TypeCode.UInt32 || b == System.TypeCode.UInt32 || a == System.TypeCode.UInt64 || b == System.TypeCode.UInt64))) t = c;
			if (t == System.TypeCode.Int32 || t == System.TypeCode.Int64)
			{
				long x = System.Convert.ToInt64(lhs), y = System.Convert.ToInt64(rhs);
				long r = op == "op_Addition" ? x + y : op == "op_Subtraction" ? x - y : op == "op_Multiply" ? x * y : op == "op_Division" ? x / y : op == "op_Modulus" ? x % y : NoOperator(op);
				return t == System.TypeCode.Int32 ? (object)(int)r : r;
			}
			double p = System.Convert.ToDouble(lhs), q = System.Convert.ToDouble(rhs);
			double d = op == "op_Addition" ? p + q : op == "op_Subtraction" ? p - q : op == "op_Multiply" ? p * q : op == "op_Division" ? p / q : op == "op_Modulus" ? p % q : NoOperator(op);
			return System.Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
		}

		static long NoOperator(string op) { throw new System.InvalidOperationException(op + " is not defined for numbers."); }

		static bool Accepts(System.Type type, object arg)
		{
			return arg == null ? !type.IsValueType : type.IsInstanceOfType(arg);
		}

		static MethodInfo Operator(string name, object lhs, object rhs)
		{
			foreach (object side in new object[] { lhs, rhs })
			{
				if (side == null) continue;
				foreach (MethodInfo m in side.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name == name && ps.Length == 2 && Accepts(ps[0].ParameterType, lhs) && Accepts(ps[1].ParameterType, rhs)) return m;
				}
			}
			return null;
		}

		static object Call(MethodBase m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		public static object Coerce(object value, System.Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			foreach (System.Type t in new System.Type[] { value.GetType(), toType })
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
					if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType && Accepts(m.GetParameters()[0].ParameterType, value))
						return Call(m, null, new object[] { value });
			if (toType.IsEnum) return System.Enum.ToObject(toType, value);
			if (value is System.IConvertible && typeof(System.IConvertible).IsAssignableFrom(toType))
				return System.Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			throw new System.InvalidCastException("Cannot cast from source type to destination type '" + toType + "'.");
		}

		// Property or field, the most derived first; a Type target means its static members.
		static MemberInfo Member(object target, string name)
		{
			System.Type type = target as System.Type ?? target.GetType();
			BindingFlags f = Members | (target is System.Type ? BindingFlags.Static : BindingFlags.Instance);
			for (System.Type c = type; c != null; c = c.BaseType)
			{
				MemberInfo[] ms = c.GetMember(name, MemberTypes.Property | MemberTypes.Field, f);
				if (ms.Length > 0) return ms[0];
			}
			throw new System.MissingMemberException(type.FullName, name);
		}

		static object Instance(object target) { return target is System.Type ? null : target; }

		public static object GetProperty(object target, string name)
		{
			MemberInfo m = Member(target, name);
			PropertyInfo p = m as PropertyInfo;
			return p != null ? p.GetValue(Instance(target), null) : ((FieldInfo)m).GetValue(Instance(target));
		}

		public static object SetProperty(object target, string name, object value)
		{
			MemberInfo m = Member(target, name);
			PropertyInfo p = m as PropertyInfo;
			if (p != null) p.SetValue(Instance(target), Coerce(value, p.PropertyType), null);
			else ((FieldInfo)m).SetValue(Instance(target), Coerce(value, ((FieldInfo)m).FieldType));
			return value;
		}

		public static object Invoke(object target, string name, object[] args)
		{
			System.Type type = target as System.Type ?? target.GetType();
			BindingFlags f = Members | (target is System.Type ? BindingFlags.Static : BindingFlags.Instance);
			for (System.Type c = type; c != null; c = c.BaseType)
				foreach (MethodInfo m in c.GetMethods(f))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != name || m.ContainsGenericParameters || ps.Length != args.Length) continue;
					bool fits = true;
					for (int i = 0; i < ps.Length && fits; i++)
						fits = Accepts(ps[i].ParameterType, args[i]) || (ps[i].ParameterType.IsPrimitive && IsNumeric(args[i]));
					if (!fits) continue;
					object[] a = new object[args.Length];
					for (int i = 0; i < a.Length; i++) a[i] = Coerce(args[i], ps[i].ParameterType);
					return Call(m, Instance(target), a);
				}
			throw new System.MissingMethodException(type.FullName, name);
		}
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// Walks a list by index, so Update can write back the loop variable.
		class ListEnumerator : IEnumerator
		{
			public IList list;
			public int index = -1;
			public object Current { get { return list[index]; } }
			public bool MoveNext() { return ++index < list.Count; }
			public void Reset() { index = -1; }
		}

		public static IEnumerator EmptyEnumerator { get { return new object[0].GetEnumerator(); } }

		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj is IList) return new ListEnumerator { list = (IList)obj };
			if (obj is IEnumerable) return ((IEnumerable)obj).GetEnumerator();
			if (obj is IEnumerator) return (IEnumerator)obj;
			throw new System.ArgumentException("Cannot iterate over " + (obj == null ? "null" : obj.GetType().FullName) + ".");
		}

		public static void Update(IEnumerator e, object newValue)
		{
			ListEnumerator l = e as ListEnumerator;
			if (l != null) l.list[l.index] = newValue;
		}

		public static object Invoke(object target, string name, object[] args, System.Type scriptBaseType)
		{
			return Boo.Lang.Runtime.RuntimeServices.Invoke(target, name, args);
		}
	}

	public static class UnityBuiltins
	{
		/// <summary>
		/// Only an int overload exists in this stub, so UnityScript's parseInt of a string or a
		/// float has no counterpart here.
		/// </summary>
		public static int parseInt(int value) { return value; }
	}

	/// <summary>
	/// Holds only length, the indexer, Add and Shift; UnityScript's Array also has members such as
	/// Push, Pop and Unshift, which this stub lacks.
	/// </summary>
	public class Array : CollectionBase
	{
		public int length { get { return InnerList.Count; } }
		public object this[int index] { get { return InnerList[index]; } set { InnerList[index] = value; } }
		public int Add(object value) { return InnerList.Add(value); }

		public object Shift()
		{
			object first = InnerList[0];
			InnerList.RemoveAt(0);
			return first;
		}
	}
}
