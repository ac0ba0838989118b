/*
 * Parses a name into enum T, ignoring case; an unknown name throws.
 */
using System;

namespace MojoSharp {
	public static class EnumUtils {
		public static T ParseValue<T>(string value) where T : struct => (T) Enum.Parse(typeof(T), value, true);
	}
}
