/*
 * Keeps the program's base settings in an INI file through IniFileHelper, and checks registration
 * codes decoded by PCSystem.DeTextToString. init must run first: it stores the file name that
 * every property setter writes to, then loads each value into its backing field. After that each
 * setter updates the field and writes the new value back to the same file at once, under the base
 * section. ConfigurationMaster reads and writes the application's own appSettings section, and
 * INIConfiguration calls the kernel32 profile functions directly on a given file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalsaVo.Log;
using System.Configuration;
using System.IO;
using System.Globalization;

namespace DalsaVo.Configuration
{
    /// <summary>
    /// 用来保存基本的信息:软件名,日志等级,自启动设置
    /// </summary>
    public partial class ConfigFileBase
    {
        /// <summary>
        /// 基本信息所在的节
        /// </summary>
        protected const string default_section = "base";

        /// <summary>
        /// 软件名
        /// </summary>
        private string _softName;

        /// <summary>
        /// 有效部分
        /// </summary>
        protected virtual string section
        {
            // getValue and setValue read and write under this section, so an override moves them
            // to another section. The named properties below always use default_section.
            get { return default_section; }
        }

        /// <summary>
        /// Picks a reader from the type of T: int goes through GetInt, string through GetString,
        /// and an enum is read as its int value. For any other T the result is default(T) and the
        /// file is not touched.
        /// </summary>
        protected T getValue<T>(string itemName, T defaultValue)
        {
            T resultValue = default(T);
            Type type = typeof(T);
            // Type.Name is "Int32" for int, so this case-insensitive compare matches int only, not
            // long or short.
            if (type.Name.Equals("int32", StringComparison.OrdinalIgnoreCase))
            {
                resultValue =  (T)Convert.ChangeType(IniFileHelper.GetInt(section, itemName, Convert.ToInt32(defaultValue), fileName), type);
            }
            else if (type.Name.Equals("string", StringComparison.OrdinalIgnoreCase))
            {
                resultValue =  (T)Convert.ChangeType(IniFileHelper.GetString(section, itemName, Convert.ToString(defaultValue), fileName) , type);
            }
            else if (type.IsEnum)
            {
                // The default is turned into its int value so the enum can be stored as a number.
                // For example, a stored 2 is parsed back as "2", which gives the enum member whose
                // value is 2.
                int intV = IniFileHelper.GetInt(section, itemName, Convert.ToInt32(defaultValue), fileName);
                resultValue = (T)Enum.Parse(type, intV.ToString()) ;
            }
            return resultValue;
        }

        /// <summary>
        /// A null obj writes nothing. An enum is stored as its number, and any other value is
        /// stored as its ToString text.
        /// </summary>
        protected void setValue(string itemName, object obj)
        {
            if (obj != null)
            {
                if (obj is Enum)
                {
                    // Unboxing with (int) requires the enum's underlying type to be int. Any other
                    // underlying type throws InvalidCastException here.
                    IniFileHelper.WriteInt(section, itemName,(int) obj, fileName);
                }
                else
                    IniFileHelper.WriteString(section, itemName, obj.ToString(), fileName);
            }
        }


        private string _fileName = null;
        /// <summary>
        /// Only init sets this. Every setter below passes it as the target file, so init has to run
        /// before any property is set.
        /// </summary>
        public string fileName { get => _fileName; private set => _fileName = value; }
        bool _autoStart;
        /// <summary>
        /// 是否开机自启动
        /// </summary>
        public bool autoStart
        {
            get
            {
                return _autoStart;
            }
            set
            {
                _autoStart = value;
                // Each setter follows this pattern: it updates the field, then writes the value to
                // the file straight away.
                IniFileHelper.WriteBool(default_section, "autoStart", value, fileName);
            }
        }

        public string softName
        {
            get
            {
                return _softName;
            }
            set
            {                
                _softName = value;
                IniFileHelper.WriteString(default_section, "softName", value, fileName);
            }
        }

        string _companyName;
        /// <summary>
        /// 公司名
        /// </summary>
        public string companyName
        {
            get
            {
                return _companyName;
            }
            set
            {
                _companyName = value;
                IniFileHelper.WriteString(default_section, "companyName", value, fileName);
            }
        }

        private LogLevel _logLevel;

        /// <summary>
        /// 日志等级
        /// </summary>
        public LogLevel logLevel
        {
            get
            {
                return _logLevel;
            }
            set
            {
                // Also updates the global Logger level, so a change takes effect in logging at
                // once as well as being saved.
                Logger.logLevel = _logLevel = value;
                IniFileHelper.WriteInt(default_section, "logLevel", (int)value, fileName);
            }
        }

        string _machineCode;
        /// <summary>
        /// 机器码
        /// </summary>
        public string machineCode
        {
            get
            {
                return _machineCode;
            }
            set
            {
                _machineCode = value;
                IniFileHelper.WriteString(default_section, "machineCode", value, fileName);
            }
        }

        string _registerCode;
        /// <summary>
        /// 注册码
        /// </summary>
        public string regitsterCode
        {
            get
            {
                return _registerCode;
            }
            set
            {
                _registerCode = value;
                IniFileHelper.WriteString(default_section, "registerCode", value, fileName);
            }
        }

        DateTime _registeDate;

        /// <summary>
        /// 注册时间
        /// </summary>
        public DateTime registeDate
        {
            get { return _registeDate; }
            set
            {
                _registeDate = value;
                // The date is saved as "yyyy-MM-dd HH:mm:ss" text and encrypted with
                // ConfigEncrypt. init reads it back with the same format and ConfigDecrypt.
                IniFileHelper.WriteString(default_section, "registeDate", EncodeAndDecode.ConfigEncrypt(value.ToString("yyyy-MM-dd HH:mm:ss")), fileName);
            }
        }

        /// <summary>
        /// 校验一个加密后的字符串,9999时表示长期使用
        /// </summary>
        /// <param name="register"></param>
        /// <returns>返回错误信息</returns>
        public string register(string salt, string mCode, string register)
        {
            // Checks only that the code decodes to a valid day count; it ignores registeDate and
            // elapsed time. It returns an empty string on success, or else an error message.
            if (string.IsNullOrWhiteSpace(register) || string.IsNullOrWhiteSpace(mCode))
            {
                return "未注册";
            }
            string deEncryptString = PCSystem.DeTextToString(register,salt,mCode);
            if (string.IsNullOrWhiteSpace(deEncryptString)) return "注册码错误";
            string allowDays = "";
            // The decoded text is split at its first '_'. For example, "30_abc" gives allowDays
            // "30", and text with no '_' is taken whole as the day count.
            if (deEncryptString.Contains('_'))
            {
                allowDays = deEncryptString.Substring(0, deEncryptString.IndexOf('_'));
            }
            else 
            {
                allowDays = deEncryptString;
            }
            int days = 0;
            // Text that is not a number leaves days at 0, so it is handled like a zero count.
            int.TryParse(allowDays, out days);
            if (days == 9999) return string.Empty;
            // Here zero or a negative count is rejected. checkRegister only rejects counts below
            // zero.
            if (days <= 0)
            {
                return "注册码错误";
            }
            return string.Empty;
        }

        /// <summary>
        /// 校验一个加密后的字符串,9999时表示长期使用
        /// </summary>
        /// <param name="register"></param>
        /// <returns>返回错误信息</returns>
        public string checkRegister(string salt, string mCode, string register)
        {
            // Unlike register, this also needs a saved registration date. A date before the year
            // 2000 counts as unregistered, and that includes DateTime.MinValue, which init falls
            // back to when no date is stored or it fails to parse.
            if (registeDate.Year < 2000 || string.IsNullOrWhiteSpace(register) || string.IsNullOrWhiteSpace(mCode))
            {
                return "未注册";
            }
            string deEncryptString = PCSystem.DeTextToString(register, salt, mCode);
            if (string.IsNullOrWhiteSpace(deEncryptString)) return "注册码错误";
            string allowDays = "";
            if (deEncryptString.Contains('_'))
            {
                allowDays = deEncryptString.Substring(0, deEncryptString.IndexOf('_'));
            }
            else
            {
                allowDays = deEncryptString;
            }
            int days = 0;
            int.TryParse(allowDays, out days);
            if (days == 9999) return string.Empty;
            if (days < 0)
            {
                return "注册码错误";
            }
            else
            {
                // Elapsed time runs from registeDate to now. For example, with days = 30 and
                // registeDate 31 days ago, TotalDays is about 31, which is more than 30, so the
                // method returns "超出使用时间". A count of 0 fails as soon as any time has passed.
                TimeSpan span = new TimeSpan(DateTime.Now.Ticks - registeDate.Ticks);
                if (span.TotalDays > days)
                {
                    return "超出使用时间";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 校验一个加密后的字符串,9999时表示长期使用
        /// </summary>
        /// <param name="register"></param>
        /// <returns>返回错误信息</returns>
        public string checkRegister(string salt, string mCode, string register,out string extraInfo)
        {
            // Set before the first return, so callers get an empty string on every failure path.
            extraInfo = "";
            if (registeDate.Year < 2000 || string.IsNullOrWhiteSpace(register) || string.IsNullOrWhiteSpace(mCode))
            {
                return "未注册";
            }
            string deEncryptString = PCSystem.DeTextToString(register, salt, mCode);
            if (string.IsNullOrWhiteSpace(deEncryptString)) return "注册码错误";
            string allowDays = "";
            if (deEncryptString.Contains('_'))
            {
                allowDays = deEncryptString.Substring(0, deEncryptString.IndexOf('_'));
                // Everything after the first '_' is passed back. For example, "30_abc" gives
                // extraInfo "abc".
                extraInfo = deEncryptString.Substring(deEncryptString.IndexOf('_') + 1);
            }
            else
            {
                allowDays = deEncryptString;
            }
            int days = 0;
            int.TryParse(allowDays, out days);
            if (days == 9999) return string.Empty;
            if (days < 0)
            {
                return "注册码错误";
            }
            else
            {
                TimeSpan span = new TimeSpan(DateTime.Now.Ticks - registeDate.Ticks);
                if (span.TotalDays > days)
                {
                    return "超出使用时间";
                }
            }
            return string.Empty;
        }

        string _ConnectionString;

        /// <summary>
        /// 数据库连接串
        /// </summary>
        public string ConnectionString
        {
            get { return _ConnectionString; }
            set
            {
                _ConnectionString = value;
                // The connection string is stored encrypted with ConfigEncrypt. init decrypts it
                // with ConfigDecrypt.
                IniFileHelper.WriteString(default_section, "ConnectionString", EncodeAndDecode.ConfigEncrypt(value), fileName);
            }
        }

        bool _devMode;

        public bool devMode
        {
            get { return _devMode; }
            set
            {
                _devMode = value;
                IniFileHelper.WriteBool(default_section, "devMode", value, fileName);
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="fileName"></param>
        public virtual void init(string fileName)
        {
            // This has to come first, because the softName and companyName setters below write to
            // this file name.
            this.fileName = fileName;
            // If no level is stored, it defaults to 1, and the global Logger level is set to
            // match.
            _logLevel = Logger.logLevel = (LogLevel)IniFileHelper.GetInt(default_section, "logLevel", 1, fileName);
 
            _autoStart = IniFileHelper.GetBool(default_section, "autoStart", false, fileName);

            // softName and companyName are assigned through their setters, so each value read is
            // written straight back to the file. The other values are assigned to their backing
            // fields, which skips that write.
            softName = IniFileHelper.GetString(default_section, "softName", "", fileName);

            companyName = IniFileHelper.GetString(default_section, "companyName", "", fileName);

            _machineCode = IniFileHelper.GetString(default_section, "machineCode", "", fileName);

            _registerCode = IniFileHelper.GetString(default_section, "registerCode", "", fileName);

            // On a failed parse, TryParseExact sets its out value to DateTime.MinValue, so this
            // line and the fallback give the same result.
            _registeDate = DateTime.MinValue;

            _devMode= IniFileHelper.GetBool(default_section, "devMode", false, fileName);

            _ConnectionString = EncodeAndDecode.ConfigDecrypt(IniFileHelper.GetString(default_section, "ConnectionString", "", fileName));
            
            // The default is an encrypted MinValue string, so a missing key still decrypts and
            // parses to MinValue. Parsing uses the invariant culture and needs the exact format
            // that the registeDate setter writes.
            DateTime.TryParseExact(EncodeAndDecode.ConfigDecrypt(IniFileHelper.GetString(default_section, "registeDate", EncodeAndDecode.ConfigEncrypt(DateTime.MinValue.ToString("yyyy-MM-dd HH:mm:ss")), fileName)), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _registeDate);


        }
    }

    /// <summary>
    /// Wraps the appSettings section of the running program's configuration file. The file and the
    /// section are opened once, and all later calls share them.
    /// </summary>
    public static class ConfigurationMaster
    {
        private static System.Configuration.Configuration config;

        private static AppSettingsSection appSettingSection;

        static ConfigurationMaster()
        {
            // ConfigurationUserLevel.None opens the configuration file that belongs to the
            // executable itself.
            config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            appSettingSection = (AppSettingsSection)config.GetSection("appSettings");
        }

        /// <summary>
        /// 返回是否包含某项设置
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool ContainsKey(string key)
        {
            return appSettingSection.Settings.AllKeys.Contains(key);
        }

        /// <summary>
        /// 获取一个配置值，不存在返回空
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Get(string key)
        {
            // A missing key returns an empty string, so a caller cannot tell a missing key from a
            // key whose value is empty.
            if (ContainsKey(key)) return appSettingSection.Settings[key].Value;
            else return string.Empty;
        }

        /// <summary>
        /// 设置一个值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void Set(string key, string value)
        {
            // The old entry is removed first, because Add on an existing key would add to the
            // stored value instead of replacing it.
            if (ContainsKey(key))
                appSettingSection.Settings.Remove(key);
            appSettingSection.Settings.Add(key, value);
            config.Save(ConfigurationSaveMode.Modified);
            // Saves only modified entries, then refreshes the section so that
            // ConfigurationManager.AppSettings shows the new value.
            ConfigurationManager.RefreshSection("appSettings");
        }
    }

    /// <summary>
    /// Reads and writes INI values directly through the Win32 profile string functions, without
    /// IniFileHelper.
    /// </summary>
    public class INIConfiguration
    {
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern long GetPrivateProfileString(string section,string key, string def, System.Text.StringBuilder retVal, int size, string filePath);

        public static string ReadIniData(string Section, string Key, string NoText, string iniFilePath)
        {
            if (System.IO.File.Exists(iniFilePath))
            {
                // Values are read into a 4096-character buffer, so longer values are cut short.
                // When the key or section is missing, NoText is returned.
                System.Text.StringBuilder temp = new System.Text.StringBuilder(1024 * 4);
                GetPrivateProfileString(Section, Key, NoText, temp, 1024 * 4, iniFilePath);
                return temp.ToString();
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// 写INI文件
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        public static bool WriteIniData(string Section, string Key, string Value, string iniFilePath)
        {
            // A missing file is never created. The write is skipped and the method returns false.
            if (System.IO.File.Exists(iniFilePath))
            {
                long written = WritePrivateProfileString(Section, Key, Value, iniFilePath);
                // WritePrivateProfileString returns zero when the write fails, and that becomes
                // false here.
                if (written == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
