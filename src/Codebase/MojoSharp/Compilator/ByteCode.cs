/*
 * A flat instruction list: an instruction without Class pushes Value, and one with Class calls
 * Class.Method.
 */
using System.Collections.Generic;

namespace MojoSharp.Compilator {
	public class ByteCode {

		public struct Instruction {
			public object Value;
			public string Class;
			public string Method;

			public bool IsCall => Class != null;
		}

		public List<Instruction> Instructions { get; } = new List<Instruction>();
	}
}
