using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
namespace Microsoft.International.Converters.PinYinConverter
{
	//============================================================
	// Chinese Char
	//============================================================
	/// <summary>
	/// A Chinese character and its readings, from PinYinDictionary.txt embedded in DalsaVo.dll: one
	/// line a reading ("ZHONG1 中忠终"), the upper-case syllable with ü as V and its tone digit (5
	/// for the neutral tone), then the characters that have it. A character's readings stand in the
	/// order of the lines, its common reading first.
	/// </summary>
	public class ChineseChar
	{
		internal static readonly List<CharUnit> CharDictionary = LoadDictionary();

		private CharUnit charUnit;

		public ChineseChar(char ch)
		{
			charUnit = CharDictionary.Find(new CharUnitPredicate(ch).Match);
			if (charUnit == null)
				throw new NotSupportedException("Not a Chinese character of the dictionary: " + ch);
		}

		/// <summary>
		/// The character's readings, such as ZHONG1 and ZHONG4 for 中.
		/// </summary>
		public ReadOnlyCollection<string> Pinyins
		{
			get { return charUnit.Pinyins.AsReadOnly(); }
		}

		public static bool IsValidChar(char ch)
		{
			return CharDictionary.Exists(new CharUnitPredicate(ch).Match);
		}

		private static List<CharUnit> LoadDictionary()
		{
			List<CharUnit> units = new List<CharUnit>();
			Dictionary<char, CharUnit> loaded = new Dictionary<char, CharUnit>();
			using (StreamReader reader = new StreamReader(typeof(ChineseChar).Assembly.GetManifestResourceStream("PinYinDictionary.txt"), Encoding.UTF8))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					int space = line.IndexOf(' ');
					string pinyin = line.Substring(0, space);
					foreach (char ch in line.Substring(space + 1))
					{
						CharUnit unit;
						if (!loaded.TryGetValue(ch, out unit))
						{
							unit = new CharUnit(ch);
							loaded.Add(ch, unit);
							units.Add(unit);
						}
						unit.Pinyins.Add(pinyin);
					}
				}
			}
			return units;
		}
	}
}
