/*
 * Holds a character list together with its count, read from and written to a binary stream as an
 * Int16 count followed by that many chars. Deserialize and Serialize share this layout, so a unit
 * written by one reads back with the other.
 */
using System;
namespace Microsoft.International.Converters.PinYinConverter
{
	//============================================================
	// Homophone Unit
	//============================================================
	internal class HomophoneUnit
	{
		internal Int16 Count;
		internal char[] HomophoneList;//Homophone list must not store repeated chars, not list is optimized not to store repeated chars.

		//============================================================
		// Deserializing
		//============================================================
		internal static HomophoneUnit Deserialize(System.IO.BinaryReader binaryReader)
		{
			HomophoneUnit newItem = new HomophoneUnit();
			newItem.Count = binaryReader.ReadInt16();
			newItem.HomophoneList = new Char[newItem.Count];
			// ReadChar decodes using the reader's encoding, so the reader and the writer must use
			// the same encoding.
			for (int i = 0; i < newItem.Count; i++) newItem.HomophoneList[i] = binaryReader.ReadChar();

			return newItem;
		}

		//============================================================
		// Serializing in compiling
		//============================================================
		internal void Serialize(System.IO.BinaryWriter binaryWriter)
		{
			binaryWriter.Write(Count);
			// Writes Count chars, not HomophoneList.Length, so the two must agree for the stream
			// to stay in step.
			for (int i = 0; i < Count; i++) binaryWriter.Write(HomophoneList[i]);
		}
	}
}
