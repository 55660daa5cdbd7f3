using System;

/// <summary>
/// Marks a string field whose value must be one of the names of the given TypeSafeEnum subclass
/// (the inspector offers those names).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class TypeSafeEnumAttribute : Attribute
{
	private Type m_EnumType;

	public TypeSafeEnumAttribute(Type enumType)
	{
		m_EnumType = enumType;
	}

	public Type EnumType
	{
		get { return m_EnumType; }
	}
}
