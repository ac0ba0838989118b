/*
 * Field attribute that carries a Type for an editor property drawer to read.
 */
namespace VehicleDynamics.Input
{
	using System;
	using UnityEngine;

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
