/*
 * Turns the program's start-with-Windows entry on or off and reports whether it is present, using
 * the machine-wide Run key in the registry. The value name is the entry assembly's name. The data
 * is the lower-cased base directory plus that name and ".exe". SetAutoStart checks isSeted first,
 * so it writes only when no matching entry exists and deletes only when one does.
 */
using Microsoft.Win32;
using System.IO;
using System.Reflection;
using System;

namespace DalsaVo
{
    [System.Serializable]
    public class ApplicationInfo
    {
        public static bool RunApplication = true;
        public static bool ShowDebugInfo = true;
        /// <summary>
        /// 程序自启动
        /// </summary>
        /// <param name="staart"></param>
        /// <returns></returns>
        public static bool SetAutoStart(bool staart)
        {
            try
            {
                string path = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
                string name = Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name);
                // Lower-casing the base directory means isSeted only recognises stored paths in
                // lower case, which is the form this method writes.
                string url = AppDomain.CurrentDomain.BaseDirectory.ToLower() + name + ".exe";
                // Opening HKLM for writing normally needs administrator rights. Without them an
                // exception is thrown and the method returns false.
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(path, true);
                if (rk == null)
                    rk = Registry.LocalMachine.CreateSubKey(path);
                if (staart)
                {
                    // A value with the same name but a different path counts as not set. Enabling
                    // then overwrites it with the current path, while disabling leaves it in
                    // place.
                    if (!isSeted)
                        rk.SetValue(name, url);
                }
                else
                {
                    //删除开机自动执行
                    if (isSeted)
                        rk.DeleteValue(name);
                }

                rk.Close();
                // Returned whenever no exception occurred, even if nothing was written or deleted.
                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// 获取程序是否自启动
        /// </summary>
        public static bool isSeted
        {
            get
            {
                bool _result = false;
                try
                {
                    string path = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
                    string name = Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name);
                    string url = AppDomain.CurrentDomain.BaseDirectory.ToLower() + name + ".exe";

                    //开机自启动路径下，只读打开，无管理员权限也能读取
                    using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(path))
                    {
                        //判断是否存在自启动键值
                        if (rk == null)
                            return _result;


                        foreach (string valueName in rk.GetValueNames())
                        {
                            // Requires an exact, case-sensitive match of both the name and the
                            // path, built the same way as in SetAutoStart.
                            if (valueName == name && rk.GetValue(name).ToString() == url)
                            {
                                return true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    _result = false;
                }

                return _result;
            }
        }

    }
}
