/*
 * Checks the frame layout of ZensaVel messages: start character, address byte, command, a
 * three-character data length, the payload, a two-character XOR checksum and a closing carriage
 * return. Frames are built with the library's own encoder and then damaged or decoded. The static
 * protocol version decides field widths, so the tests also show how it changes lengths and which
 * versions and characters are refused.
 */
using System;
using System.Linq;
using System.Text;
using Xunit;

namespace ZensaVel.Tests
{
    public class FrameRuleTests
    {
        public FrameRuleTests()
        {
            // The version is static, and xUnit builds a new instance for each test, so every test
            // starts from 3.4.1 whatever an earlier test set.
            ZensaVelProtocol.ZensaVelProtocolVersion = ZensaVelVersion.Version341;
        }

        [Fact]
        public void LengthXorAndCarriageReturn()
        {
            byte[] msg = ZensaVelMessageEncoding.CreateUpgradeFilePoll(0x12, FileID.EventLog, true);
            // Address 0x12 goes out as 0x92, with bit 7 set, and "003" is the data length for the
            // three payload characters that follow.
            Assert.Equal("}\u0092" + (char)Command.UpgradeFile + "003031", Encoding.Latin1.GetString(msg, 0, 9));
            Assert.Equal(3, ZensaVelProtocol.DataLength(msg));
            string xor = Encoding.ASCII.GetString(msg, msg.Length - 3, 2);
            // The checksum is the XOR of every byte before it, written as two lower-case hex
            // characters just before the carriage return.
            Assert.Equal(ZensaVelEncodingTools.CalculateXORSum(msg.Take(msg.Length - 3).ToArray()).ToString("x2"), xor);
            Assert.Equal(0x0D, ZensaVelDecodingTools.DecodeEndChar(msg));
            Assert.True(ZensaVelProtocol.IsValidMsg(msg));
        }

        // Each damage but the checksum's own gets a checksum recomputed over it, so only one
        // rule is broken at a time.
        [Theory]
        [InlineData(10, false)] // checksum character
        [InlineData(11, true)]  // carriage return
        [InlineData(5, true)]   // length field
        public void DamagedFramesAreRefused(int position, bool fixChecksum)
        {
            byte[] msg = ZensaVelMessageEncoding.CreateUpgradeFilePoll(0x12, FileID.EventLog, true);
            // In this 12-byte poll, index 10 is the second checksum character, 11 the carriage
            // return and 5 the last length digit, where '3' becomes '2'.
            msg[position] ^= 0x01;
            if (fixChecksum)
            {
                ZensaVelEncodingTools.EncodeByteASCIIHexa(ZensaVelEncodingTools.CalculateXORSum(msg.Take(msg.Length - 3).ToArray()), msg, msg.Length - 3);
            }
            Assert.False(ZensaVelProtocol.IsValidMsg(msg));
        }

        [Theory]
        [InlineData(ZensaVelVersion.Version324, "03.02.04", 6, 20)]
        [InlineData(ZensaVelVersion.Version340, "03.04.00", 6, 24)]
        [InlineData(ZensaVelVersion.Version341, "03.04.01", 10, 28)]
        public void VersionPicksSegmentWidths(ZensaVelVersion version, string text, int getFileLength, int writeSegment0Length)
        {
            ZensaVelProtocol.ZensaVelProtocolVersion = version;
            Assert.Equal(text, ZensaVelProtocol.ZensaVelProtocolVersionString);
            byte[] poll = ZensaVelMessageEncoding.CreateFileSegmentPoll(5, FileID.ChartRecord, 0x1234);
            // The poll's data length grows from 6 to 10 characters at 3.4.1, yet segment 0x1234
            // must decode the same at each width.
            Assert.Equal(getFileLength, ZensaVelProtocol.DataLength(poll));
            FileID file = FileID.None;
            uint segment = 0;
            ZensaVelMessageDecoding.DecodeGetFilePoll(poll, ref file, ref segment);
            Assert.Equal((FileID.ChartRecord, 0x1234u), (file, segment));
            byte[] segment0 = ZensaVelMessageEncoding.CreateWriteFileSegment0Poll(5, FileID.UserLogoFile, 7, 500);
            Assert.Equal(writeSegment0Length, ZensaVelProtocol.DataLength(segment0));
            ZensaVelMessageDecoding.DecodeWriteFileSegment0Poll(segment0, out file, out int segments, out int length, out _);
            Assert.Equal((FileID.UserLogoFile, 7, 500), (file, segments, length));
        }

        [Fact]
        public void UnsupportedVersionIsRefused()
        {
            // An undefined version value makes the encoder and the decoder alike throw instead of
            // picking a field width.
            ZensaVelProtocol.ZensaVelProtocolVersion = (ZensaVelVersion)42;
            Assert.Throws<ZensaVelProtocolException>(() => ZensaVelMessageEncoding.CreateFileSegmentPoll(5, FileID.EventLog));
            Assert.Throws<ZensaVelProtocolException>(() => ZensaVelMessageDecoding.DecodeStatusResponse(ZensaVelMessageEncoding.CreateStatusPoll(5)));
        }

        [Fact]
        public void NonHexCharactersAreRefused()
        {
            Assert.Throws<ZentaRexException>(() => ZensaVelDecodingTools.GetByteFromHexa((byte)'G'));
            int index = 0;
            // An invalid pair decodes as 0 and leaves the index where it was, while a single bad
            // character passed to GetByteFromHexa throws.
            Assert.Equal(0, ZensaVelDecodingTools.DecodeByteASCIIHexa(Encoding.ASCII.GetBytes("zz"), ref index));
            Assert.Equal(0, index);
        }
    }
}
