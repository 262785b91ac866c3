/*
 * Static helpers that write values into a caller-supplied byte buffer at a given offset: integers
 * in the platform's byte order, and date-time fields as packed two-digit decimal bytes. The caller
 * must size the buffer; only the array's own bounds check applies.
 */
using System;
using System.Text;

namespace NewAccessSetting
{
    class DataFillBytes
    {
        public static void fillUShort(byte[] res, ushort data, int start)
        {
            byte[] temp = BitConverter.GetBytes(data);
            res[start] = temp[0];
            res[start + 1] = temp[1];
        }

        public static void fillUInt(byte[] res, uint data, int start)
        {
            byte[] temp = BitConverter.GetBytes(data);
            res[start] = temp[0];
            res[start + 1] = temp[1];
            res[start + 2] = temp[2];
            res[start + 3] = temp[3];
        }

        public static void fillDateTime(byte[] res, DateTime date, int start)
        {
            // Each field's decimal text is parsed as hex, so 45 minutes becomes byte 0x45; the
            // year is stored as its offset from 2000.
            res[start] = Convert.ToByte((date.Year - 2000).ToString(),16);
            res[start + 1] = Convert.ToByte(date.Month.ToString(),16);
            res[start + 2] = Convert.ToByte(date.Day.ToString(), 16);
            res[start + 3] = Convert.ToByte(date.Hour.ToString(), 16);
            res[start + 4] = Convert.ToByte(date.Minute.ToString(), 16);
            res[start + 5] = Convert.ToByte(date.Second.ToString(), 16);
        }
    }
}
