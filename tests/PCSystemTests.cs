using System.Text.RegularExpressions;
using DalsaVo.Network;
using Xunit;

namespace DalsaVo.Tests
{
    public class PCSystemTests
    {
        [Fact]
        public void MachineCodeRepeatsItsFirst24Characters()
        {
            string first = PCSystem.GetMNum();
            string second = PCSystem.GetMNum();

            // Codes are 30 characters, and only the first 24 must match between calls.
            Assert.Equal(30, first.Length);
            Assert.Equal(first.Substring(0, 24), second.Substring(0, 24));
            Assert.Equal(first.Substring(0, 24), PCSystem.GetMNumWithNoRandom().Substring(0, 24));
            Assert.True(PCSystem.SameMachineCode(first, second));
            // Changing only the first character gives a code that differs inside the compared
            // 24-character part.
            string other = (first[0] == 'a' ? "b" : "a") + first.Substring(1);
            Assert.False(PCSystem.SameMachineCode(other, second));
            Assert.False(PCSystem.SameMachineCode("", second));
        }

        [Fact]
        public void RegistrationNumberOfAMachineCode()
        {
            string code = "ABCDEFGHIJKLMNOPQRSTUVWX";
            string number = PCSystem.GetRNum(code);

            Assert.Equal(24, number.Length);
            Assert.Equal(number, PCSystem.GetRNum(code));
            Assert.NotEqual(number, PCSystem.GetRNum("0123456789ABCDEFGHIJKLMN"));
            // Lowercase or short input yields "" instead of a number.
            Assert.Equal("", PCSystem.GetRNum("abcdefghijklmnopqrstuvwx"));
            Assert.Equal("", PCSystem.GetRNum("ABC"));
        }

        [Fact]
        public void EncryptedDayCountsNeedTheirKey()
        {
            // EnText takes (key, salt, days), while DeText takes (text, salt, key).
            string text = PCSystem.EnText("key", "salt", 30);

            Assert.Matches("^[0-9A-F]+$", text);
            Assert.Equal(30, PCSystem.DeText(text, "salt", "key"));
            // The string form pads the count to four digits, so 30 becomes "0030".
            Assert.Equal("0030", PCSystem.DeTextToString(text, "salt", "key"));
            // A wrong key or salt gives -1, and "" from DeTextToString, rather than an exception.
            Assert.Equal(-1, PCSystem.DeText(text, "salt", "other key"));
            Assert.Equal(-1, PCSystem.DeText(text, "other salt", "key"));
            Assert.Equal("", PCSystem.DeTextToString(text, "salt", "other key"));
        }

        [Fact]
        public void MacAddressAndIPv4()
        {
            Assert.Matches("^([0-9A-F]{2}-){5}[0-9A-F]{2}$", PCSystem.GetMacAddress());
            var ipv4 = new Regex(@"^\d{1,3}(\.\d{1,3}){3}$");
            Assert.Matches(ipv4, PCSystem.GetLocalIPv4());
            Assert.Matches(ipv4, NetUtils.getIpV4());
        }
    }
}
