/*
 * Converts values into the ASCII characters the ZensaVel protocol expects and writes them into a
 * caller-supplied byte buffer at a given index. Each Encode method returns how many bytes it
 * wrote; a caller builds a message by adding each return to its running index. Numeric encoders
 * emit lowercase hexadecimal digits, one per nibble, most significant first, through
 * ConvertHexa2ASCII. The date, address, string and version encoders chain the byte and short
 * encoders. No bounds are checked, so the buffer must have room for the returned count.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;

namespace ZensaVel
{
    /// <summary>
    /// The encoding utilities provides the methods to convert the parameters to the format expected
    /// by ZensaVel, when the consumer wants to send the request commands. These commands are expected
    /// to be receive in ASCII values.
    /// </summary>
    public class ZensaVelEncodingTools
    {
        #region Constants
        /// <summary>
        /// Booleans travel as the ASCII digits '1' and '0', one byte each.
        /// </summary>
        private const char BoolTrueChar = '1';
        private const char BoolFalseChar = '0';
        /// <summary>
        /// Fixed-width text fields are right-padded with spaces.
        /// </summary>
        private const char TextPaddingChar = ' ';
        #endregion

        #region Encoding Methods

        /// <summary>
        /// Method to transform a bool value into what ZensaVel is expecting.
        /// </summary>
        /// <param name="value">Value to be transformed</param>
        /// <param name="buffer">Buffer where the command transformed will be collected.</param>
        /// <param name="index">The index where the transformation will be collect in the buffer.</param>
        /// <returns>The number of element in the buffer containing the transformations. </returns>
        public static int EncodeBool(bool value, byte[] buffer, int index)
        {
            // The increment moves only the local copy of index; the caller learns the width of 1
            // from the return value.
            if (value)
            {
                buffer[index++] = (byte)BoolTrueChar;
            }
            else
            {
                buffer[index++] = (byte)BoolFalseChar;
            }

            return 1;
        }

        /// <summary>
        /// Method to transform a byte value into what ZensaVel is expecting.
        /// </summary>
        /// <param name="value">Value to be transformed</param>
        /// <param name="buffer">Buffer where the command transformed will be collected.</param>
        /// <param name="index">The index where the transformation will be collect in the buffer.</param>
        /// <returns>The number of element in the buffer containing the transformations. </returns>
        public static int EncodeByte(byte value, byte[] buffer, int index)
        {
            // The byte is stored raw, not as two hex digits as EncodeByteASCIIHexa would write it.
            buffer[index++] = value;
            return 1;
        }

        /// <summary>
        /// Method to transform a vector of bytes into what ZensaVel is expecting.
        /// </summary>
        /// <param name="value">Value to be transformed</param>
        /// <param name="buffer">Buffer where the command transformed will be collected.</param>
        /// <param name="index">The index where the transformation will be collect in the buffer.</param>
        /// <returns>The number of elements in the buffer containing the transformations. </returns>
        public static int EncodeByteArray(byte[] value, byte[] buffer, int index)
        {
            // Copies the array unchanged. Array.Copy throws ArgumentException if fewer than
            // value.Length bytes remain after index, and ArgumentNullException if value is null.
            Array.Copy(value, 0, buffer, index, value.Length);
            return value.Length;
        }

        /// <summary>
        /// Method to transform an ASCII text into what ZensaVel is expecting.
        /// </summary>
        /// <param name="value">Value to be transformed</param>
        /// <param name="buffer">Buffer where the command transformed will be collected.</param>
        /// <param name="index">The index where the transformation will be collect in the buffer.</param>
        /// <param name="numBytes">The number of bytes that should be used to transform this value.</param>
        /// <returns>The number of element in the buffer containing the transformations. </returns>
        public static int EncodeASCIIText(string value, byte[] buffer, int index, int numBytes)
        {
            // PadRight only lengthens, and GetBytes then takes exactly numBytes characters, so the
            // field is always numBytes wide. "AB" with numBytes 4 becomes "AB  ", and "ABCDEF"
            // with 4 is cut to "ABCD". Encoding.ASCII turns any non-ASCII character into '?'.
            return Encoding.ASCII.GetBytes(value.PadRight(numBytes, TextPaddingChar), 0, numBytes, buffer, index);
        }

        /// <summary>
        /// Method to transform a byte value into what ZensaVel is expecting.
        /// </summary>
        /// <param name="value">Value to be transformed</param>
        /// <param name="buffer">Buffer where the command transformed will be collected.</param>
        /// <param name="index">The index where the transformation will be collect in the buffer.</param>
        /// <param name="numBytes">The number of bytes that should be used to transform this value.</param>
        /// <returns>The number of element in the buffer containing the transformations. </returns>
        public static int EncodeByteASCIIHexa(byte value, byte[] buffer, int index, int numBytes = 2)
        {
            double tmpValue = 0;

            // Emits numBytes hex digits, most significant first. A width larger than the value
            // needs adds leading zeros, and a smaller one drops the high digits: 167 with numBytes
            // 3 becomes "0a7", and with numBytes 1 becomes "7".
            for (int i = 0; i < numBytes; i++)
            {
                if (i == (numBytes - 1))
                {
                    tmpValue = value % 0x10;
                }
                else
                {
                    // For digit i the divisor is 16 raised to the number of digits to its right,
                    // so the low nibble of the quotient is that digit. Integer division already
                    // truncates, so Math.Floor leaves the value unchanged. Example: 167 with
                    // numBytes 2 gives 167/16 = 10, written 'a', then 167 % 16 = 7, giving "a7".
                    tmpValue = Math.Floor((double)(value / (1 << 4 * ((numBytes) - i - 1)))) % 0x10;
                }

                char bCorrectDigit = ConvertHexa2ASCII((byte)tmpValue);
                buffer[index++] = (byte)bCorrectDigit;
            }

            return numBytes;
        }

        /// <summary>
        /// Method to transform a vector of bytes into ASCII format
        /// </summary>
        /// <param name="value">Value to be transformed</param>
        /// <param name="buffer">Buffer where the command transformed will be collected.</param>
        /// <param name="index">The index where the transformation will be collect in the buffer.</param>
        /// <param name="numBytes">The number of bytes that should be used to transform this value.</param>
        /// <returns>The number of element in the buffer containing the transformations. </returns>
        public static int EncodeByteArrayASCIIHexa(byte[] value, byte[] buffer, int index, int numBytes = 2)
        {
            // Each element is encoded numBytes wide, and index advances by that width, so the
            // elements sit back to back.
            foreach (byte bitem in value)
                index += ZensaVelEncodingTools.EncodeByteASCIIHexa(bitem, buffer, index, numBytes);

            // The count is numBytes characters per element.
            return numBytes * value.Length;
        }
        
        /// <summary>
        /// Method to transform an Int value (32 bits) into what ZensaVel is expecting.
        /// </summary>
        /// <param name="value">Value to be transformed</param>
        /// <param name="buffer">Buffer where the command transformed will be collected.</param>
        /// <param name="index">The index where the transformation will be collect in the buffer.</param>
        /// <param name="numBytes">The number of bytes that should be used to transform this value.</param>
        /// <returns>The number of element in the buffer containing the transformations. </returns>
        public static int EncodeIntASCIIHexa(int value, byte[] buffer, int index, int numBytes = 8)
        {
            double tmpValue = 0;

            // Uses the same digit scheme as EncodeByteASCIIHexa over up to eight nibbles; 0x12AB
            // with the default width of 8 becomes "000012ab".
            for (int i = 0; i < numBytes; i++)
            {
                if (i == (numBytes - 1))
                {
                    tmpValue = value % 0x10;
                }
                else
                {
                    tmpValue = Math.Floor((double)(value / (1 << 4 * ((numBytes) - i - 1)))) % 0x10;
                }

                char bCorrectDigit = ConvertHexa2ASCII((byte)tmpValue);
                buffer[index++] = (byte)bCorrectDigit;
            }

            return numBytes;
        }

        /// <summary>
        /// Method to transform a Long value (64 bits) into what ZensaVel is expecting.
        /// </summary>
        /// <param name="value">Value to be transformed</param>
        /// <param name="buffer">Buffer where the command transformed will be collected.</param>
        /// <param name="index">The index where the transformation will be collect in the buffer.</param>
        /// <param name="numChars">The number of characters that should be used to transform this value.</param>
        /// <returns>The number of element in the buffer containing the transformations. </returns>
        public static int EncodeLongASCIIHexa(long value, byte[] buffer, int index, int numChars = 16)
        {
            int byteToGet;
            int bitToMove;

            byte bitMask = 0xFF;
            byte[] bufferTmp = new byte[2];
            int numBytes = numChars / 2;
            // Works a byte at a time rather than a nibble at a time. It takes numChars/2 bytes
            // from the low end of value, highest first, and writes each as two hex characters
            // through the two-byte scratch buffer.
            for (int i = 0; i < numBytes; i++)
            {
                // Example: 0x1234 with numChars 4 gives numBytes 2. For i=0 the shift of 8 takes
                // 0x12 and writes "12"; for i=1 the shift of 0 takes 0x34 and writes "34", so the
                // field reads "1234". Bytes above numBytes are dropped.
                byteToGet = numBytes - i - 1;
                bitToMove = 8 * byteToGet; // 8 is the numbers of bits per byte
                EncodeByteASCIIHexa((byte)((value >> bitToMove) & bitMask), bufferTmp, 0, 2); //One byte = 2 characters
                
                buffer[index++] = bufferTmp[0];
                buffer[index++] = bufferTmp[1];
            }

            return numChars;
        }

        /// <summary>
        /// Method to transform an UInt16 value (2 bytes) into what ZensaVel is expecting.
        /// </summary>
        /// <param name="value">Value to be transformed</param>
        /// <param name="buffer">Buffer where the command transformed will be collected.</param>
        /// <param name="index">The index where the transformation will be collect in the buffer.</param>
        /// <param name="numBytes">The number of bytes that should be used to transform this value.</param>
        /// <returns>The number of element in the buffer containing the transformations. </returns>
        public static int EncodeShortASCIIHexa(ushort value, byte[] buffer, int index, int numBytes = 4)
        {
            double tmpValue = 0;

            // The default width of 4 covers all 16 bits, so 0x1A2B becomes "1a2b". A width of 3,
            // as the date encoder uses, keeps only the low twelve bits.
            for (int i = 0; i < numBytes; i++)
            {
                if (i == (numBytes - 1))
                {
                    tmpValue = value % 0x10;
                }
                else
                {
                    tmpValue = Math.Floor((double)(value / (1 << 4 * ((numBytes) - i - 1)))) % 0x10;
                }

                char bCorrectDigit = ConvertHexa2ASCII((byte)tmpValue);
                buffer[index++] = (byte)bCorrectDigit;
            }

            return numBytes;
        }

        /// <summary>
        /// Method to transform an Date (12 bytes) into what ZensaVel is expecting.
        /// </summary>
        /// <param name="value">Value to be transformed</param>
        /// <param name="buffer">Buffer where the command transformed will be collected.</param>
        /// <param name="index">The index where the transformation will be collect in the buffer.</param>
        /// <returns>The number of element in the buffer containing the transformations. </returns>
        public static int EncodeDateTimeASCIIHexa(DateTime value, byte[] buffer, int index)
        {
            // Writes a fixed 12-character field: day as two hex digits (31 becomes "1f"), month as
            // one (1 to 12 become '1' to 'c'), and year as three, keeping its low twelve bits.
            // Hour, minute and second follow as two digits each. 2+1+3+2+2+2 = 12, the value
            // returned.
            index += EncodeByteASCIIHexa((byte)value.Day, buffer, index, 2);
            index += EncodeByteASCIIHexa((byte)value.Month, buffer, index, 1);
            index += EncodeShortASCIIHexa((ushort)value.Year, buffer, index, 3);
            index += EncodeByteASCIIHexa((byte)value.Hour, buffer, index, 2);
            index += EncodeByteASCIIHexa((byte)value.Minute, buffer, index, 2);
            index += EncodeByteASCIIHexa((byte)value.Second, buffer, index, 2);

            return 12;
        }

        public static int EncodeIPAddressASCIIHexa(IPAddress ipAddress, byte[] msg, int index)
        {
            // GetAddressBytes returns network order, and the loop reads indexes 3 down to 0, so
            // address a.b.c.d is written d, c, b, a, two hex digits each, eight characters in all.
            // The address must give at least four bytes: a shorter array throws, and a longer one
            // has only its first four bytes read.
            byte[] ipBytes = ipAddress.GetAddressBytes();
            for (int i = 3; i >= 0; i--)
            {
                byte btmp = ipBytes[i];
                index += ZensaVelEncodingTools.EncodeByteASCIIHexa(btmp, msg, index);
            }

            return 8;
        }

        /// <summary>
        /// Method to transform messages from decimal to hexadecimal
        /// </summary>
        /// <param name="value">Message pending to convert</param>
        /// <param name="buffer">Buffer where the output format will be place</param>
        /// <param name="index">Index to set off the place where ocurr the conversion</param>
        /// <returns></returns>
        public static int EncodeStringASCIIHexa(string value, byte[] buffer, int index)
        {
            // Latin-1 gives one byte per character, as the language buffers are sized, so "ü" is
            // FC. Characters it cannot hold become '?'. A NUL terminator is appended first, and
            // every byte, the terminator included, becomes two hex digits. "AB" gives bytes 41 42
            // 00, written "414200", and the method returns 6.
            byte[] bMgs = Encoding.Latin1.GetBytes(value + "\0");
            foreach (byte bitem in bMgs)
                index += ZensaVelEncodingTools.EncodeByteASCIIHexa(bitem, buffer, index);

            return 2 * bMgs.Length; 
        }

        /// <summary>
        /// Converts the string contained in value parameter using unicode to the buffer parameter using ASCII Hexa
        /// </summary>
        /// <param name="value">String to be converted to Unicode ASCII Hexa</param>
        /// <param name="buffer">Buffer containing the string translated to Unicode</param>
        /// <param name="index">Buffer index that indicates where to requester the request to be sent by the ZensaVel driver</param>
        /// <param name="numChars">Length of message to be converted</param>
        /// <returns> requester request length</returns>
        public static int EncodeUnicodeString(string value, byte[] buffer, int index, int numChars)
        {
            // BigEndianUnicode puts each UTF-16 code unit's high byte first, and each byte becomes
            // two hex digits, so every character takes four buffer bytes. Example: "A" with
            // numChars 2 pads to "A ", yields bytes 00 41 00 20, writes "00410020" and returns 8.
            // Positions come from index + i*2, not from the byte encoder's return value.
            byte[] unicodeBytes = Encoding.BigEndianUnicode.GetBytes(value.PadRight(numChars, TextPaddingChar).Substring(0, numChars));
            for (int i = 0; i < unicodeBytes.Length; i++)
            {
                ZensaVelEncodingTools.EncodeByteASCIIHexa(unicodeBytes[i], buffer, index + (i * 2), 2);
            }

            return (numChars * 4);
        }
        public static int EncodeTelrovexFirmwareVersion(string fwVersion, byte[] buffer, int index)
        {
            // Expects a dotted version whose first two parts are decimal numbers from 0 to 255.
            // Each part becomes two hex digits, so "3.12" is written "030c" and 4 is returned.
            // Parts after the second are ignored. A string with no dot throws
            // IndexOutOfRangeException, and a non-numeric or larger part makes byte.Parse throw.
            string[] parts = fwVersion.Split('.');
           
             index += EncodeByteASCIIHexa(byte.Parse(parts[0]), buffer, index);
             index += EncodeByteASCIIHexa(byte.Parse(parts[1]), buffer, index);
           

            return 4;
        }
        #endregion

        #region Conversion characters To ASCII in hexadecimal format
        /// <summary>
        /// Internal method to change every character from format to another.
        /// </summary>
        /// <param name="hexaNum">HexaNum to be transformed</param>
        /// <returns>Char converted</returns>
        private static char ConvertHexa2ASCII(byte hexaNum)
        {
            // Maps 0 to 9 onto '0' to '9', and 10 to 15 onto lowercase 'a' to 'f' (10 + 'a' - 10 =
            // 'a'). Anything above 15 falls through and returns the NUL character, so callers pass
            // a single nibble.
            char correctDigitsASCII = '\0';
            if (hexaNum >= 0x0a && hexaNum <= 0x0f)
            {
                correctDigitsASCII = (char)(hexaNum + ('a' - 10));
            }
            else if (hexaNum >= 0 && hexaNum <= 0x09)
            {
                correctDigitsASCII = (char)(hexaNum + '0');
            }

            return correctDigitsASCII;
        }
        #endregion

        public static byte CalculateXORSum(byte[] msg)
        {
            // XORs every byte of msg into a value that starts at zero, so an empty array yields 0
            // and byte order does not matter. Example: { 0x31, 0x32 } gives 0x31 ^ 0x32 = 0x03. A
            // null msg throws.
            byte checkSum = 0x00;

            for (int i = 0; i < msg.Length; i++)
                checkSum = (byte)(checkSum ^ msg[i]);

            return checkSum;
        }
    }
}
