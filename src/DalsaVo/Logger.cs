/*
 * Filters messages against the shared logLevel field and forwards the ones that pass to a logger
 * fetched from LogFactory.CreateLogger() on every call. Each level has a plain overload and a
 * format overload. The format overload runs string.Format first and then calls the plain one, so
 * filtering happens after formatting. DebugMode is a read/write view over logLevel.
 */
using DalsaVo.Log;
using System;

namespace DalsaVo
{
    /// <summary>
    /// 日志工具
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// This field is public and mutable. A call writes only when logLevel is at or below that
        /// call's level in LogLevel's numeric order.
        /// </summary>
        public static LogLevel logLevel = LogLevel.Info;
        /// <summary>
        /// 调试模式
        /// </summary>
        public static bool DebugMode
        {
            get
            {
                return logLevel == LogLevel.Debug;
            }
            set
            {
                // Setting DebugMode to false always resets the level to Info, which discards any
                // other level assigned directly. Reading it returns true only for exactly Debug.
                logLevel = value ? LogLevel.Debug : LogLevel.Info;
            }
        }

        /// <summary>
        /// 日志记录器
        /// </summary>
        public static Action<string> logCallBack { get; set; }

        #region debug

        public static void Debug(object message)
        {
            // Debug output needs logLevel to be exactly Debug, while the other levels use a <=
            // comparison.
            if (DebugMode)
                LogFactory.CreateLogger().Debug(message.ToString());
        }

        public static void Debug(object message, params object[] parms)
        {
            // string.Format runs before the level check, so its cost is paid even when the message
            // is dropped. A null message throws on ToString.
            Debug(string.Format(message.ToString(), parms));
        }

        /// <summary>
        /// Unlike Debug(object, object[]), this overload takes string arguments and checks
        /// DebugMode before it formats.
        /// </summary>
        public static void DebugFormat(string format, params string[] parms)
        {
            if (DebugMode)
                LogFactory.CreateLogger().Debug(string.Format(format, parms));
        }

        #endregion

        #region info

        public static void Info(object message)
        {
            if (logLevel <= LogLevel.Info)
                LogFactory.CreateLogger().Info(message.ToString());
        }

        public static void Info(object message, params object[] parms)
        {
            Info(string.Format(message.ToString(), parms));
        }

        #endregion
    
        #region warning

        public static void Warning(object message)
        {
            if (logLevel <= LogLevel.Warning)
                LogFactory.CreateLogger().Warning(message.ToString());
        }

        public static void Warning(object message, params object[] parms)
        {
            Warning(string.Format(message.ToString(), parms));
        }

        #endregion

        #region error

        public static void Error(object message)
        {
            if (logLevel <= LogLevel.Error)
                LogFactory.CreateLogger().Error(message.ToString());
        }

        public static void Error(object message, params object[] parms)
        {
            Error(string.Format(message.ToString(), parms));
        }

        #endregion

        #region fatal

        public static void Fatal(object message)
        {
            if (logLevel <= LogLevel.Fatal)
                LogFactory.CreateLogger().Fatal(message.ToString());
        }

        public static void Fatal(object message, params object[] parms)
        {
            Fatal(string.Format(message.ToString(), parms));
        }

        #endregion

        #region exception

        public static void Exception(Exception ex)
        {
            if (logLevel <= LogLevel.Exception)
                LogFactory.CreateLogger().Exception(ex);
        }

        public static void Exception(object message, Exception ex)
        {
            // This overload has no level check and writes regardless of logLevel, unlike
            // Exception(Exception).
            LogFactory.CreateLogger().Exception(message.ToString(), ex);
        }

        public static void Exception(object message, Exception ex, params object[] parms)
        {
            // The message is formatted with parms and then passed on. Like the overload it calls,
            // it ignores logLevel.
            Exception(string.Format(message.ToString(), parms), ex);
        }

        #endregion
    }
}
