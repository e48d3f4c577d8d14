// Stand-in for Boo.Lang.Runtime.RuntimeServices, the late-binding runtime that compiled UnityScript
// calls: truthiness, equality, operators and conversions on untyped values, done by reflection.
// Only the members the game's scripts call.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags PublicMembers = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
		const BindingFlags DeclaredMembers = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

		// Null, false, zero and the empty string are false; a type's implicit bool conversion decides
		// for its values (a destroyed engine object is false); anything else is true.
		public static bool ToBool(object value)
		{
			if (value == null)
				return false;
			if (value is bool)
				return (bool)value;
			string s = value as string;
			if (s != null)
				return s.Length > 0;
			if (IsNumeric(value.GetType()))
				return Convert.ToDouble(value) != 0.0;
			MethodInfo toBool = FindConversion(value.GetType(), typeof(bool));
			if (toBool != null)
				return (bool)Call(toBool, null, new object[] { value });
			return true;
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == rhs)
				return true;
			if (lhs != null && rhs != null && IsNumeric(lhs.GetType()) && IsNumeric(rhs.GetType()))
				return CompareNumbers(lhs, rhs) == 0;
			MethodInfo op = FindOperator("op_Equality", lhs, rhs);
			if (op != null)
				return ToBool(Call(op, null, ConvertArgs(op, new object[] { lhs, rhs })));
			if (lhs == null || rhs == null)
				return false;
			return lhs.Equals(rhs) || rhs.Equals(lhs);
		}

		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (operatorName == "op_Addition" && (lhs is string || rhs is string))
				return string.Concat(lhs, rhs);
			if (lhs != null && rhs != null && IsNumeric(lhs.GetType()) && IsNumeric(rhs.GetType()))
				return NumericOperator(operatorName, lhs, rhs);
			MethodInfo op = FindOperator(operatorName, lhs, rhs);
			if (op != null)
				return Call(op, null, ConvertArgs(op, new object[] { lhs, rhs }));
			if (operatorName == "op_Equality")
				return EqualityOperator(lhs, rhs);
			if (operatorName == "op_Inequality")
				return !EqualityOperator(lhs, rhs);
			throw new InvalidOperationException(string.Format("{0} is not applicable to operands '{1}' and '{2}'.", operatorName, TypeName(lhs), TypeName(rhs)));
		}

		public static string op_Addition(string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition(object lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		// Values that are already of the type pass through; numbers convert (fractions truncate);
		// otherwise an implicit or explicit conversion operator is used; with none the value is
		// returned unchanged and the caller's cast decides.
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
				return value;
			Type fromType = value.GetType();
			if (IsNumeric(fromType) && IsNumeric(toType))
				return ConvertNumber(value, toType);
			MethodInfo conversion = FindConversion(fromType, toType);
			if (conversion != null)
				return Call(conversion, null, new object[] { value });
			return value;
		}

		public static object SetProperty(object target, string name, object value)
		{
			Type type = target as Type ?? target.GetType();
			object instance = target is Type ? null : target;
			MemberInfo member = FindValueMember(type, name, instance == null);
			PropertyInfo property = member as PropertyInfo;
			if (property != null)
				property.SetValue(instance, Coerce(value, property.PropertyType));
			else if (member is FieldInfo)
				((FieldInfo)member).SetValue(instance, Coerce(value, ((FieldInfo)member).FieldType));
			else
				throw new MissingMemberException(type.FullName, name);
			return value;
		}

		public static float UnboxSingle(object value)
		{
			return ((IConvertible)value).ToSingle(null);
		}

		public static int UnboxInt32(object value)
		{
			return ((IConvertible)value).ToInt32(null);
		}

		public static bool UnboxBoolean(object value)
		{
			return ((IConvertible)value).ToBoolean(null);
		}

		// Shared with UnityScript.Lang.UnityRuntimeServices.

		internal static object GetProperty(object target, string name)
		{
			Type type = target as Type ?? target.GetType();
			object instance = target is Type ? null : target;
			MemberInfo member = FindValueMember(type, name, instance == null);
			if (member is PropertyInfo)
				return ((PropertyInfo)member).GetValue(instance);
			if (member is FieldInfo)
				return ((FieldInfo)member).GetValue(instance);
			throw new MissingMemberException(type.FullName, name);
		}

		// Calls the overload of name whose parameters best take the arguments: the same type, then a
		// base type, then a number converted, then a conversion operator.
		internal static object Invoke(object target, string name, object[] args)
		{
			Type type = target as Type ?? target.GetType();
			object instance = target is Type ? null : target;
			MethodInfo best = null;
			int bestScore = -1;
			foreach (MethodInfo method in CandidateMethods(type, name, instance == null))
			{
				int score = Score(method.GetParameters(), args);
				if (score > bestScore)
				{
					best = method;
					bestScore = score;
				}
			}
			if (best == null)
				throw new MissingMethodException(type.FullName, name);
			return Call(best, instance, ConvertArgs(best, args));
		}

		static MethodInfo[] CandidateMethods(Type type, string name, bool isStatic)
		{
			BindingFlags scope = isStatic ? BindingFlags.Static : BindingFlags.Instance;
			System.Collections.Generic.List<MethodInfo> found = new System.Collections.Generic.List<MethodInfo>();
			foreach (MethodInfo m in type.GetMethods(PublicMembers & ~(BindingFlags.Instance | BindingFlags.Static) | scope))
				if (m.Name == name)
					found.Add(m);
			for (Type t = type; found.Count == 0 && t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(DeclaredMembers & ~(BindingFlags.Instance | BindingFlags.Static) | scope))
					if (m.Name == name)
						found.Add(m);
			return found.ToArray();
		}

		// A property or field by name, public first, then non-public ones up the hierarchy.
		static MemberInfo FindValueMember(Type type, string name, bool isStatic)
		{
			BindingFlags scope = isStatic ? BindingFlags.Static : BindingFlags.Instance;
			MemberInfo member = ValueMember(type, name, PublicMembers & ~(BindingFlags.Instance | BindingFlags.Static) | scope);
			for (Type t = type; member == null && t != null; t = t.BaseType)
				member = ValueMember(t, name, DeclaredMembers & ~(BindingFlags.Instance | BindingFlags.Static) | scope);
			return member;
		}

		static MemberInfo ValueMember(Type type, string name, BindingFlags flags)
		{
			foreach (PropertyInfo p in type.GetProperties(flags))
				if (p.Name == name && p.GetIndexParameters().Length == 0)
					return p;
			return type.GetField(name, flags);
		}

		static int Score(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length)
				return -1;
			int total = 0;
			for (int i = 0; i < args.Length; i++)
			{
				int score = ArgumentScore(parameters[i].ParameterType, args[i]);
				if (score < 0)
					return -1;
				total += score;
			}
			return total;
		}

		static int ArgumentScore(Type parameterType, object arg)
		{
			if (arg == null)
				return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null ? 3 : -1;
			Type argType = arg.GetType();
			if (parameterType == argType)
				return 5;
			if (parameterType.IsAssignableFrom(argType))
				return parameterType == typeof(object) ? 3 : 4;
			if (IsNumeric(parameterType) && IsNumeric(argType))
				return 2;
			if (FindConversion(argType, parameterType) != null)
				return 1;
			return -1;
		}

		static object[] ConvertArgs(MethodInfo method, object[] args)
		{
			ParameterInfo[] parameters = method.GetParameters();
			object[] converted = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
				converted[i] = Coerce(args[i], parameters[i].ParameterType);
			return converted;
		}

		static object Call(MethodInfo method, object instance, object[] args)
		{
			try
			{
				return method.Invoke(instance, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// A user-defined operator on either operand's type that takes both operands.
		static MethodInfo FindOperator(string name, object lhs, object rhs)
		{
			object[] args = { lhs, rhs };
			MethodInfo best = null;
			int bestScore = -1;
			foreach (object operand in args)
			{
				if (operand == null)
					continue;
				foreach (MethodInfo m in operand.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
				{
					if (m.Name != name)
						continue;
					int score = Score(m.GetParameters(), args);
					if (score > bestScore)
					{
						best = m;
						bestScore = score;
					}
				}
			}
			return best;
		}

		static MethodInfo FindConversion(Type fromType, Type toType)
		{
			foreach (string name in new string[] { "op_Implicit", "op_Explicit" })
				foreach (Type owner in new Type[] { fromType, toType })
					foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
						if (m.Name == name && toType.IsAssignableFrom(m.ReturnType)
							&& m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(fromType))
							return m;
			return null;
		}

		static bool IsNumeric(Type type)
		{
			if (type.IsEnum)
				return false;
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return true;
			}
			return false;
		}

		static object ConvertNumber(object value, Type toType)
		{
			TypeCode from = Type.GetTypeCode(value.GetType());
			bool fractional = from == TypeCode.Single || from == TypeCode.Double || from == TypeCode.Decimal;
			long whole = fractional ? (long)Convert.ToDouble(value) : Convert.ToInt64(value);
			switch (Type.GetTypeCode(toType))
			{
				case TypeCode.SByte: return unchecked((sbyte)whole);
				case TypeCode.Byte: return unchecked((byte)whole);
				case TypeCode.Int16: return unchecked((short)whole);
				case TypeCode.UInt16: return unchecked((ushort)whole);
				case TypeCode.Int32: return unchecked((int)whole);
				case TypeCode.UInt32: return unchecked((uint)whole);
				case TypeCode.Int64: return whole;
				case TypeCode.UInt64: return unchecked((ulong)whole);
				case TypeCode.Single: return Convert.ToSingle(value);
				case TypeCode.Double: return Convert.ToDouble(value);
				default: return Convert.ToDecimal(value);
			}
		}

		// The wider of the two operand types: decimal, double, float, long, then int.
		static TypeCode Promoted(object lhs, object rhs)
		{
			TypeCode a = Type.GetTypeCode(lhs.GetType());
			TypeCode b = Type.GetTypeCode(rhs.GetType());
			foreach (TypeCode wide in new TypeCode[] { TypeCode.Decimal, TypeCode.Double, TypeCode.Single })
				if (a == wide || b == wide)
					return wide;
			if (a >= TypeCode.UInt32 || b >= TypeCode.UInt32)
				return TypeCode.Int64;
			return TypeCode.Int32;
		}

		static int CompareNumbers(object lhs, object rhs)
		{
			switch (Promoted(lhs, rhs))
			{
				case TypeCode.Decimal: return Convert.ToDecimal(lhs).CompareTo(Convert.ToDecimal(rhs));
				case TypeCode.Double:
				case TypeCode.Single: return Convert.ToDouble(lhs).CompareTo(Convert.ToDouble(rhs));
				default: return Convert.ToInt64(lhs).CompareTo(Convert.ToInt64(rhs));
			}
		}

		static object NumericOperator(string name, object lhs, object rhs)
		{
			switch (name)
			{
				case "op_Equality": return CompareNumbers(lhs, rhs) == 0;
				case "op_Inequality": return CompareNumbers(lhs, rhs) != 0;
				case "op_LessThan": return CompareNumbers(lhs, rhs) < 0;
				case "op_GreaterThan": return CompareNumbers(lhs, rhs) > 0;
				case "op_LessThanOrEqual": return CompareNumbers(lhs, rhs) <= 0;
				case "op_GreaterThanOrEqual": return CompareNumbers(lhs, rhs) >= 0;
			}
			switch (Promoted(lhs, rhs))
			{
				case TypeCode.Decimal:
					return Arithmetic(name, Convert.ToDecimal(lhs), Convert.ToDecimal(rhs));
				case TypeCode.Double:
					return Arithmetic(name, Convert.ToDouble(lhs), Convert.ToDouble(rhs));
				case TypeCode.Single:
					return (float)Arithmetic(name, Convert.ToSingle(lhs), Convert.ToSingle(rhs));
				case TypeCode.Int64:
					return Arithmetic(name, Convert.ToInt64(lhs), Convert.ToInt64(rhs));
				default:
					return (int)Arithmetic(name, Convert.ToInt64(lhs), Convert.ToInt64(rhs));
			}
		}

		static T Arithmetic<T>(string name, T a, T b) where T : System.Numerics.INumber<T>
		{
			switch (name)
			{
				case "op_Addition": return a + b;
				case "op_Subtraction": return a - b;
				case "op_Multiply": return a * b;
				case "op_Division": return a / b;
				case "op_Modulus": return a % b;
			}
			throw new InvalidOperationException(name + " is not applicable to numbers.");
		}

		static string TypeName(object value)
		{
			return value == null ? "null" : value.GetType().FullName;
		}
	}
}
