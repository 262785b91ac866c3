/*
 * Checks CommonHandler's static helpers with fixed inputs: BCD dates and packed date numbers,
 * big-endian integers and card IDs with their all-0xFF sentinel, the CRC, small conversions and
 * image loading. It also checks how a reply parser built on OutputPackageBase sets its result and
 * acknowledgement.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using DalsaVo.ComSer;
using Xunit;

namespace DalsaVo.Tests
{
    public class CommonHandlerTests
    {
        /// <summary>
        /// A minimal reply parser: it stores the first four bytes as an unsigned integer and
        /// acknowledges only when the last byte equals checkSum of the data.
        /// </summary>
        private class Reply : OutputPackageBase
        {
            public override string RequestName
            {
                get { return "reply"; }
            }

            public override void handleResult(byte[] data)
            {
                resultData = ByteArrayToUIntTo(data, 0);
                ack = checkSum(data) == data[data.Length - 1] ? CmdAck.Ack : CmdAck.Nak;
            }
        }

        [Fact]
        public void BcdDateTimeRoundTrip()
        {
            var time = new DateTime(2024, 11, 30, 10, 36, 22);
            var data = new byte[8];
            // Six BCD bytes are written from offset 1, two decimal digits per byte with the year
            // cut to its last two digits, and bytes 0 and 7 stay untouched. MinValue is written as
            // six 0xFF bytes and read back as MinValue.
            CommonHandler.setDateTime(time, data, 1);

            Assert.Equal(new byte[] { 0, 0x24, 0x11, 0x30, 0x10, 0x36, 0x22, 0 }, data);
            Assert.Equal(time, CommonHandler.readDateTime(data, 1));
            CommonHandler.setDateTime(DateTime.MinValue, data, 1);
            Assert.Equal(new byte[] { 0, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0 }, data);
            Assert.Equal(DateTime.MinValue, CommonHandler.readDateTime(data, 1));
            Assert.Equal(DateTime.MinValue, CommonHandler.readDateTime(new byte[5]));
        }

        [Fact]
        public void CardIdsAndUInts()
        {
            // Big-endian, so 0x0102 is 258; four 0xFF bytes and a buffer of fewer than four bytes
            // both give 0.
            Assert.Equal(258u, CommonHandler.ByteArrayToUIntTo(new byte[] { 0, 0, 1, 2 }, 0));
            Assert.Equal(0u, CommonHandler.ByteArrayToUIntTo(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, 0));
            Assert.Equal(0u, CommonHandler.ByteArrayToUIntTo(new byte[] { 0, 1, 2 }, 0));
            Assert.Equal(0xFF12FFFFFFL, CommonHandler.ByteArrayTo5CardId(new byte[] { 0xFF, 0x12, 0xFF, 0xFF, 0xFF }, 0));
            Assert.Equal(0L, CommonHandler.ByteArrayTo5CardId(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, 0));
            // The first byte read goes to bit 32 and the other three fill the low 24 bits, so 1,
            // 0, 1, 2 from offset 1 give 0x100000102. In the last case only three bytes remain
            // after offset 1, so the result is 0.
            Assert.Equal(0x100000102L, CommonHandler.ByteArrayTo4CardId(new byte[] { 9, 1, 0, 1, 2 }, 1));
            Assert.Equal(0L, CommonHandler.ByteArrayTo4CardId(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, 0));
            Assert.Equal(0L, CommonHandler.ByteArrayTo4CardId(new byte[] { 1, 2, 3, 4 }, 1));
        }

        [Fact]
        public void ReplyParserReadsFourBytes()
        {
            var reply = new Reply();
            Assert.Equal(CmdAck.None, reply.ack);
            Assert.Equal("reply", reply.ItemDescription);

            reply.handleResult(new byte[] { 0, 0, 1, 2 });
            Assert.Equal(258u, reply.resultData);
            Assert.Equal(CmdAck.Nak, reply.ack);
            // 0xF0 + 0x20 = 0x110, whose low byte 0x10 is the last byte, and Ack is expected.
            // Three bytes are too few for ByteArrayToUIntTo, so resultData becomes 0.
            reply.handleResult(new byte[] { 0xF0, 0x20, 0x10 });
            Assert.Equal(CmdAck.Ack, reply.ack);
        }

        [Fact]
        public void Crc16IsModbus()
        {
            byte[] data = Encoding.ASCII.GetBytes("123456789");
            // 0x4B37 is the CRC-16/MODBUS check value, returned high byte first; a range past the
            // end gives two zero bytes instead of throwing.
            Assert.Equal(new byte[] { 0x4B, 0x37 }, CommonHandler.CRC16(data, 0, data.Length));
            Assert.Equal(new byte[2], CommonHandler.CRC16(data, 9, 4));
        }

        [Fact]
        public void DateStringsAndLongs()
        {
            var time = new DateTime(2013, 11, 30, 10, 36, 22);
            Assert.Equal("20131130103622", CommonHandler.dateToString(time));
            Assert.Equal(time, CommonHandler.stringToDate("20131130103622"));
            long value = CommonHandler.DateTimeTolong(time);
            // DateTimeTolong packs the fourteen digits as hex nibbles, while longToDateTime reads
            // them as a decimal number. DateTimeToLongString is the decimal text of the packed
            // value, and a packed value that forms no date gives MinValue.
            Assert.Equal(0x20131130103622L, value);
            Assert.Equal(value.ToString(), CommonHandler.DateTimeToLongString(time));
            Assert.Equal(time, CommonHandler.longXToDateTime(value));
            Assert.Equal(time, CommonHandler.longToDateTime(20131130103622L));
            Assert.Equal(DateTime.MinValue, CommonHandler.longXToDateTime(0x123));
        }

        [Fact]
        public void SmallConversions()
        {
            Assert.Equal(1, CommonHandler.boolToInt(true));
            Assert.Equal(0, CommonHandler.boolToInt(false));
            Assert.True(CommonHandler.intToBool(2));
            Assert.False(CommonHandler.intToBool(0));
            Assert.True(CommonHandler.checkLetterLength("abcd", 3));
            Assert.False(CommonHandler.checkLetterLength("abc", 3));
            Assert.False(CommonHandler.checkLetterLength(null, 0));
            Assert.False(string.IsNullOrEmpty(CommonHandler.getSoftVersion()));
        }

        [Fact]
        public void ImageFromFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (var bitmap = new Bitmap(3, 2))
                bitmap.Save(file, ImageFormat.Png);
            using (Image image = CommonHandler.getImageFromFile(file))
                Assert.Equal(new Size(3, 2), image.Size);
            File.Delete(file);
            Assert.Null(CommonHandler.getImageFromFile(file));
        }
    }
}
