/*
 * Marks fields or properties that ValidationUtils reports when their value is null.
 */
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class NotNullAttribute : Attribute
{
}
