using Microsoft.International.Converters.PinYinConverter;
using Xunit;

namespace DalsaVo.Tests
{
    public class PinYinTests
    {
        [Fact]
        public void GetReadsTheGB2312Tables()
        {
            Assert.Equal("A", PinYinConverter.Get('啊'));
            Assert.Equal("Zhong", PinYinConverter.Get('中'));
            // The ü in this reading is written as "v".
            Assert.Equal("Lv", PinYinConverter.Get('绿'));
            Assert.Equal("Zuo", PinYinConverter.Get('座'));
            Assert.Equal("Kun", PinYinConverter.Get('坤'));
            Assert.Equal("Ding", PinYinConverter.Get('丁'));
            Assert.Equal("Chu", PinYinConverter.Get('亍'));
            Assert.Equal("Xi", PinYinConverter.Get('鼷'));
            // Syllables are joined with no separator, each capitalised. Spaces, Latin letters,
            // digits and full-width punctuation pass through unchanged.
            Assert.Equal("ZhongGuo abc，1", PinYinConverter.Get("中国 abc，1"));
            // A character the tables do not cover is returned unchanged.
            Assert.Equal("㐀", PinYinConverter.Get("㐀"));
            Assert.Equal("", PinYinConverter.Get(""));
        }

        [Fact]
        public void InitialsAndRemovingOtherCharacters()
        {
            Assert.Equal("ZG", PinYinConverter.GetFirst("中国"));
            Assert.Equal("", PinYinConverter.GetFirst(null));
            Assert.Equal("中国", PinYinConverter.removeOtherStr("ab中1国"));
            Assert.Equal("ZG", ZJM.HZToPYSimple("中国"));
            Assert.Equal("123", ZJM.HZToPYSimple("123"));
        }

        [Fact]
        public void ChineseCharReadings()
        {
            Assert.False(ChineseChar.IsValidChar('a'));
            Assert.True(ChineseChar.IsValidChar('丁'));
            // Each reading ends with its tone number, listed in the order shown.
            Assert.Equal(new[] { "ZHONG1", "ZHONG4" }, new ChineseChar('中').Pinyins);
            Assert.Equal(new[] { "LV4", "LU4" }, new ChineseChar('绿').Pinyins);
        }

        [Fact]
        public void TotalPingYinListsEverySpelling()
        {
            var model = PinYinConverterHelp.GetTotalPingYin("长1 乐");

            // One entry per combination of readings: 长 (ZHANG3, CHANG2) × 乐 (LE4, YUE4) gives 4.
            // The digit stays and the space is dropped.
            Assert.Equal(new[] { "ZHANG31LE4", "ZHANG31YUE4", "CHANG21LE4", "CHANG21YUE4" }, model.TotalPingYin);
            Assert.Equal(new[] { "Z1L", "Z1Y", "C1L", "C1Y" }, model.FirstPingYin);
            Assert.Empty(PinYinConverterHelp.GetTotalPingYin("").TotalPingYin);
        }
    }
}
