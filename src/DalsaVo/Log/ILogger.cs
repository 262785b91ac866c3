/*
 * The logging calls, one per LogLevel, with a second Exception overload that puts a message before
 * the exception's text.
 */
using System;

namespace DalsaVo.Log
{
    /// <summary>
    /// 日志记录器
    /// </summary>
    public interface ILogger
    {
        void Debug(string message);

        void Info(string message);

        void Warning(string message);

        void Error(string message);

        void Fatal(string message);

        void Exception(Exception ex);

        void Exception(string message, Exception ex);
    }
}
