/*
 * Protocol state shared by the encoder and decoder: the version that fixes the segment-id and
 * status-flag widths (Unknown is handled like 3.4.1), and checks on a whole frame as
 * ZensaVelMessageEncoding builds it.
 */
using System.Linq;

namespace ZensaVel
{
    public static class ZensaVelProtocol
    {
        public const string ProtocolVersionExceptionDescription = "The ZensaVel protocol version is not supported.";

        /// <summary>
        /// Three header bytes before the length field, three length characters, and two checksum
        /// characters plus the carriage return after the payload.
        /// </summary>
        private const int LengthPosition = 3;
        private const int FrameOverhead = 9;

        public static ZensaVelVersion ZensaVelProtocolVersion { get; set; }

        /// <summary>
        /// The version as "ZZ.XX.YY", e.g. "03.04.01"; Unknown gives "00.00.00".
        /// </summary>
        public static string ZensaVelProtocolVersionString
        {
            get
            {
                switch (ZensaVelProtocolVersion)
                {
                    case ZensaVelVersion.Version324: return "03.02.04";
                    case ZensaVelVersion.Version325: return "03.02.05";
                    case ZensaVelVersion.Version330: return "03.03.00";
                    case ZensaVelVersion.Version331: return "03.03.01";
                    case ZensaVelVersion.Version340: return "03.04.00";
                    case ZensaVelVersion.Version341: return "03.04.01";
                    default: return "00.00.00";
                }
            }
        }

        /// <summary>
        /// The payload length written in the three hex characters after the command byte.
        /// </summary>
        public static int DataLength(byte[] msg)
        {
            int index = LengthPosition;
            return ZensaVelDecodingTools.DecodeShortASCIIHexa(msg, ref index, 3);
        }

        /// <summary>
        /// True for a short poll (start, address, CR), and for a short response or a standard
        /// frame that ends in CR and whose two checksum characters match the XOR of every byte
        /// before them. A standard frame must also be as long as its length field says.
        /// </summary>
        public static bool IsValidMsg(byte[] msg)
        {
            if (msg == null || msg.Length < 3 || msg[msg.Length - 1] != (byte)HexTable.Cr)
            {
                return false;
            }
            if (msg[0] == (byte)StartChar.ShortPoll)
            {
                return msg.Length == 3;
            }
            if (msg[0] != (byte)StartChar.ShortResponse && (msg.Length < FrameOverhead || DataLength(msg) != msg.Length - FrameOverhead))
            {
                return false;
            }
            byte[] checksum = new byte[2];
            ZensaVelEncodingTools.EncodeByteASCIIHexa(ZensaVelEncodingTools.CalculateXORSum(msg.Take(msg.Length - 3).ToArray()), checksum, 0);
            return msg[msg.Length - 3] == checksum[0] && msg[msg.Length - 2] == checksum[1];
        }
    }
}
