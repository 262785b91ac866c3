/*
 * Converts characters and strings to pinyin or to pinyin initials. Get(char) does the core work: a
 * custom table is checked first, and characters that are not Chinese pass through unchanged.
 * Chinese characters are looked up by their GB2312 code, either in the sorted pyValue/pyName
 * tables or, for higher codes, in the otherChinese/otherPinYin pair. The string overloads and
 * GetFirst only join the per-character results, so the static tables must be filled before any
 * call.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.International.Converters.PinYinConverter;

namespace DalsaVo;

public partial class PinYinConverter
{
    private static int[] pyValue; //按照偏移量顺序排序的编码数组
    private static string[] pyName; //按照偏移量顺序排序的字符串数组
    private static string[] otherChinese;//需要特殊处理的汉字
    private static string[] otherPinYin; //特殊处理的汉字的拼音
    /// <summary>
    /// This array is matched to CustomPinYin by index, and its entries are compared as
    /// one-character strings. A match here overrides every other rule.
    /// </summary>
    private static readonly string[] CustomChinese;
    private static readonly string[] CustomPinYin;


    /// <summary>
    /// 返回一个字符的拼音的首字母
    /// </summary>
    /// <param name="ch"></param>
    /// <returns></returns>
    public static string GetFirst(char ch)
    {
        var text = Get(ch);
        // An empty result from Get stays empty, so that character adds nothing to the string
        // overload.
        if (!string.IsNullOrEmpty(text))
            text = text.Substring(0, 1);
        return text;
    }


    /// <summary>
    /// 返回一个字符串的拼音的首字母
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string GetFirst(string str)
    {
        if (string.IsNullOrEmpty(str))
            return string.Empty;
        var stringBuilder = new StringBuilder(str.Length + 1);
        var array = str.ToCharArray();
        for (var i = 0; i < array.Length; i++)
        {
            stringBuilder.Append(GetFirst(array[i]));
        }
        return stringBuilder.ToString();
    }


    /// <summary>
    /// 返回一个字符的拼音
    /// </summary>
    /// <param name="ch"></param>
    /// <returns></returns>
    public static string Get(char ch)
    {
        //如果字符已自定义,直接返回拼音
        var customIndex = Array.IndexOf(CustomChinese, ch.ToString());
        if (customIndex != -1)
        {
            return CustomPinYin[customIndex];
        }
        if (ch <= 'ÿ')
            return ch.ToString();
        if (char.IsPunctuation(ch) || char.IsSeparator(ch))
            return ch.ToString();
        if (ch < '一' || ch > '\u9fa5')
            return ch.ToString();

        // The two GB2312 bytes are combined and shifted so that codes for Chinese characters
        // become negative. For bytes 0xB0 0xA1, 176*256+161-65536 = -20319, which is the lowest
        // value accepted below.
        var bytes = Encoding.GetEncoding("GB2312").GetBytes(ch.ToString());
        var secPosValue = (bytes[0] * 256) + bytes[1] - 65536;
        if (secPosValue is > 0 and < 160)
            return ch.ToString();
        if (secPosValue is > -2050 or < -20319)
        {
            return ch.ToString();
        }
        // Codes from -10247 upward are looked up in the special table, and lower codes use the
        // pyValue search.
        if (secPosValue > -10247)
        {
            var otherIndex = Array.IndexOf(otherChinese, ch.ToString());
            if (otherIndex != -1)
            {
                return otherPinYin[otherIndex];
            }
        }
        else
        {
            // pyValue is read as 12 groups of 33 ascending entries. The highest group whose first
            // value is at or below the code is scanned downward, and the first entry not above the
            // code gives the syllable. So pyValue needs at least 396 sorted entries that match
            // pyName.
            for (var i = 11; i >= 0; i--)
            {
                var groupStart = i * 33;
                if (secPosValue >= pyValue[groupStart])
                {
                    for (var j = groupStart + 32; j >= groupStart; j--)
                    {
                        if (pyValue[j] <= secPosValue)
                        {
                            return pyName[j];
                        }
                    }
                    break;
                }
            }
        }
        // This is reached when neither table matches, so the character yields an empty string.
        return string.Empty;
    }

    /// <summary>
    /// 返回一个字符串的拼音
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string Get(string str)
    {
        if (string.IsNullOrEmpty(str))
            return string.Empty;
        var stringBuilder = new StringBuilder(str.Length * 10);
        var array = str.ToCharArray();
        for (var i = 0; i < array.Length; i++)
        {
            stringBuilder.Append(Get(array[i]));
        }
        return stringBuilder.ToString();
    }
    /// <summary>
    /// 返回去除特殊字符后的字符串
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string removeOtherStr(string str)
    {
        if (string.IsNullOrEmpty(str))
            return string.Empty;
        var stringBuilder = new StringBuilder(str.Length * 10);
        var array = str.ToCharArray();
        for (var i = 0; i < array.Length; i++)
        {
            // Only characters that the ChineseChar library accepts are kept, and all others are
            // dropped.
            if (ChineseChar.IsValidChar(array[i]))
                stringBuilder.Append(array[i]);
        }
        return stringBuilder.ToString();
    }
}
