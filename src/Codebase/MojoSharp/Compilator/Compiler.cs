/*
 * Parses a script made only of calls such as Class.Method(args); into stack-machine bytecode. Each
 * call becomes one push instruction per literal argument, in source order, followed by a call
 * instruction. For example, Light.Set("a", 2); yields push "a", push 2f, call Light.Set. The whole
 * input must parse; otherwise Sprache's Parse throws a ParseException.
 */
using System.Globalization;
using System.Linq;
using Sprache;

namespace MojoSharp.Compilator {
	public class Compiler {

		private static readonly Parser<string> Identifier =
			Parse.Identifier(Parse.Letter, Parse.LetterOrDigit.Or(Parse.Char('_'))).Token();

		/// <summary>
		/// There are no escape sequences: the text ends at the first double quote.
		/// </summary>
		private static readonly Parser<object> StringLiteral =
			from open in Parse.Char('"')
			from text in Parse.CharExcept('"').Many().Text()
			from close in Parse.Char('"')
			select (object) text;

		private static readonly Parser<object> BooleanLiteral =
			Parse.String("true").Return((object) true).Or(Parse.String("false").Return((object) false));

		/// <summary>
		/// Every number becomes a float, parsed with the invariant culture so a dot is the decimal
		/// separator; "-3.5" yields -3.5f.
		/// </summary>
		private static readonly Parser<object> NumberLiteral =
			from sign in Parse.Char('-').Optional()
			from digits in Parse.Decimal
			select (object) float.Parse((sign.IsDefined ? "-" : "") + digits, CultureInfo.InvariantCulture);

		private static readonly Parser<object> Literal = StringLiteral.Or(BooleanLiteral).Or(NumberLiteral).Token();

		private static readonly Parser<ByteCode.Instruction[]> Call =
			from cls in Identifier
			from dot in Parse.Char('.')
			from method in Identifier
			from open in Parse.Char('(').Token()
			from args in Literal.DelimitedBy(Parse.Char(',').Token()).Optional()
			from close in Parse.Char(')').Token()
			from end in Parse.Char(';').Token()
			select args.GetOrElse(Enumerable.Empty<object>())
				.Select(value => new ByteCode.Instruction { Value = value })
				.Append(new ByteCode.Instruction { Class = cls, Method = method })
				.ToArray();

		private static readonly Parser<ByteCode> Script =
			from calls in Call.Many().Token().End()
			select Fill(new ByteCode(), calls);

		public ByteCode Compile(string source) => Script.Parse(source);

		private static ByteCode Fill(ByteCode code, System.Collections.Generic.IEnumerable<ByteCode.Instruction[]> calls) {
			foreach (var call in calls) {
				code.Instructions.AddRange(call);
			}
			return code;
		}
	}
}
