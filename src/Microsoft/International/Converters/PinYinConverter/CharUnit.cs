using System;
using System.Collections.Generic;
namespace Microsoft.International.Converters.PinYinConverter
{
	//============================================================
	// Char Unit
	//============================================================
	internal class CharUnit
	{
		internal char Char;
		internal List<string> Pinyins = new List<string>();//in the dictionary's order, the first being the common reading

		internal CharUnit(char ch)
		{
			Char = ch;
		}
	}
}
