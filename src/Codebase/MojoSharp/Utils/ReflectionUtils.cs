/*
 * Finds concrete subclasses, at any depth, only in the base type's own assembly. It also finds
 * public instance methods, inherited ones included, that carry attribute T.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MojoSharp.Utils {
	public static class ReflectionUtils {
		public static IEnumerable<Type> GetSubTypesOfType(Type type) =>
			type.Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(type));

		public static IEnumerable<MethodInfo> GetMethodsWithAttribute<T>(Type type) where T : Attribute =>
			type.GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(method => method.GetCustomAttribute<T>() != null);
	}
}
