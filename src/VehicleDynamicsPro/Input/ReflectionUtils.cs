/*
 * Walks the object's type and then each base type, and yields every instance field, public or
 * private, whose value is a non-null T. DeclaredOnly stops a field from coming back again at a
 * base level.
 */
namespace VehicleDynamics.Input.Utilities
{
	using System.Collections.Generic;
	using System.Reflection;

	public static class ReflectionUtils
	{
		public static IEnumerable<T> GetAllFields<T>( object obj ) where T : class
		{
			for( var type = obj.GetType(); type != null; type = type.BaseType )
			{
				foreach( FieldInfo field in type.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					if( typeof( T ).IsAssignableFrom( field.FieldType ) && field.GetValue( obj ) is T value )
						yield return value;
				}
			}
		}
	}
}
