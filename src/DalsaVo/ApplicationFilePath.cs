/*
 * Finds the program's working folders from two roots and makes sure each folder exists before
 * returning its path. One root is the parent of the app domain's base directory and holds folders
 * placed beside the program: languages, Data, backup, txt, help, plugins, audio and both skin
 * folders. The other root is a folder under the user's roaming application data, named after the
 * running executable, and holds images, config, temp and log. Every property rebuilds its path and
 * checks the disk on each read, so a folder deleted while running comes back on the next access,
 * and no setup call is needed first.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace DalsaVo
{
    /// <summary>
    /// 应用程序文件地址
    /// </summary>
    public class ApplicationFilePath
    {
        /// <summary>
        /// Base directory of the app domain. None of the getters below read it.
        /// </summary>
        public static string binPath = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Parent of the base directory, computed once during type initialization. Each getter that
        /// builds on it reads this field on every call, so assigning a new value redirects all of
        /// those folders from then on.
        /// </summary>
        public static string excutePath = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;

        /// <summary>
        /// 系统数据目录
        /// </summary>
        public static string appData
        {
            // The current user's roaming application data folder, as Environment reports it.
            // appPath is built on top of it.
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); }
        }

        /// <summary>
        /// 程序在系统的家目录
        /// </summary>
        private static string appPath
        {
            get
            {
                // Takes the main module's file name without its extension and strips ".vshost".
                // This way "Tool.vshost.exe" and "Tool.exe" both map to the same folder under
                // appData.
                return Path.Combine(appData, Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName).Replace(".vshost", ""));
            }
        }

        /// <summary>
        /// 语言包目录
        /// </summary>
        public static string languagePath
        {
            get
            {
                // Check-then-create, as in every getter here. CreateDirectory also builds any
                // missing parents. A failure such as denied access comes out as an exception from
                // the property read, not as a null or empty path.
                if (!Directory.Exists(Path.Combine(excutePath, "languages")))
                {
                    Directory.CreateDirectory(Path.Combine(excutePath, "languages"));
                }

                return Path.Combine(excutePath, "languages");
            }
        }

        /// <summary>
        /// 图片文件夹
        /// </summary>
        public static string imageFilePath
        {
            get
            {
                // Sits under appPath, so images are kept per user rather than beside the program.
                if (!Directory.Exists(Path.Combine(appPath, "images")))
                    Directory.CreateDirectory(Path.Combine(appPath, "images"));

                return Path.Combine(appPath, "images");
            }
        }

        /// <summary>
        /// 数据文件夹
        /// </summary>
        public static string DataPath
        {
            get
            {
                if (!Directory.Exists(Path.Combine(excutePath, "Data")))
                {
                    Directory.CreateDirectory(Path.Combine(excutePath, "Data"));
                }

                return Path.Combine(excutePath, "Data");
            }
        }

        /// <summary>
        /// 备份
        /// </summary>
        public static string BackupPath
        {
            get
            {
                if (!Directory.Exists(Path.Combine(excutePath, "backup")))
                {
                    Directory.CreateDirectory(Path.Combine(excutePath, "backup"));
                }

                return Path.Combine(excutePath, "backup");
            }
        }

        /// <summary>
        /// Folder named txt under excutePath, created on first read like the others.
        /// </summary>
        public static string txtPath
        {
            get
            {
                if (!Directory.Exists(Path.Combine(excutePath, "txt")))
                {
                    Directory.CreateDirectory(Path.Combine(excutePath, "txt"));
                }

                return Path.Combine(excutePath, "txt");
            }
        }

        /// <summary>
        /// 路径
        /// </summary>
        public static string configPath
        {
            get
            {
                // Per-user folder. DataPath and BackupPath, by contrast, sit under excutePath and
                // do not depend on the user.
                if (!Directory.Exists(Path.Combine(appPath, "config")))
                {
                    Directory.CreateDirectory(Path.Combine(appPath, "config"));
                }

                return Path.Combine(appPath, "config");
            }
        }

        /// <summary>
        /// 系统临时文件目录
        /// </summary>
        public static string tempPath
        {
            get
            {
                // Temporary folder under appPath, not the system temp directory.
                if (!Directory.Exists(Path.Combine(appPath, "temp")))
                {
                    Directory.CreateDirectory(Path.Combine(appPath, "temp"));
                }

                return Path.Combine(appPath, "temp");
            }
        }

        /// <summary>
        /// 帮助目录
        /// </summary>
        public static string helpPath
        {
            get
            {
                if (!Directory.Exists(Path.Combine(excutePath, "help")))
                {
                    Directory.CreateDirectory(Path.Combine(excutePath, "help"));
                }

                return Path.Combine(excutePath, "help");
            }
        }

        /// <summary>
        /// 插件目录
        /// </summary>
        public static string pluginsPath
        {
            get
            {
                if (!Directory.Exists(Path.Combine(excutePath, "plugins")))
                {
                    Directory.CreateDirectory(Path.Combine(excutePath, "plugins"));
                }

                return Path.Combine(excutePath, "plugins");
            }
        }

        /// <summary>
        /// 音频目录
        /// </summary>
        public static string audioFilePath
        {
            get
            {
                if (!Directory.Exists(Path.Combine(excutePath, "audio")))
                {
                    Directory.CreateDirectory(Path.Combine(excutePath, "audio"));
                }

                return Path.Combine(excutePath, "audio");
            }
        }

        /// <summary>
        /// 日志目录
        /// </summary>
        public static string logFilePath
        {
            get
            {
                // Logs also go under appPath, so each user of the same install gets a separate log
                // folder.
                if (!Directory.Exists(Path.Combine(appPath, "log")))
                {
                    Directory.CreateDirectory(Path.Combine(appPath, "log"));
                }

                return Path.Combine(appPath, "log");
            }
        }

        /// <summary>
        /// 皮肤默认目录
        /// </summary>
        public static string defaultSkin
        {
            get
            {
                // Shipped skins and custom skins live in separate sibling folders under
                // excutePath. Each is created empty if missing.
                if (!Directory.Exists(Path.Combine(excutePath, "Skins")))
                {
                    Directory.CreateDirectory(Path.Combine(excutePath, "Skins"));
                }

                return Path.Combine(excutePath, "Skins");
            }
        }

        /// <summary>
        /// 自定义皮肤目录
        /// </summary>
        public static string customSkin
        {
            get
            {
                if (!Directory.Exists(Path.Combine(excutePath, "customSkins")))
                {
                    Directory.CreateDirectory(Path.Combine(excutePath, "customSkins"));
                }
                return Path.Combine(excutePath, "customSkins");
            }
        }
    }
}
