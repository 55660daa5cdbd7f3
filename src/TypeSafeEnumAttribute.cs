using System;

/// <summary>
/// Marks a string field whose value must be one of the names of the given TypeSafeEnum subclass
/// (the inspector offers those names).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class TypeSafeEnumAttribute : Attribute
{
	public TypeSafeEnumAttribute(Type enumType)
	{
	}
}
