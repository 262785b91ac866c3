using System;
using System.Runtime.CompilerServices;
namespace Microsoft.International.Converters.PinYinConverter
{
	//============================================================
	// Char Unit Predicate
	//============================================================
	internal class CharUnitPredicate
	{
		private char ExpectedChar;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal CharUnitPredicate(char ch)
		{
			ExpectedChar = ch;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool Match(CharUnit charUnit)
		{
			// Exact char comparison, with no case or culture folding.
			return charUnit.Char == ExpectedChar;
		}
	}
}
