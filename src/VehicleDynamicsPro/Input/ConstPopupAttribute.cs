namespace VehicleDynamics.Input
{
	using System;
	using UnityEngine;

	/// <summary>Marks an int field as holding one of the integer constants of the given class (an inspector drop-down in Unity).</summary>
	[AttributeUsage( AttributeTargets.Field )]
	public sealed class ConstPopupAttribute : PropertyAttribute
	{
		public Type Type { get; }

		public ConstPopupAttribute( Type type )
		{
			Type = type;
		}
	}
}
