/*
 * Checks the PCI frame layout by building each message and decoding it back. Every frame here is a
 * command byte, a two-byte length, the data and a last check byte, which in each frame shown is
 * the XOR of all bytes before it. The built frames then go through the validator IsValidMsg, the
 * stream splitter IsCompleteMessage and the reply matcher IsExpectedMsgType.
 */
using System;
using System.Linq;
using Xunit;

namespace PCInterfaceProtocol.Tests
{
    public class PCIProtocolTests
    {
        /// <summary>
        /// These three bytes XOR to zero, so a frame carrying them gets command ^ length as its
        /// check byte: 0x06^0x03 = 0x05 when sent and 0x07^0x03 = 0x04 when received.
        /// </summary>
        private static readonly byte[] Payload = { 0x10, 0x20, 0x30 };

        [Fact]
        public void MessagesAreBuiltAndParsedBack()
        {
            byte[] open = PCIProtocol.CreateOpenCommunicationSessionMsg();
            // Command 0x01, length 0x0001 and one data byte 0x01, which decodes as
            // MonitoringAndControl; check byte 0x01^0x00^0x01^0x01 = 0x01.
            Assert.Equal(new byte[] { 0x01, 0x00, 0x01, 0x01, 0x01 }, open);
            Assert.Equal(SessionAccessLevel.MonitoringAndControl, PCIProtocol.DecodeOpenCommunicationSessionMsg(open));
            Assert.Equal(new byte[] { 0x02, 0x00, 0x00, 0x02 }, PCIProtocol.CreateCloseCommunicationSessionMsg());
            Assert.Equal(new byte[] { 0x04, 0x00, 0x00, 0x04 }, PCIProtocol.CreateListenMsg());
            Assert.Equal(new byte[] { 0x05, 0x00, 0x00, 0x05 }, PCIProtocol.CreateStopListenMsg());
            Assert.Equal(new byte[] { 0x08, 0x00, 0x00, 0x08 }, PCIProtocol.CreateACK());
            Assert.Equal(new byte[] { 0x0A, 0x00, 0x00, 0x0A }, PCIProtocol.CreateHearbeat());
            // MsgTypeReceived reads the command byte, 0x0A, as Hearbeat.
            Assert.Equal(Command.Hearbeat, PCIProtocol.MsgTypeReceived(PCIProtocol.CreateHearbeat()));

            byte[] send = PCIProtocol.CreateSendCommandMsg(Payload);
            Assert.Equal(new byte[] { 0x06, 0x00, 0x03, 0x10, 0x20, 0x30, 0x05 }, send);
            Assert.Equal(0x05, PCIProtocol.GetCRC(send));
            Assert.Equal(Payload, PCIProtocol.DecodeSendCommandMsg(send));
            byte[] received = PCIProtocol.CreateZensaVelReceived(Payload);
            Assert.Equal(new byte[] { 0x07, 0x00, 0x03, 0x10, 0x20, 0x30, 0x04 }, received);
            Assert.Equal(Payload, PCIProtocol.DecodeSNMsgReceived(received));

            // Frames the display sends: session accepted (address 5, type 1, version 4) and a NACK.
            PCIProtocol.DecodeAcceptedMsg(new byte[] { 0x03, 0x00, 0x03, 0x05, 0x01, 0x04, 0x00 }, out byte address, out byte type, out byte version);
            // The three data bytes of the accepted frame give the address, type and version in
            // that order; the version, 4, equals CurrentPCIVersion.
            Assert.Equal((5, 1, 4, 4), (address, type, version, PCIProtocol.CurrentPCIVersion));
            Assert.True(PCIProtocol.CheckSupportedVersion(version));
            Assert.False(PCIProtocol.CheckSupportedVersion(3));
            // The NACK's one data byte, 0x05, maps to InvalitCRC; its check byte is 0x09^0x01^0x05
            // = 0x0D.
            Assert.Equal(NACKErrorCode.InvalitCRC, PCIProtocol.DecodeNACKTypeReceived(new byte[] { 0x09, 0x00, 0x01, 0x05, 0x0D }));
        }

        [Fact]
        public void LengthsAboveOneByteUseBothLengthBytes()
        {
            byte[] msg = PCIProtocol.CreateSendCommandMsg(new byte[300]);
            // The length goes high byte first: 300 = 0x012C gives 0x01, 0x2C.
            Assert.Equal(new byte[] { 0x06, 0x01, 0x2C }, msg.Take(3));
            Assert.Equal(300, PCIProtocol.DataLength(msg));
            Assert.True(PCIProtocol.IsValidMsg(msg));
        }

        [Fact]
        public void IsValidMsgRefusesBadChecksumAndWrongLength()
        {
            byte[] msg = PCIProtocol.CreateSendCommandMsg(Payload);
            Assert.True(PCIProtocol.IsValidMsg(msg));
            // Flipping one bit of the check byte is enough for IsValidMsg to refuse the frame.
            msg[msg.Length - 1] ^= 0x01;
            Assert.False(PCIProtocol.IsValidMsg(msg));
            // Length field says 2 for three data bytes; the CRC is made to match.
            byte[] wrongLength = { 0x06, 0x00, 0x02, 0x10, 0x20, 0x30, 0x00 };
            // The check byte is computed for this frame, so the refusal below comes from the
            // length field disagreeing with the three data bytes.
            wrongLength[6] = PCIProtocol.CRC(wrongLength);
            Assert.False(PCIProtocol.IsValidMsg(wrongLength));
        }

        [Fact]
        public void IsCompleteMessageSplitsAStream()
        {
            byte[] ack = PCIProtocol.CreateACK();
            byte[] send = PCIProtocol.CreateSendCommandMsg(Payload);
            // An ACK of 4 bytes, a whole send of 7 bytes, then the first 4 bytes of another send:
            // its header and only one of its three data bytes.
            byte[] stream = ack.Concat(send).Concat(send.Take(4)).ToArray();

            // Each call takes the first complete frame off the front and returns the remaining
            // bytes in rest.
            Assert.True(PCIProtocol.IsCompleteMessage(stream, out byte[] first, out byte[] rest));
            Assert.Equal(ack, first);
            Assert.True(PCIProtocol.IsCompleteMessage(rest, out byte[] second, out rest));
            Assert.Equal(send, second);
            Assert.Equal(send.Take(4), rest);
            // With only part of a frame left, the call returns false and empties rest too, so a
            // caller needing those bytes must keep its own copy before the call.
            Assert.False(PCIProtocol.IsCompleteMessage(rest, out byte[] none, out rest));
            Assert.Empty(none);
            Assert.Empty(rest);
        }

        [Fact]
        public void IsExpectedMsgTypeMatchesRepliesToRequests()
        {
            byte[] accepted = { 0x03, 0x00, 0x03, 0x05, 0x01, 0x04, 0x00 };
            byte[] nack = { 0x09, 0x00, 0x01, 0x05, 0x0D };
            // An ACK answers Listen, an accepted frame answers only OpenSession, and a received
            // data frame answers SendCommand; a NACK is not the reply OpenSession expects.
            Assert.True(PCIProtocol.IsExpectedMsgType(Command.Listen, PCIProtocol.CreateACK()));
            Assert.True(PCIProtocol.IsExpectedMsgType(Command.OpenSession, accepted));
            Assert.False(PCIProtocol.IsExpectedMsgType(Command.SendCommand, accepted));
            Assert.True(PCIProtocol.IsExpectedMsgType(Command.SendCommand, PCIProtocol.CreateZensaVelReceived(Payload)));
            Assert.False(PCIProtocol.IsExpectedMsgType(Command.OpenSession, PCIProtocol.CreateZensaVelReceived(Payload)));
            Assert.False(PCIProtocol.IsExpectedMsgType(Command.OpenSession, nack));
        }

        [Fact]
        public void DecodersRefuseOtherMessageTypes()
        {
            byte[] ack = PCIProtocol.CreateACK();
            // Each decoder checks the command byte and throws FormatException for any other
            // message type, here an ACK.
            Assert.Throws<FormatException>(() => PCIProtocol.DecodeAcceptedMsg(ack, out _, out _, out _));
            Assert.Throws<FormatException>(() => PCIProtocol.DecodeOpenCommunicationSessionMsg(ack));
            Assert.Throws<FormatException>(() => PCIProtocol.DecodeSendCommandMsg(ack));
            Assert.Throws<FormatException>(() => PCIProtocol.DecodeSNMsgReceived(ack));
            Assert.Throws<FormatException>(() => PCIProtocol.DecodeNACKTypeReceived(ack));
        }
    }
}
