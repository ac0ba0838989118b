/*
 * Operand stack of the script machine. It is last-in-first-out, so a call's final argument comes
 * off first, and popping an empty stack throws. Conversions use the invariant culture, so "2.5"
 * pops as 2.5f.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MojoSharp.Machine {
	public class Stack {

		private readonly Stack<object> values = new Stack<object>();

		public void Push(object value) => values.Push(value);

		public object Pop() => values.Pop();

		public string PopString() => Convert.ToString(Pop(), CultureInfo.InvariantCulture);

		public bool PopBoolean() => Convert.ToBoolean(Pop(), CultureInfo.InvariantCulture);

		public float PopNumber() => Convert.ToSingle(Pop(), CultureInfo.InvariantCulture);

		public void Clear() => values.Clear();
	}
}
