using System;

/// <summary>Marks a descriptor field that must be assigned for the descriptor to be valid.</summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class NotNullAttribute : Attribute
{
}
