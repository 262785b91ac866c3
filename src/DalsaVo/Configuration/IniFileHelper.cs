namespace DalsaVo.Configuration
{
    /// <summary>
    /// Typed INI values, read and written through INIConfiguration.
    /// </summary>
    public static class IniFileHelper
    {
        public static string GetString(string section, string key, string defaultValue, string fileName)
        {
            return INIConfiguration.ReadIniData(section, key, defaultValue, fileName);
        }

        /// <summary>
        /// An empty or unreadable value gives defaultValue.
        /// </summary>
        public static int GetInt(string section, string key, int defaultValue, string fileName)
        {
            int value;
            return int.TryParse(GetString(section, key, "", fileName), out value) ? value : defaultValue;
        }

        /// <summary>
        /// Reads what WriteBool writes; an empty or unreadable value gives defaultValue.
        /// </summary>
        public static bool GetBool(string section, string key, bool defaultValue, string fileName)
        {
            bool value;
            return bool.TryParse(GetString(section, key, "", fileName), out value) ? value : defaultValue;
        }

        public static bool WriteString(string section, string key, string value, string fileName)
        {
            return INIConfiguration.WriteIniData(section, key, value, fileName);
        }

        public static bool WriteInt(string section, string key, int value, string fileName)
        {
            return WriteString(section, key, value.ToString(), fileName);
        }

        public static bool WriteBool(string section, string key, bool value, string fileName)
        {
            return WriteString(section, key, value.ToString(), fileName);
        }
    }
}
