using System;

namespace MojoSharp {
	public static class EnumUtils {
		/// <summary>The enum value of that name, as a script writes it.</summary>
		public static T ParseValue<T>(string value) where T : struct => (T) Enum.Parse(typeof(T), value, true);
	}
}
