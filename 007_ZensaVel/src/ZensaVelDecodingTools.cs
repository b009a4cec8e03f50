/*
 * Reads fields out of ZensaVel frames held as byte arrays. Most field readers take a ref index
 * cursor, read at it and move it past the field, so a caller decodes a payload by calling them in
 * field order with one shared index variable. The numeric readers rely on GetByteFromHexa, which
 * turns a lowercase ASCII hex digit into its nibble value and throws ZentaRexException for any
 * other byte; the byte, short and int readers catch that and return 0. Frame-level readers take no
 * index and read fixed positions: start char at 0, address at 1, command at 2, extra data from 6
 * up to the three trailing BCC bytes, and end char last. IsQueryV2 tells V2 frames apart by their
 * start char.
 */
using System;
using System.Net;
using System.Linq;
using System.Text;

namespace ZensaVel
{
    /// <summary>
    /// Tools to help serializing and deserializing messages in ZensaVel protocol.
    /// </summary>
    public static class ZensaVelDecodingTools
    {
        /// <summary>
        /// These bound the digit codes GetByteFromHexa accepts: '0' to '9' and lowercase 'a' to
        /// 'f'. Uppercase letters fall outside both ranges.
        /// </summary>
        private const byte HexaRepresentation0 = 0x30; //48;
        private const byte HexaRepresentation9 = 0x39; //57;
        private const byte HexaRepresentacionA = 0x61; //97;
        private const byte HexaRepresentationF = 0x66; //102;
        /// <summary>
        /// Subtracting this from a lowercase letter code maps 'a' (0x61) to 10 and 'f' (0x66) to
        /// 15.
        /// </summary>
        private const byte HexaGoTo10 = 0x57; //87
        
        /// <summary>
        /// Extra data begins at frame byte 6 and stops before the last three bytes, which
        /// DecodeExtraData leaves out as the BCC field.
        /// </summary>
        private const int ExtraDataStartPosition = 6;
        private const int BCCDataLength = 3;
        private const char BoolTrueChar = '1';
        /// <summary>
        /// Position of the start char in ZensaVel frame.
        /// </summary>
        public const int StartCharPosition = 0;
        private const int DeviceAddressPosition = 1;
        /// <summary>
        /// Position of the command byte in ZensaVel frame.
        /// </summary>
        public const int CommandPosition = 2;
        private const byte AddressOffset = 0x80; //128
        private const byte START_CHAR_0X3C = 0x3C; //60
        private const byte START_CHAR_0X2F = 0x2F; //47

        /// <summary>
        /// Decodes the normal byte and returns its value
        /// </summary>
        /// <param name="msg">Array of bytes of the payload</param>
        /// <param name="index">Index where the read must start</param>
        /// <returns>value of the byte</returns>
        public static byte DecodeByte(byte[] msg, ref int index)
        {
            // Returns the byte at index and then moves index one forward; reading past the end
            // throws IndexOutOfRangeException.
            return msg[index++];
        }

        /// <summary>
        /// Decodes a bool and returns its value.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static bool DecodeBool(byte[] msg, ref int index)
        {
            // Only a byte equal to the character '1' gives true; '0' and any other byte give
            // false, and index always advances by one.
            return (DecodeByte(msg, ref index) == BoolTrueChar);
        }

        /// <summary>
        /// Decodes an ASCII Hexadecimal encoded byte and returns its value.
        /// </summary>
        /// <param name="msg">Array of bytes of the payload</param>
        /// <param name="index">Index where the read must start</param>
        /// <param name="numBytes">Number of (Hexa) bytes conforming the Hexadecimal representation of byte.</param>
        /// <returns>value of the byte or 0 if cannot be read.</returns>
        public static byte DecodeByteASCIIHexa(byte[] msg, ref int index, int numBytes = 2)
        {
            // Any failure, whether a non-hex digit or a read past the end, is caught and yields 0
            // with index left unchanged, so a failed read looks the same as a real zero.
            try
            {
                byte receivedByte = 0;
                // Each digit is shifted by four bits for every position after it, most significant
                // first: for "3f", '3' shifts by 4 to 48 and 'f' adds 15, giving 63. With numBytes
                // 1 a single digit is the whole value.
                for (int i = index; i < index + numBytes; i++)
                {
                    byte b = GetByteFromHexa(msg[i]);
                    receivedByte += (byte)(b << (4 * (numBytes - (i - index) - 1)));
                }
                index = index + numBytes;
                return receivedByte;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Decodes an ASCII Hexadecimal encoded short and returns its value.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="index"></param>
        /// <param name="numBytes"></param>
        /// <returns>value of the short, or 0 if anything fails, (e.g. if byte sequence is incorrect or trying to read beyond the end of byte array).</returns>
        public static ushort DecodeShortASCIIHexa(byte[] msg, ref int index, int numBytes = 4)
        {
            ushort receivedShort = 0;
            for (int i = index; i < index + numBytes; i++)
            {
                // Returns 0 before reading past the end; in both early returns index is not
                // advanced.
                if (i >= msg.Count())
                {
                    return 0;
                }
                try
                {
                    byte b = GetByteFromHexa(msg[i]);
                    // With the default four chars "1a2b" gives 0x1a2b = 6699; with three chars, as
                    // the year in DecodeDateTimeASCIIHexa, "7e8" gives 2024.
                    receivedShort += (ushort)(b << (4 * (numBytes - (i - index) - 1)));
                }
                catch (Exception)
                {
                    return 0;
                }
            }
            index = index + numBytes;
            return receivedShort;
        }

        /// <summary>
        /// Decodes an ASCII Hexadecimal encoded integer and returns the value.
        /// </summary>
        /// <param name="msg">Array of bytes of the payload</param>
        /// <param name="index">Index where the read must start</param>
        /// <param name="numBytes">Total numberof bytes</param>
        /// <returns></returns>
        public static int DecodeIntASCIIHexa(byte[] msg, ref int index, int numBytes=8)
        {
            int receivedInt = 0;
            for (int i = index; i < index + numBytes; i++)
            {
                if (i >= msg.Count())
                {
                    return 0;
                }
                try
                {
                    byte b = GetByteFromHexa(msg[i]);
                    // With eight chars the top digit shifts by 28 bits, so a leading digit from 8
                    // to f sets the sign bit and "ffffffff" yields -1.
                    receivedInt += b << (4 * (numBytes - (i - index) - 1));
                }
                catch (Exception)
                {
                    return 0;
                }
            }
            index = index + numBytes;
            return receivedInt;
        }

        /// <summary>
        /// Decodes an ASCII Hexadecimal encoded long and returns the value.
        /// </summary>
        /// <param name="msg">Array of bytes of the payload</param>
        /// <param name="index">Index where the read must start</param>
        /// <param name="numChars">Total number of (Hexa) chars in the encoded message.</param>
        /// <param name="invertBytes">If False (default), the Byte Representation of the long will be as decoded;
        /// if True, it will be inverted.</param>
        /// <returns></returns>
        public static long DecodeLongASCIIHexa(byte[] msg, ref int index, int numChars=16, bool invertBytes=false)
        {
            long receivedLong = 0;
            byte b;
            int displacement;
            // numChars counts hex chars, so the default 16 reads 8 bytes; an odd count drops the
            // last char.
            int numBytes = numChars / 2;
            for (int i = 0; i < numBytes; i++)
            {
                // DecodeByteASCIIHexa advances index by two for each byte and gives 0 for an
                // unreadable pair.
                b = DecodeByteASCIIHexa(msg, ref index);
                // Without inversion the first pair is the most significant byte; with it the first
                // pair is the least significant. For "0102" with numChars 4 the result is 258, or
                // 513 inverted.
                if (invertBytes)
                {
                    displacement = i;
                }
                else
                {
                    displacement = numBytes - i - 1;
                }
                int shiftBytes = 8 * displacement; 
                receivedLong += ((long)b << shiftBytes);
            }
            return receivedLong;
        }

        /// <summary>
        /// Decodes a Little Endian representation, Hexadecimal encoded double and returns the value.
        /// </summary>
        /// <param name="msg">Array of bytes of the payload</param>
        /// <param name="index">Index where the read must start</param>
        /// <param name="numBytes">Number of (Hexa) bytes used to represent the decoded value.</param>
        /// <returns></returns>
        public static double DecodeLEDoubleASCIIHexa(byte[] msg, ref int index, int numBytes=16)
        {
            double receivedDouble = 0;
            for (int i = index; i < index + numBytes; i += 2)
            {
                // Each pass turns two hex chars into one byte value, high digit first, so "a3"
                // gives 163. A non-hex char throws ZentaRexException from GetByteFromHexa, and
                // nothing catches it here.
                byte b1 = GetByteFromHexa(msg[i]);
                byte b2 = GetByteFromHexa(msg[i + 1]);

                int byteFieldValue = ((b1 << 4) | b2);
                receivedDouble += (ulong)byteFieldValue << (4 * (i - index));
            }
            index = index + numBytes;
            return receivedDouble;
        }

        /// <summary>
        /// Decodes an IP address and returns it.
        /// </summary>
        /// <param name="msg">Array of bytes of the payload</param>
        /// <param name="index">Index where the read must start</param>
        /// <returns></returns>
        public static IPAddress DecodeIPAddressASCIIHexa(byte[] msg, ref int index)
        {
            // The four octets arrive lowest first and are joined in reverse, so "0100a8c0" gives
            // 192.168.0.1.
            int block1 = DecodeByteASCIIHexa(msg, ref index, 2);
            int block2 = DecodeByteASCIIHexa(msg, ref index, 2);
            int block3 = DecodeByteASCIIHexa(msg, ref index, 2);
            int block4 = DecodeByteASCIIHexa(msg, ref index, 2);
            return IPAddress.Parse(block4 + "." + block3 + "." + block2 + "." + block1);
        }

        /// <summary>
        /// Decodes a DateTime and returns the value.
        /// </summary>
        /// <param name="msg">Array of bytes of the payload</param>
        /// <param name="index">Index where the read must start</param>
        /// <param name="areSeconds">If True, use also the seconds byte field while decoding.</param>
        /// <returns></returns>
        public static DateTime DecodeDateTimeASCIIHexa(byte[] msg, ref int index, bool areSeconds = false, bool isTelrovex = false)
        {
            // Both layouts start with a two-char day and end with a two-char hour and minute, plus
            // two-char seconds when areSeconds is set. They differ only in the width of month and
            // year.
            byte day = DecodeByteASCIIHexa(msg, ref index);
            byte month;
            // The Telrovex layout uses a two-char month and a two-char year added to 2000. The
            // other uses a one-char month and a three-char full year, so "c7e8" gives December
            // 2024.
            if (isTelrovex)
            {
                month = DecodeByteASCIIHexa(msg, ref index);
            }
            else
            {
                month = DecodeByteASCIIHexa(msg, ref index, 1);
            }
            int year;
            if (isTelrovex)
            {
                year = DecodeShortASCIIHexa(msg, ref index, 2) + 2000;
            }
            else
            {
                year = DecodeShortASCIIHexa(msg, ref index, 3);
            }
            byte hh = DecodeByteASCIIHexa(msg, ref index);
            byte mm = DecodeByteASCIIHexa(msg, ref index);
            byte ss;
            if (areSeconds)
            {
                ss = DecodeByteASCIIHexa(msg, ref index);
            }
            else
            {
                ss = 0;
            }

            // A field that fails to decode reads as 0. A day or month of 0, or any other
            // out-of-range part, makes the DateTime constructor throw ArgumentOutOfRangeException.
            return new DateTime(year, month, day, hh, mm,ss);
        }

        /// <summary>
        /// Decodes an ASCII string.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="index"></param>
        /// <param name="textlength"></param>
        /// <returns></returns>
        public static string DecodeString(byte[] msg, ref int index, int textlength)
        {
            int value;
            // The extra slot holds a terminating '\0', so IndexOf always finds one and the text is
            // cut at the first zero byte in the field. Each byte becomes one char unchanged.
            char[] charRes = new char[textlength + 1];
            for (int i = 0; i < textlength; i++)
            {
                charRes[i] = (char)msg[i + index];
            }
            charRes[textlength] = '\0';
            string stringRes = new string(charRes);
            value = stringRes.IndexOf('\0');
            // Index moves past the whole field even when the text ends earlier.
            index = index + textlength;
            return stringRes.Substring(0, value);
        }

        /// <summary>
        /// Decodes an Unicode, big endian, ASCII hexadecimal string.
        /// </summary>
        /// <param name="msg">Array of bytes of the payload</param>
        /// <param name="index">Index where the read must start</param>
        /// <param name="numBytes">Size of the string in ASCII hexadecimal bytes.</param>
        /// <returns></returns>
        public static string DecodeUnicodeStringASCIIHexa(byte[] msg, ref int index, int numBytes)
        {
            // Decode from ASCII Hexa
            byte[] str = new byte[numBytes / 2];

            // numBytes counts hex chars, so each pass uses two of them for one raw byte. "0041"
            // becomes the bytes 0x00 0x41, which big-endian UTF-16 reads as "A".
            for (int k = 0; k < numBytes / 2; k++)
            {
                str[k] = DecodeByteASCIIHexa(msg, ref index);
            }
            // Decode from Unicode
            string res = Encoding.BigEndianUnicode.GetString(str, 0, numBytes / 2);

            return res;
        }

        /// <summary>
        /// Decode Firmware version number for ZensaVel properietary fw updates.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string DecodeTelrovexFirmwareVersion(byte[] msg, ref int index)
        {
            // These reads advance index by two. Unlike DecodeByteASCIIHexa, they let the
            // ZentaRexException for a non-hex char propagate.
            byte b1 = GetByteFromHexa(msg[index++]);
            byte b2 = GetByteFromHexa(msg[index++]);
            byte exulVersionNumber = (byte)((b1 << 4) + b2);
            // The byte counts tenths, so "19" gives 25 and then "2.5". N1 keeps one decimal in the
            // current culture's format, and Replace turns a comma separator into a dot.
            return String.Format("{00:N1}", exulVersionNumber / 10.0).Replace(",", ".");
        }

        /// <summary>
        /// Decode version string in XX.YY.ZZT Format for multisense
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string DecodeMultisenseVersionXXYYZZTFormat(byte[] msg, ref int index)
        {
            // Seven raw bytes become chars, with dots after the second and fourth, so "010203b"
            // gives "01.02.03b". The appended '\0' cuts the result at the first zero byte, yet
            // index always advances by seven.
            string res = ((char)DecodeByte(msg, ref index)).ToString() +
                         ((char)DecodeByte(msg, ref index)).ToString() + "." +
                         ((char)DecodeByte(msg, ref index)).ToString() +
                         ((char)DecodeByte(msg, ref index)).ToString() + "." +
                         ((char)DecodeByte(msg, ref index)).ToString() +
                         ((char)DecodeByte(msg, ref index)).ToString() +
                         ((char)DecodeByte(msg, ref index)).ToString() + "\0";
            int nullPosition = res.IndexOf('\0');
            return res.Substring(0, nullPosition);
        }

        /// <summary>
        /// Decode version string in XX.YY.ZZ Format for multisense
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string DecodeMultisenseVersionXXYYZZFormat(byte[] msg, ref int index)
        {
            // Works like the seven-byte form but reads six bytes: "010203" gives "01.02.03", and
            // index advances by six.
            string res = ((char)DecodeByte(msg, ref index)).ToString() +
                        ((char)DecodeByte(msg, ref index)).ToString() + "." +
                        ((char)DecodeByte(msg, ref index)).ToString() +
                        ((char)DecodeByte(msg, ref index)).ToString() + "." +
                        ((char)DecodeByte(msg, ref index)).ToString() +
                        ((char)DecodeByte(msg, ref index)).ToString() + "\0";
            int nullPosition = res.IndexOf('\0');
            return res.Substring(0, nullPosition);
        }

        /// <summary>
        /// Decodes the extra data field and returns it as an array of bytes.
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static byte[] DecodeExtraData(byte[] msg)
        {
            // For a 12-byte frame this copies the 3 bytes at positions 6 to 8. A frame shorter
            // than 9 bytes gives a negative length, and the array allocation throws.
            byte[] extraData = new byte[msg.Length - ExtraDataStartPosition - BCCDataLength];
            Array.Copy(msg, ExtraDataStartPosition, extraData, 0, extraData.Length);
            return extraData;
        }

        /// <summary>
        /// Decodes the Start Char field from the message and returns its value as an StartChar
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static StartChar DecodeStartChar(byte[] msg)
        {
            // Casting a byte to an enum never fails in C#, so only an empty or null msg reaches
            // the catch, which rethrows it as ZentaRexException. Any byte value is returned, even
            // one that StartChar has no member for.
            try
            {
                return (StartChar)msg[StartCharPosition];
            }
            catch (Exception)
            {
                throw new ZentaRexException("Incorrect message structre decoding Start Char.");
            }
        }

        /// <summary>
        /// Decodes the message type/commad from the message and returns it as a Command.
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static Command DecodeMessageType(byte[] msg)
        {
            // As with the start char, only a null msg or a frame shorter than three bytes fails
            // here.
            try
            {
                return (Command)msg[CommandPosition];
            }
            catch (Exception)
            {
                throw new ZentaRexException("Incorrect message structre decoding message type.");
            }
        }

        /// <summary>
        /// Decodes the End Char field from the message and returns its value as a byte.
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static byte DecodeEndChar(byte[] msg)
        {
            // The exception is not wrapped here: an empty msg throws IndexOutOfRangeException
            // directly.
            return msg[msg.Length - 1];
        }

        /// <summary>
        /// Obtains the device address embebed in the specified messages and returns it as a byte.
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static byte GetDeviceAddress(byte[] msg)
        {
            // The byte at position 1 holds the address plus 0x80, so 0x85 gives 5. The cast keeps
            // only the low eight bits, so a raw byte below 0x80 wraps and 0x05 gives 133.
            return (byte)(msg[DeviceAddressPosition] - AddressOffset);
        }

        /// <summary>
        /// Gets the decoded value of the specified Hexadecimal byte.
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static byte GetByteFromHexa(byte b)
        {
            if (b >= HexaRepresentation0 && b <= HexaRepresentation9)
            {
                return (byte)(b - HexaRepresentation0);
            }
            else if (b >= HexaRepresentacionA && b <= HexaRepresentationF)
            {
                return (byte)(b - HexaGoTo10);
            }
            else
            {
                // Every hex reader goes through here. The byte, short and int readers turn this
                // exception into 0, while the firmware and double readers let it propagate.
                throw new ZentaRexException("Error in frame (GetByteFromHexa). Byte received: " + b);
            }
        }

        /// <summary>
        /// Returns true if the frame belongs to V2 protocol.
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool IsQueryV2(byte[] msg)
        {
            // Only these two start bytes mark a V2 frame, and every other start byte returns
            // false. An empty msg throws IndexOutOfRangeException.
            if ((msg[StartCharPosition] == START_CHAR_0X3C)
                || (msg[StartCharPosition] == START_CHAR_0X2F))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
