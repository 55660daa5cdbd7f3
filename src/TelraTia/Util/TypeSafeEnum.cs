using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace TelraTia.Util
{
	/// <summary>
	/// Base of the type-safe enums. A subclass declares its values as static readonly fields of its
	/// own type, and each value is named after the field that holds it, so values convert to and
	/// from strings by that name.
	/// </summary>
	public class TypeSafeEnum
	{
		private string m_Name;

		/// <summary>
		/// The name of the value, the same as ToString().
		/// </summary>
		public string Value
		{
			get { return ToString(); }
		}

		public override string ToString()
		{
			// Looked up on first use, because the fields are assigned only after the constructor
			// of each value has run.
			if (m_Name == null)
			{
				foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
				{
					if (ReferenceEquals(field.GetValue(null), this))
					{
						m_Name = field.Name;
						break;
					}
				}
			}

			return m_Name;
		}

		public static implicit operator string(TypeSafeEnum value)
		{
			return value == null ? null : value.ToString();
		}

		/// <summary>
		/// Returns the value named by the string. The same name may exist in several enums
		/// (LOADING_STATE), so the value is taken from the subclass whose conversion operator
		/// called this; without such a caller it is the first enum in this assembly holding the
		/// name. Null when there is none.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TypeSafeEnum ImplicitOperator(string value)
		{
			if (value == null)
			{
				return null;
			}

			StackTrace stackTrace = new StackTrace(1, false);
			for (int i = 0; i < stackTrace.FrameCount; i++)
			{
				MethodBase method = stackTrace.GetFrame(i).GetMethod();
				if (method != null && method.DeclaringType != null && method.DeclaringType.IsSubclassOf(typeof(TypeSafeEnum)))
				{
					return GetValue(method.DeclaringType, value);
				}
			}

			foreach (Type type in typeof(TypeSafeEnum).Assembly.GetTypes())
			{
				if (type.IsSubclassOf(typeof(TypeSafeEnum)))
				{
					TypeSafeEnum result = GetValue(type, value);
					if (result != null)
					{
						return result;
					}
				}
			}

			return null;
		}

		private static TypeSafeEnum GetValue(Type enumType, string name)
		{
			FieldInfo field = enumType.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			return field == null ? null : field.GetValue(null) as TypeSafeEnum;
		}
	}
}
