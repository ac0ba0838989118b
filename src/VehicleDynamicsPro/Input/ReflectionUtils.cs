namespace VehicleDynamics.Input.Utilities
{
	using System.Collections.Generic;
	using System.Reflection;

	public static class ReflectionUtils
	{
		/// <summary>The values of the object's fields (its own and its base classes', of any access) that hold a T; empty fields are left out.</summary>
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
