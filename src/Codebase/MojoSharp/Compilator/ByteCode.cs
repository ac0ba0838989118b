using System.Collections.Generic;

namespace MojoSharp.Compilator {
	/// <summary>A compiled script: its instructions in order. A call's arguments are pushed before the call.</summary>
	public class ByteCode {

		public struct Instruction {
			/// <summary>The value to push, for a push instruction.</summary>
			public object Value;
			/// <summary>The library class and its method, for a call instruction (Class is null for a push).</summary>
			public string Class;
			public string Method;

			public bool IsCall => Class != null;
		}

		public List<Instruction> Instructions { get; } = new List<Instruction>();
	}
}
