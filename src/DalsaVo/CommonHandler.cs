/*
 * Stateless helpers for byte buffers and stored values: image loading, a CRC-16 checksum, XML
 * attribute and bool/int conversion, and several date encodings. Dates appear in three forms. The
 * first is fourteen-digit yyyyMMddHHmmss text. The second is a long whose hex digits are those
 * same fourteen digits. The third is six BCD bytes with the year counted from 2000. Paired methods
 * convert each form both ways. The byte-array readers turn bad input into DateTime.MinValue or
 * zero, while the plain ParseExact wrappers throw instead. Byte-array readers are big-endian and
 * treat an all-0xFF field as empty.
 */
using System;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Reflection;
namespace DalsaVo
{
  public  static class CommonHandler
    {


    /// <summary>
    /// 根据文件名，加载一张图片到后台
    /// </summary>
    /// <param name="fileName">文件名</param>
    /// <returns>Image</returns>
    public static Image getImageFromFile(string fileName)
    {
        // Returns null for a blank name or a missing file. Image.FromFile keeps the file locked
        // until the returned image is disposed, so the caller owns that image.
        if (!string.IsNullOrWhiteSpace(fileName) && File.Exists(fileName))
            return Image.FromFile(fileName);
        else
            return null;
    }

    /// <summary>
    /// Reflected CRC16 with a start value of 0xFFFF and no final XOR. The default poly 0xA001 makes
    /// it CRC-16/MODBUS. The result is high byte first.
    /// </summary>
    public static byte[] CRC16(byte[] data, int start, int lenght, ushort poly = 0xA001)
    {
        // Clamps the length to what remains after start. A length of zero, or a start at or past
        // the end, gives two zero bytes instead of a CRC.
        int len = Math.Min(lenght, data.Length - start);
        if (len > 0)
        {
            ushort crc = 0xffff;
            byte CRCH;
            byte CRCL;

            for (int i = start; i < start + len; i++)
            {
                // Each byte is XORed into the low end of the register and shifted out bit by bit.
                // Whenever a 1 falls off, the polynomial is XORed in.
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                {
                    crc = ((crc & 1) != 0) ? (ushort)((crc >> 1) ^ poly) : (ushort)(crc >> 1);
                }
            }

            CRCH = (byte)(crc >> 8 & 0xFF);   //CRC高位    ,CRC & 0xFF00 
            CRCL = (byte)(crc & 0xFF);        //CRC低位    ,CRC & 0x00FF

            // High byte first, e.g. a register of 0x4B37 returns {0x4B, 0x37}.
            return new byte[] { CRCH, CRCL };
        }
        else
            return new byte[2];
    }

    public static string getAttributeValue(XmlAttribute atr)
    {

        // A missing attribute reads as an empty string, the same as an attribute set to "".
        if (atr != null)
        {
            return atr.Value;
        }
        return string.Empty;
    }
    public static int boolToInt(bool di)
    {
        if (di)
            return 1;
        else
            return 0;
    }
    public static bool intToBool(int di)
    {
        // Only positive values count as true, so intToBool(boolToInt(b)) always returns b.
        if (di > 0)
            return true;
        else
            return false;
    }
    public static bool checkLetterLength(string str, int length)
    {
        // True only when the text is longer than length. Null, empty, or exactly length characters
        // all give false.
        if (string.IsNullOrEmpty(str))
            return false;
        else
            return str.Length > length;
    }
    
    public static readonly string RegularLettersError="输入文字过于简单！特殊字符与数字或文字组合方可通过……";
    public static readonly string LettersLengthEroor = "输入的文字长度过长，系统限制长度在20……";
    public static readonly string NumericOnlyError = "必须为数字，其它均不能输入……";

    public static readonly string TelePhoneFormatEroor="固定电话： 任何地区：1开头的3-5数字，23-16-6684222、021-88888888";
    public static readonly string CellPhoneFormatEroor="只允许填写上海的移动电话：1开头,包括第2位为3或者5";
    public static readonly string PersonIdFormatEroor="身份证号码：15位，18位，其中最后一位可以为X";

    /// <summary>
    /// 日期转换成数据库日期格式
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static string dateToString(DateTime data)
    {
        // e.g. 2013-11-30 10:36:22 becomes "20131130103622". stringToDate parses that text back.
        return data.ToString("yyyyMMddHHmmss");
    }
    /// <summary>
    /// 数据库字段转换成日期格式
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static DateTime stringToDate(string data)
    {
        // Throws FormatException unless the text is fourteen digits that form a valid date.
        return DateTime.ParseExact(data, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
    }
    public static string DateTimeToLongString(DateTime data)
    {
        // Reads the fourteen date digits as hexadecimal, so the long's hex form spells out the
        // date, then writes that long in decimal. Parse it to a long and pass it to
        // longXToDateTime to go back.
        return Convert.ToInt64(data.ToString("yyyyMMddHHmmss"), 16).ToString();
    }
    public static string standerTime
    {
        get
        {
            return "yyyyMMddHHmmss";
        }
    }
    public static DateTime longXToDateTime(long data)
    {

        try
        {
            // ToString("X") restores the fourteen digits. An invalid date, such as month 13, fails
            // the parse.
            return DateTime.ParseExact(data.ToString("X"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }
        catch
        {
            // An unparseable value gives DateTime.MinValue, as readDateTime does.
            return DateTime.MinValue;
        }
    }
    public static DateTime longToDateTime(long data)    //到168年后失效，保证到2030年可用，之后请用其它的方式
    {
        // Reads the number's decimal digits directly, e.g. 20131130103622. It does not accept the
        // hex-packed value from DateTimeTolong; use longXToDateTime for that.
        return DateTime.ParseExact(data.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
    }
    public static DateTime longToDateTime(string data)   //到168年后失效，保证到2030年可用，之后请用其它的方式
    {
        return DateTime.ParseExact(data, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
    }
    public static long DateTimeTolong(DateTime data)     //到168年后失效，保证到2030年可用，之后请用其它的方式
    {
        // Fourteen hex digits need at most 56 bits, so the value always fits in a long.
        return Convert.ToInt64(data.ToString("yyyyMMddHHmmss"), 16);
    }
    /// <summary>
    /// 获取当前版本信息
    /// </summary>
    /// <returns></returns>
    public static string getSoftVersion()
    {
        // Version of the assembly that contains this class, which need not match the entry
        // executable's version.
        return Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }
    /// <summary>
    /// 将字符集时间格式转换成C#支持的时间格式：0x07d8111f0a2416转换成DateTime 2013-11-31 10:36:22
    /// </summary>
    /// <param name="data"></param>
    /// <param name="startIndex"></param>
    /// <returns></returns>
    public static DateTime readDateTime(byte[] data, int startIndex=0)  //读取数据库中的时间指令，6位格式，它的一位相当于1位的16进制数转换的十进制数
    {
        // Each byte holds two date digits in BCD form, e.g. 0x13 0x11 0x30 reads as 2013-11-30.
        if (data.Length >= startIndex + 6)
        {

            // Builds the fourteen characters that standerTime expects: "20" followed by two hex
            // digits for each of the six bytes. Fewer than six bytes after startIndex gives
            // MinValue.
            string digits = string.Format("20{0}{1}{2}{3}{4}{5}",
                data[startIndex].ToString("X").PadLeft(2, '0'),
                data[startIndex + 1].ToString("X").PadLeft(2, '0'),
                data[startIndex + 2].ToString("X").PadLeft(2, '0'),
                data[startIndex + 3].ToString("X").PadLeft(2, '0'),
                data[startIndex + 4].ToString("X").PadLeft(2, '0'),
                data[startIndex + 5].ToString("X").PadLeft(2, '0'));
            try
            {
                // The year byte is an offset from 2000, as setDateTime writes it.
                return DateTime.ParseExact(digits, standerTime, CultureInfo.InvariantCulture);
            }
            catch
            {
                // Also reached when any byte has a digit from A to F. This includes the all-0xFF
                // block that setDateTime writes for DateTime.MinValue, so that value round-trips.
                return DateTime.MinValue;
            }
        }
        else
            return DateTime.MinValue;

    }
    /// <summary>
    /// 把字符集中的4个字符转换成uint类型数据：由4个8位byte类型转换成1个32位Uint32类型
    /// </summary>
    /// <param name="data"></param>
    /// <param name="startIndex"></param>
    /// <returns></returns>
    public static uint ByteArrayToUIntTo(byte[] data, int startIndex)
    {
        if (data != null && data.Length > 3 && startIndex <= data.Length - 4)
        {
            // Big-endian: {0x00, 0x01, 0x02, 0x03} gives 0x00010203 = 66051. In the default
            // unchecked context, a first byte of 0x80 or more makes the int sum negative, and the
            // uint cast keeps its bit pattern.
            uint value = (uint)((data[startIndex] << 24) + (data[startIndex + 1] << 16) + (data[startIndex + 2] << 8) + (data[startIndex + 3]));
            // Four 0xFF bytes mark an empty field and read as 0.
            if (value == UInt32.MaxValue)
                return 0;
            else
                return value;
        }
        return 0;
    }
    /// <summary>
    /// 把字符集中的4个字符转换成long型，最大支持到16进制的f0000000这里最大值为156 8710 4000 主要处理卡号
    /// </summary>
    /// <param name="data"></param>
    /// <param name="startIndex"></param>
    /// <returns></returns>
    public static long ByteArrayTo4CardId(byte[] data, int startIndex)
    {
        // The first byte is multiplied by 2^32, not shifted by 24, so bits 24 to 31 of the result
        // stay zero. For example, {0x01, 0x02, 0x03, 0x04} gives 0x100020304 = 4295099140. Four
        // 0xFF bytes read as 0.
        if (data != null && data.Length > 3 && startIndex <= data.Length - 4)
        {
            //第1位 向十进制转换，最大为F转换成4位为15*16*16*16，然后加其它3位，最大为156 8710 4000，最接近40位二进制1111 1111 1111，15次方*8次方=30次方=40位二进制，其余10位二进制正好为14次方
            long cardId = (data[startIndex] * 0x100000000) + (data[startIndex + 1] << 16) + (data[startIndex + 2] << 8) + data[startIndex + 3];
            if (data[startIndex] == 0xFF && data[startIndex + 1] == 0XFF && data[startIndex + 2] == 0XFF && data[startIndex + 3] == 0XFF)
                return 0;
            else
                return cardId;
        }
        return 0;
    }


    /// <summary>
    /// 把字符集中的5个字符转换成long型
    /// </summary>
    /// <param name="data"></param>
    /// <param name="startIndex"></param>
    /// <returns></returns>
    public static long ByteArrayTo5CardId(byte[] data, int startIndex)
    {
        // A plain 40-bit big-endian read: {0x01, 0x00, 0x00, 0x00, 0x05} gives 4294967301. The
        // second byte is cast to long before its 24-bit shift, so values of 0x80 and up stay
        // positive.
        if (data != null && data.Length > 4 && startIndex <= data.Length - 5)
        {
            //第1位 向十进制转换，最大为F转换成4位为15*16*16*16，然后加其它3位，最大为156 8710 4000，最接近40位二进制1111 1111 1111，15次方*8次方=30次方=40位二进制，其余10位二进制正好为14次方
            long cardId = (data[startIndex] * 0x100000000) + ((long)data[startIndex + 1] << 24) + (data[startIndex + 2] << 16) + (data[startIndex + 3] << 8) + data[startIndex + 4];
            if (data[startIndex] == 0xFF && data[startIndex + 1] == 0XFF && data[startIndex + 2] == 0XFF && data[startIndex + 3] == 0XFF && data[startIndex + 4] == 0XFF)
                return 0;
            else
                return cardId;
        }
        return 0;
    }
    /// <summary>
    /// 把C#类似格式的时间2013-11-31 10:36:22转换成字符集支持的时间格式：0x07d8111f0a2416
    /// </summary>
    /// <param name="data"></param>
    /// <param name="startIndex"></param>
    /// <returns></returns>
    public static void setDateTime(DateTime time, byte[] data, int startIndex=0)   //读取数据库中的时间指令，6位格式，它的一位相当于1位的16进制数转换的十进制数  
    {
        // If the buffer is too short from startIndex, data is left untouched and no error is
        // raised.
        if (data.Length >= startIndex + 6)
        {
            if (time != DateTime.MinValue)
            {
                // Each field's decimal digits are parsed again as hex to make BCD. For example,
                // 2013 becomes 13 and then 0x13, and month 11 becomes 0x11. A year before 2000
                // gives a minus sign, and a year from 2100 on gives 0x100; both make byte.Parse
                // throw.
                data[startIndex] = byte.Parse((time.Year - 0x07D0).ToString(), System.Globalization.NumberStyles.HexNumber);
                data[startIndex + 1] = byte.Parse(time.Month.ToString(), System.Globalization.NumberStyles.HexNumber);
                data[startIndex + 2] = byte.Parse(time.Day.ToString(), System.Globalization.NumberStyles.HexNumber);
                data[startIndex + 3] = byte.Parse(time.Hour.ToString(), System.Globalization.NumberStyles.HexNumber);
                data[startIndex + 4] = byte.Parse(time.Minute.ToString(), System.Globalization.NumberStyles.HexNumber);
                data[startIndex + 5] = byte.Parse(time.Second.ToString(), System.Globalization.NumberStyles.HexNumber);
            }
            else
            {
                // DateTime.MinValue is stored as six 0xFF bytes, which readDateTime turns back
                // into MinValue.
                data[startIndex] = 0xFF;
                data[startIndex + 1] = 0XFF;
                data[startIndex + 2] = 0XFF;
                data[startIndex + 3] = 0XFF;
                data[startIndex + 4] = 0XFF;
                data[startIndex + 5] = 0XFF;
            }
        }
    }
    }
}
