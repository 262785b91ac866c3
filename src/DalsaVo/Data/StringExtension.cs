/*
 * Trims a string to a length without throwing when the requested span runs past its end.
 */
namespace DalsaVo.Data
{
    public static class StringExtension
    {
        public static string ZSubString(this string data, int index, int lenght)
        {
            if (!string.IsNullOrWhiteSpace(data))
            {
                // When the span overruns, the whole string comes back: "abcdef" with index 2 and
                // length 10 returns "abcdef".
                if (data.Length < (index + lenght))
                    return data;
                else
                    return data.Substring(index, lenght);
            }
            else
                return string.Empty;

        }
    }
}
