/*
 * Static string helpers, most of them built on Regex. They cover hex conversion and checks, format
 * checks for addresses, digits and phone-style strings, extraction of text near a condition or
 * inside brackets, key-value parsing, masking, money parsing and digit replacement. No method
 * shares state with another. The checks treat empty input differently: some return true and others
 * false. Several methods throw ArgumentException for empty arguments, while others fail on null
 * when they call Trim, Replace or Split.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace DalsaVo.Text
{
    public static class RegexPlus
    {
        /// <summary>
        /// Removes spaces and reads each pair of characters as one base-16 byte, so "0A 1F" gives
        /// {0x0A, 0x1F}. A character that is not hex makes Convert.ToByte throw, and an odd digit
        /// count makes the last Substring throw.
        /// </summary>
        public static byte[] HexStringToByteArray(string s)
        {
            s = s.Replace(" ", "");
            byte[] buffer = new byte[s.Length / 2];
            for (int i = 0; i < s.Length; i += 2)
                buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
            return buffer;
        }

        /// <summary>
        /// 是不是Hex格式的内容
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool isHex(string str)
        {
            // The whole string must be hex digits; hasHex below only needs one hex character
            // anywhere.
            if (!string.IsNullOrWhiteSpace(str))
                return Regex.IsMatch(str, @"^[0-9a-fA-F]+$");
            return false;
        }

        /// <summary>
        /// 是否存在Hex格式的内容
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool hasHex(string str)
        {
            if (!string.IsNullOrWhiteSpace(str))
                return Regex.IsMatch(str, @"[0-9a-fA-F]+");
            return false;
        }

        /// <summary>
        /// 检查是否是符合规则的IP
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkIP(string str)
        {
            return Regex.IsMatch(str.Trim(), @"^(?:(?:25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9]?[0-9])[.]){3}(?:25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9]?[0-9])$");
        }

        /// <summary>
        /// 检查是否是符合规则的数字与英文
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkRegularLetters(string str)
        {
            // Empty input counts as valid here, and spaces anywhere are removed before the check,
            // so "ab 12" passes.
            if (string.IsNullOrEmpty(str)) return true;
            return Regex.IsMatch(str.Trim().Replace(" ", ""), "^[a-zA-Z0-9]+$");
        }

        /// <summary>
        /// 检查是否是十六进制数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkHexLetterOnly(string str)
        {
            // Empty input counts as valid, but only outer spaces are trimmed, so "0A 1F" fails.
            if (string.IsNullOrEmpty(str)) return true;
            return Regex.IsMatch(str.Trim(), @"^[0-9a-fA-F]{1,}$");
        }

        /// <summary>
        /// 检查是否是全数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkNumericOnly(this string str)
        {
            // Written as an extension method on string; unlike the two checks above, it rejects
            // empty input.
            if (string.IsNullOrEmpty(str)) return false;
            return Regex.IsMatch(str.Trim(), "^[0-9]{1,}$");
        }

        /// <summary>
        /// 检查是否是全字母
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkLetterOnly(string str)
        {
            if (string.IsNullOrEmpty(str)) return false;
            return Regex.IsMatch(str.Trim(), "^[a-zA-Z]+$");
        }

        /// <summary>
        /// 检测是否是正确的电话号码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkTelePhone(string str)
        {
            if (string.IsNullOrEmpty(str)) return false;
            // Three leading digits starting with 0, 4 or 8, an optional dash, 7 or 8 digits, then
            // an optional dash and a 3–4 digit extension, e.g. "010-12345678".
            return Regex.IsMatch(str.Trim(), @"^[0|4|8]\d{2}[-]?\d{7,8}[-]?(\d{3,4})?$");
        }

        /// <summary>
        /// 检测是否是正确的手机号码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkCellPhone(string str)
        {
            if (string.IsNullOrEmpty(str)) return false;
            // Eleven digits starting with 1, where the allowed second and third digits depend on
            // the group, e.g. "13812345678".
            return Regex.IsMatch(str.Trim(), @"^((1[3,8]\d{9})|(14[5,7]\d{8})|(15[^4]\d{8})|(17[0,1,3,6,7,8]\d{8}))$");
        }

        /// <summary>
        /// 检测是否是正确的身份证号码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkPersonID(string str)
        {
            // Accepts an 18-character form (six digits, a year beginning 18, 19, 2 or 3, month,
            // day, three digits, then a digit or lowercase x) or a 15-digit form without the
            // century. Null input throws.
            return Regex.IsMatch(str.Trim(), @"(^[1-9]\d{5}(18|19|([23]\d))\d{2}((0[1-9])|(10|11|12))(([0-2][1-9])|10|20|30|31)\d{3}[0-9x]$)|(^[1-9]\d{5}\d{2}((0[1-9])|(10|11|12))(([0-2][1-9])|10|20|30|31)\d{3}$)");
        }

        /// <summary>
        /// 验证目标字符串是否含有正则表达式，有则返回第一个匹配
        /// 例如：desStr:XX|XXX|XXX
        /// </summary>
        /// <param name="desStr"></param>
        /// <param name="srcStr"></param>
        /// <returns></returns>
        public static string getRegexData(string desStr, string srcStr)
        {
            if (string.IsNullOrEmpty(desStr)) throw new ArgumentException("参数不能为空");
            // desStr is the pattern itself. Singleline lets '.' cross line breaks, and a failed
            // match gives an empty string rather than null.
            Regex reg = new Regex(desStr, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            return reg.Match(srcStr).Value.Trim();
        }

        public static List<string> getRegexParms(string srcStr)
        {
            if (string.IsNullOrEmpty(srcStr)) throw new ArgumentException("参数不能为空");
            // Collects single-quoted values or null, each with the comma that follows it and the
            // quotes kept. "'a','b c',null" gives "'a',", "'b c',", "null".
            Regex reg = new Regex(@"(\'.*?\'|null)[,]?", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            MatchCollection ms = reg.Matches(srcStr);
            List<string> list = new List<string>();
            foreach (Match m in ms)
                list.Add(m.Value.Trim());
            return list;
        }

        public static string getValueByRegText(string srcStr, string regCmd)
        {
            // Same as getRegexData with the arguments in the other order, except that this one
            // also requires the source text to be non-empty.
            if (string.IsNullOrEmpty(srcStr) || string.IsNullOrEmpty(regCmd)) throw new ArgumentException("参数不能为空");
            Regex reg = new Regex(regCmd, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            return reg.Match(srcStr).Value.Trim();
        }

        /// <summary>
        /// 从文本中查找键值对
        /// </summary>
        /// <param name="text"></param>
        /// <param name="dicList"></param>
        public static void getKeyValueFromText(string text, Dictionary<string, string> dicList)
        {
            // The dictionary is cleared before it is filled, so earlier entries never survive.
            dicList.Clear();
            Regex reg = new Regex(@"(?<key>[\w$@]+)[ ]?=[ ]?(?<value>(\w+|'.*?'))");
            MatchCollection ms = reg.Matches(text);
            foreach (Match m in ms)
            {
                // Surrounding quotes are stripped from the value, and a repeated key keeps its
                // last value. "a = 1, b='x y'" gives a→1 and b→x y.
                dicList[m.Groups["key"].Value.Trim()] = m.Groups["value"].Value.Trim(new char[] { '\'' }).Trim();
            }
        }

        /// <summary>
        /// 根据Http的param获取Key-Value
        /// </summary>
        /// <param name="text"></param>
        /// <param name="dicList"></param>
        public static void getHttpParms(string text, Dictionary<string, string> dicList)
        {
            dicList.Clear();
            string[] strList = text.Split('&');
            if (strList != null && strList.Length > 0)
            {
                foreach (string s in strList)
                {
                    if (!string.IsNullOrWhiteSpace(s))
                    {
                        // Only the first '=' splits the pair, so the value may contain more '='.
                        // An entry with no '=' or an empty key such as "=v" is skipped, and
                        // nothing is URL-decoded.
                        int pos = s.IndexOf('=');
                        if (pos > 0)
                        {
                            dicList[s.Substring(0, pos)] = s.Substring(pos + 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 查找包括指定条件的文本之前的所有文本
        /// </summary>
        /// <param name="text"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static string getTextBeforeCondition(string text, string condition)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(condition)) throw new ArgumentException("参数不能为空");
            // condition is inserted as regex syntax, not literal text. With Singleline the greedy
            // .* runs to the last occurrence, so text "a=1;b=2;c" with ";" gives "a=1;b=2;".
            Regex reg = new Regex(string.Format(@"(.*{0})", condition), RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            return reg.Match(text).Value.Trim();
        }

        /// <summary>
        /// 查找指定条件以后的文本
        /// </summary>
        /// <param name="text"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static string getTextAfterCondition(string text, string condition)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(condition)) throw new ArgumentException("参数不能为空");
            // The result keeps the condition itself plus any whitespace and one word after it,
            // e.g. "id 42 done" with "id" gives "id 42".
            Regex reg = new Regex(string.Format(@"({0}\s*\w+)", condition), RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            return reg.Match(text).Value.Trim();
        }

        /// <summary>
        /// 查找指定条件之后的括号的内容
        /// </summary>
        /// <param name="text"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static string getTextInBracketsAfterCondtion(string text, string condition)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(condition)) throw new ArgumentException("参数不能为空");
            // Takes the text between "condition(" and the first ")" after it, so "f(a, b)" with
            // "f" gives "a, b"; nested brackets end at the first ")".
            Regex reg = new Regex(string.Format(@"(?<={0}\()(.*?)(?=\))", condition), RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            return reg.Match(text).Value.Trim();
        }

        /// <summary>
        /// 查找括号里面的内容
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string getTextFromBracket(string text)
        {
            if (string.IsNullOrEmpty(text)) throw new ArgumentException("参数不能为空");
            // Returns the content of the first "(" up to the nearest ")", so "x(1(2)3)" gives
            // "1(2".
            Regex reg = new Regex(@"(?<=\()(.*?)(?=\))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            return reg.Match(text).Value.Trim();
        }

        /// <summary>
        /// 掩码处理
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string maskCellPhone(string text)
        {
            int startPos;
            int endPos;

            if (!string.IsNullOrWhiteSpace(text) && text.Length > 8)
            {
                // Stars replace the four characters that sit 8 to 5 places from the end.
                // "13812345678" (length 11) covers indices 3–6 and gives "138****5678". Strings of
                // 8 characters or fewer are returned unchanged.
                startPos = text.Length - 8;
                endPos = text.Length - 4;

                StringBuilder stb = new StringBuilder();
                for (int i = 0; i < text.Length; i++)
                {
                    if (i >= startPos && i < endPos)
                    {
                        stb.Append("*");
                    }
                    else
                        stb.Append(text[i]);
                }

                return stb.ToString();
            }
            return text;
        }

        /// <summary>
        /// 去掉文本包括'{'的语句
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string removeKuoHao(string text)
        {
            if (string.IsNullOrEmpty(text)) throw new ArgumentException("参数不能为空");

            // Removes every occurrence of the two literal sequences {'key'} and 'key'{.
            text = Regex.Replace(text, @"{\'key\'}", string.Empty);
            return Regex.Replace(text, @"'key'{", string.Empty);
        }

        public static bool getMoney(string text, out decimal my)
        {
            // Blank text returns true with 0. Text with no digits returns false.
            my = 0m;
            if (!string.IsNullOrWhiteSpace(text))
            {
                // Takes the first signed number with at most two decimals, so "-12.345" is read as
                // -12.34 (truncated, not rounded), and "1,234" reads only "1".
                Regex reg = new Regex(@"(\+|-)?[0-9]+\.?[0-9]{0,2}", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
                string number = reg.Match(text).Value.Trim();
                if (!string.IsNullOrWhiteSpace(number))
                {
                    if (number.StartsWith(".")) number = "0" + number;
                    return Decimal.TryParse(number, out my);
                }
                else
                    return false;
            }
            else
                return true;
        }

        public static string getMoreText(string text, int max)
        {
            // Cuts to max characters and appends "...". Null or blank text is returned as it is.
            if (!string.IsNullOrWhiteSpace(text) && text.Length > max)
            {
                return string.Format("{0}...", text.Substring(0, max));
            }
            else
            {
                return text;
            }
        }

        public static string numToChinese(string text)
        {
            // Each ASCII or full-width digit is swapped for its numeral character separately, with
            // no place values, so "105" gives "一零五".
            text = text.Replace("0", "零");
            text = text.Replace("０", "零");
            text = text.Replace("1", "一");
            text = text.Replace("１", "一");
            text = text.Replace("2", "二");
            text = text.Replace("２", "二");
            text = text.Replace("3", "三");
            text = text.Replace("３", "三");
            text = text.Replace("4", "四");
            text = text.Replace("４", "四");
            text = text.Replace("5", "五");
            text = text.Replace("５", "五");
            text = text.Replace("6", "六");
            text = text.Replace("６", "六");
            text = text.Replace("7", "七");
            text = text.Replace("７", "七");
            text = text.Replace("8", "八");
            text = text.Replace("８", "八");
            text = text.Replace("9", "九");
            text = text.Replace("９", "九");
            return text;
        }

        public static bool sqlInject(string sql)
        {
	        // Lowercases the input, then reports true when any listed keyword appears as a whole
	        // word, or a single quote or "--" appears. So even "Tom and Jerry" matches.
	        return Regex.IsMatch(sql.ToLower(),@"\b(select|update|into|delete|from|insert|exec|xp_cmdshell|like|and|execute)\b|'|--");
        }
    }
}
