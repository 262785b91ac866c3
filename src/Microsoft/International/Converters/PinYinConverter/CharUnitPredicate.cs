/*
 * Binds one expected character so that a CharUnit search can use Match, which is true when the
 * unit's Char equals that character.
 */
using System;
namespace Microsoft.International.Converters.PinYinConverter
{
	//============================================================
	// Char Unit Predicate
	//============================================================
	internal class CharUnitPredicate
	{
		private char ExpectedChar;

		internal CharUnitPredicate(char ch)
		{
			ExpectedChar = ch;
		}

		internal bool Match(CharUnit charUnit)
		{
			return charUnit.Char == ExpectedChar;
		}
	}
}
