/*
 * Groups characters by stroke count. StrokeUnit stores a stroke number with its character list, in
 * a binary layout of one byte, an Int16 count and the chars. StrokeUnitPredicate matches a unit
 * whose stroke number equals a given value.
 */
using System;
namespace Microsoft.International.Converters.PinYinConverter
{
	//============================================================
	// Stroke Unit Predicate
	//============================================================
	internal class StrokeUnitPredicate
	{
		private int ExpectedStrokeNum;

		internal StrokeUnitPredicate(int strokeNum)
		{
			ExpectedStrokeNum = strokeNum;
		}

		internal bool Match(StrokeUnit strokeUnit)
		{
			// The byte stroke number widens to int for the comparison.
			return strokeUnit.StrokeNumber == ExpectedStrokeNum;
		}
	}

	//============================================================
	// Stroke Unit
	//============================================================
	internal class StrokeUnit
	{
		/// <summary>
		/// Stored as a byte, so it ranges from 0 to 255.
		/// </summary>
		internal byte StrokeNumber;
		internal Int16 CharCount;
		internal char[] CharList;//char list is optimized not to store repeated chars.

		//============================================================
		// Deserializing for reading: few object used to reduce the time for deserializing
		//============================================================
		internal static StrokeUnit Deserialize(System.IO.BinaryReader binaryReader)
		{
			StrokeUnit strokeUnit = new StrokeUnit();
			strokeUnit.StrokeNumber = binaryReader.ReadByte();
			strokeUnit.CharCount = binaryReader.ReadInt16();
			strokeUnit.CharList = new Char[strokeUnit.CharCount];
			for (int i = 0; i < strokeUnit.CharCount; i++) strokeUnit.CharList[i] = binaryReader.ReadChar();

			return strokeUnit;
		}

		//============================================================
		// Serializing in compiling
		//============================================================
		internal void Serialize(System.IO.BinaryWriter binaryWriter)
		{
			//skip no char case
			if (CharCount == 0) return;

			// Because units with no characters write nothing, the stream holds no entry for them
			// and a reader moves straight to the next unit.
			binaryWriter.Write(StrokeNumber);
			binaryWriter.Write(CharCount);
			// Writing a char[] writes the whole array, not just CharCount chars, so CharList's
			// length must equal CharCount for Deserialize to read it back in step.
			binaryWriter.Write(CharList);
		}
	}
}
