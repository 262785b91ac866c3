/*
 * Writes each log message as one timestamped line appended to a per-day file, through one shared
 * instance. A lock makes writes from several threads go one at a time, and the optional callback
 * runs after the lock is released so it cannot hold up other writers.
 */
using System;
using System.IO;
using System.Text;

namespace DalsaVo.Log
{
    /// <summary>
    /// Appends one line a message to the day's file under ApplicationFilePath.logFilePath, from any
    /// thread, and hands each line to Logger.logCallBack when it is set.
    /// </summary>
    public class FileLogger : ILogger
    {
        public static readonly FileLogger Instance = new FileLogger();

        private readonly object _lockFile = new object();

        private FileLogger()
        {
        }

        public void Debug(string message)
        {
            write(LogLevel.Debug, message);
        }

        public void Info(string message)
        {
            write(LogLevel.Info, message);
        }

        public void Warning(string message)
        {
            write(LogLevel.Warning, message);
        }

        public void Error(string message)
        {
            write(LogLevel.Error, message);
        }

        public void Fatal(string message)
        {
            write(LogLevel.Fatal, message);
        }

        public void Exception(Exception ex)
        {
            // The stack trace starts a new line, so one exception entry spans several lines of the
            // file.
            write(LogLevel.Exception, ex.Message + Environment.NewLine + ex.StackTrace);
        }

        public void Exception(string message, Exception ex)
        {
            write(LogLevel.Exception, message + " " + ex.Message + Environment.NewLine + ex.StackTrace);
        }

        private void write(LogLevel level, string message)
        {
            DateTime now = DateTime.Now;
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", now, level, message);
            lock (_lockFile)
            {
                // The file name uses the same now as the timestamp, so a line's date always
                // matches its file; File.AppendAllText creates the file but not the folder, which
                // must exist.
                File.AppendAllText(Path.Combine(ApplicationFilePath.logFilePath, now.ToString("yyyyMMdd") + ".log"), line + Environment.NewLine, Encoding.UTF8);
            }
            // No level filtering happens here: every call reaches both the file and the callback.
            Logger.logCallBack?.Invoke(line);
        }
    }
}
