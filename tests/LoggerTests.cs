using System;
using System.Collections.Generic;
using System.IO;
using DalsaVo.Log;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalsaVo.Tests
{
    public class LoggerTests
    {
        /// <summary>
        /// The log file is named by the current date, one file per day. A missing file yields "" so
        /// the Contains assertions fail cleanly.
        /// </summary>
        private static string todaysLog()
        {
            string file = Path.Combine(ApplicationFilePath.logFilePath, DateTime.Now.ToString("yyyyMMdd") + ".log");
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        [Fact]
        public void MessagesAtOrAboveTheLevelReachTheFileAndTheCallback()
        {
            var lines = new List<string>();
            Logger.logCallBack = lines.Add;
            try
            {
                Logger.logLevel = LogLevel.Warning;
                // Earlier runs write to the same daily file, so a unique mark keeps their lines
                // from satisfying these assertions.
                string mark = Guid.NewGuid().ToString("N");
                Logger.Info("below " + mark);
                Logger.Warning("at {0}", mark);
                // Exceptions must pass the Warning level. The callback line carries the exception
                // message, "boom".
                Logger.Exception("always " + mark, new InvalidOperationException("boom"));

                Assert.Equal(2, lines.Count);
                Assert.Contains("[Warning] at " + mark, lines[0]);
                Assert.Contains("boom", lines[1]);
                string log = todaysLog();
                Assert.Contains("at " + mark, log);
                Assert.Contains("always " + mark, log);
                Assert.DoesNotContain("below " + mark, log);
            }
            finally
            {
                // Logger state is static and shared by all tests, so the callback and level are
                // restored even when an assertion fails.
                Logger.logCallBack = null;
                Logger.logLevel = LogLevel.Info;
            }
        }

        [Fact]
        public void DebugModeSwitchesDebugMessages()
        {
            var lines = new List<string>();
            Logger.logCallBack = lines.Add;
            try
            {
                // Setting DebugMode also moves logLevel: true gives Debug, false gives Info.
                Logger.DebugMode = true;
                Assert.Equal(LogLevel.Debug, Logger.logLevel);
                Logger.Debug("shown");
                Logger.DebugMode = false;
                Assert.Equal(LogLevel.Info, Logger.logLevel);
                Logger.Debug("hidden");
                Logger.DebugFormat("{0}", "hidden");

                Assert.Single(lines);
                Assert.Contains("[Debug] shown", lines[0]);
            }
            finally
            {
                Logger.logCallBack = null;
                Logger.logLevel = LogLevel.Info;
            }
        }
    }
}
