/*
 * Tests ConfigFileBase through a subclass that exposes its protected getValue and setValue, along
 * with the INI helpers, config encryption, registration checks and app settings. xUnit makes a new
 * instance for each test, so each test has its own temp file; Dispose deletes it and restores the
 * static log level that init changes.
 */
using System;
using System.IO;
using DalsaVo.Configuration;
using DalsaVo.Log;
using Xunit;

namespace DalsaVo.Tests
{
    public class ConfigurationTests : IDisposable
    {
        private enum Mode
        {
            Off,
            On,
            Auto
        }

        private class Settings : ConfigFileBase
        {
            public T get<T>(string itemName, T defaultValue)
            {
                return getValue(itemName, defaultValue);
            }

            public void set(string itemName, object obj)
            {
                setValue(itemName, obj);
            }
        }

        /// <summary>
        /// GetTempFileName creates the file empty, which the empty-file test relies on.
        /// </summary>
        private readonly string file = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(file);
            Logger.logLevel = LogLevel.Info;
        }

        [Fact]
        public void InitReadsTheFilesValues()
        {
            // Spaces around '=' are accepted, and logLevel 3 maps to Error by the enum's order.
            // The connection string is stored encrypted and read back plain, and keys missing from
            // the file give false and MinValue.
            File.WriteAllText(file, "[base]\nsoftName = Gate\nlogLevel=3\ndevMode=True\nConnectionString=" + EncodeAndDecode.ConfigEncrypt("Data Source=db") + "\n");
            var settings = new Settings();
            settings.init(file);

            Assert.Equal("Gate", settings.softName);
            Assert.Equal(LogLevel.Error, settings.logLevel);
            Assert.Equal(LogLevel.Error, Logger.logLevel);
            Assert.True(settings.devMode);
            Assert.False(settings.autoStart);
            Assert.Equal("Data Source=db", settings.ConnectionString);
            Assert.Equal(DateTime.MinValue, settings.registeDate);
        }

        [Fact]
        public void InitOfAnEmptyFileGivesTheDefaults()
        {
            var settings = new Settings();
            settings.init(file);

            Assert.Equal(LogLevel.Info, settings.logLevel);
            Assert.Equal("", settings.softName);
            Assert.Equal("", settings.ConnectionString);
        }

        [Fact]
        public void SettersAndSetValueWriteWhatAFreshInitReads()
        {
            var settings = new Settings();
            settings.init(file);
            // Each setter and set writes to the file at once, since a fresh instance reads the
            // values back. Chinese text round-trips, and a null value writes no key. The password
            // never appears in the file because the connection string is encrypted before it is
            // written, and keys never written give the default passed to get, enums included.
            settings.softName = "软件";
            settings.companyName = "Dalsa";
            settings.autoStart = true;
            settings.devMode = true;
            settings.logLevel = LogLevel.Warning;
            settings.ConnectionString = "Server=x;Password=y";
            var registered = new DateTime(2024, 5, 6, 7, 8, 9);
            settings.registeDate = registered;
            settings.set("port", 8080);
            settings.set("name", "闸机");
            settings.set("mode", Mode.Auto);
            settings.set("nothing", null);

            var fresh = new Settings();
            fresh.init(file);
            Assert.Equal("软件", fresh.softName);
            Assert.Equal("Dalsa", fresh.companyName);
            Assert.True(fresh.autoStart);
            Assert.True(fresh.devMode);
            Assert.Equal(LogLevel.Warning, fresh.logLevel);
            Assert.Equal("Server=x;Password=y", fresh.ConnectionString);
            Assert.Equal(8080, fresh.get("port", 0));
            Assert.Equal("闸机", fresh.get("name", ""));
            Assert.Equal(Mode.Auto, fresh.get("mode", Mode.Off));
            Assert.Equal(7, fresh.get("missing", 7));
            Assert.Equal(Mode.On, fresh.get("missing", Mode.On));
            Assert.DoesNotContain("nothing", File.ReadAllText(file));
            Assert.DoesNotContain("Password", File.ReadAllText(file));
        }

        [Fact]
        public void IniFileHelperGivesTheDefaultForUnreadableValues()
        {
            // abc is no int and an empty flag is no bool, so both give the default; WriteBool
            // writes text that GetBool parses back.
            File.WriteAllText(file, "[s]\nnumber=abc\nflag=\n");
            Assert.Equal(5, IniFileHelper.GetInt("s", "number", 5, file));
            Assert.True(IniFileHelper.GetBool("s", "flag", true, file));
            Assert.True(IniFileHelper.WriteBool("s", "flag", false, file));
            Assert.False(IniFileHelper.GetBool("s", "flag", true, file));
        }

        [Fact]
        public void IniConfigurationOnAMissingFileReadsEmptyAndWritesNothing()
        {
            // With no file, ReadIniData gives an empty string rather than its default argument,
            // and WriteIniData returns false without creating the file.
            File.Delete(file);
            Assert.Equal("", INIConfiguration.ReadIniData("s", "k", "default", file));
            Assert.False(INIConfiguration.WriteIniData("s", "k", "v", file));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void ConfigEncryptThenDecryptGivesTheTextBack()
        {
            // Encryption changes the text; whitespace-only input encrypts to an empty string, and
            // an empty string decrypts to one.
            string secret = EncodeAndDecode.ConfigEncrypt("Server=db;用户=sa");
            Assert.NotEqual("Server=db;用户=sa", secret);
            Assert.Equal("Server=db;用户=sa", EncodeAndDecode.ConfigDecrypt(secret));
            Assert.Equal("", EncodeAndDecode.ConfigEncrypt("  "));
            Assert.Equal("", EncodeAndDecode.ConfigDecrypt(""));
        }

        [Fact]
        public void RegistrationChecksRefuseWithoutAValidCode()
        {
            var settings = new Settings();
            settings.init(file);
            // A fixed code of GetMNum's shape: its random tail would let a wrong key's output pass
            // the padding check now and then.
            string machineCode = "0123456789ABCDEF01234567123456";
            string wrongCode = PCSystem.EnText("another machine", "salt", 9999);

            // register answers 未注册 (not registered) for an empty code and 注册码错误 (wrong
            // registration code) for a wrong or non-hex code. Both checkRegister overloads answer
            // 未注册 while registeDate is still MinValue, even when the code is wrong.
            Assert.Equal("未注册", settings.register("salt", machineCode, ""));
            Assert.Equal("注册码错误", settings.register("salt", machineCode, wrongCode));
            Assert.Equal("注册码错误", settings.register("salt", machineCode, "not hex"));
            Assert.Equal("未注册", settings.checkRegister("salt", machineCode, wrongCode));
            string extra;
            Assert.Equal("未注册", settings.checkRegister("salt", machineCode, wrongCode, out extra));
            // Once a registration date is set, both overloads check the code and answer 注册码错误.
            settings.registeDate = DateTime.Now;
            Assert.Equal("注册码错误", settings.checkRegister("salt", machineCode, wrongCode));
            Assert.Equal("注册码错误", settings.checkRegister("salt", machineCode, wrongCode, out extra));
        }

        [Fact]
        public void ConfigurationMasterSetsAndGetsAppSettings()
        {
            // A fresh key cannot clash with settings already present; a missing key reads as
            // empty, and a second Set replaces the first value.
            string key = "key" + Guid.NewGuid().ToString("N");
            Assert.False(ConfigurationMaster.ContainsKey(key));
            Assert.Equal("", ConfigurationMaster.Get(key));
            ConfigurationMaster.Set(key, "one");
            ConfigurationMaster.Set(key, "two");
            Assert.True(ConfigurationMaster.ContainsKey(key));
            Assert.Equal("two", ConfigurationMaster.Get(key));
        }
    }
}
