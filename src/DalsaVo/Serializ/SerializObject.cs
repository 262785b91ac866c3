using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace DalsaVo.Serializ
{
    public class SerializObject
    {
        private static BinaryFormatter helper = new BinaryFormatter();

        /// <summary>
        /// Failures are logged and reported as false, never thrown. Any previous file is copied
        /// aside first and restored if writing fails.
        /// </summary>
        public static bool Serialize(string fileName, object obj)
        {
            bool ret = true;
            string bakFile = string.Empty;
            try
            {
                //格式化前先备份文件
                if (File.Exists(fileName))
                {
                    bakFile = Path.Combine(Path.GetDirectoryName(fileName), ".bak");
                    File.Copy(fileName, bakFile, true);
                }

                // FileMode.Create truncates an existing file before writing, which is why the copy
                // has to be taken beforehand.
                using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    helper.Serialize(stream, obj);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                if (File.Exists(bakFile))//如果格式化中发生异常，则恢复格式化前的文件
                {
                    File.Copy(bakFile, fileName, true);
                }

                ret = false;
            }

            // The backup is deleted on both success and failure, so it does not outlive the call.
            if (File.Exists(bakFile))
            {
                File.Delete(bakFile);
            }
            return ret;
        }

        /// <summary>
        /// A blank name, a missing file or an object of another type all give default(T) instead of
        /// an exception.
        /// </summary>
        public static T DeSerialize<T>(string fileName)
        {
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                try
                {
                    using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        return (T)helper.Deserialize(stream);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exception(fileName, ex);
                }
            }
            return default(T);
        }
    }
}
