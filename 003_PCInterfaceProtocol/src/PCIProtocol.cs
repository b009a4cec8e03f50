/*
 * Builds and parses frames made of a one-byte type, a two-byte big-endian data length, the data
 * bytes, and a one-byte XOR of every byte before it. Each Create method fills that fixed layout,
 * encodes the length with the private DataLength helper, and writes CRC last. For received bytes,
 * IsCompleteMessage cuts one whole frame off a stream and IsValidMsg checks its checksum and
 * length field. The Decode methods check only the type byte and then read fixed offsets, so they
 * rely on those checks having passed. DecodeAcceptedMsg is the only writer of the shared static
 * CurrentPCIVersion.
 */
using System;
using System.Linq;
namespace PCInterfaceProtocol
{
    /*
        PCI Protocol version 4 allows Wi-Fi communication between a zensavel system 
        (master controller or PC Interface) and a Canon GP603 display..
        Each message starts with Header (1-byte) and 
        DataLength (2 bytes) and ends with a footer (1 byte) which is XORed byte by byte from all preceding message bytes.

        MSG     CODE    Direction   Section
        SesscionOpen               0x01    DC/GC -> GP      4.2.1
        Close Sesion                0x02    DC/GC -> GP       4.2.2
        Session acceptance      0x03    GP -> DC/GC      4.2.3
        Listen           0x04    DC/GC -> GP      4.2.4
        Stop Listen                  0x05    DC/GC -> GP      4.2.5
        Send Command       0x06    DC/GC -> GP      4.2.6
        Message received      0x07    GP -> DC/GC       4.2.7
        ACK                     0x08    DC/GC -> GP       4.2.8
        NACK                    0x09    DC/GC -> GP       4.2.9

        Structure of any PC Interface Protocol message:
        Byte0 - Header. Message type
                description: Message Type
                D3 | D2 | D1 | D0 | Message type
                0  | 0  | 0  | 1  | Open session
                0  | 0  | 1  | 0  | Close session
                0  | 0  | 1  | 1  | Session acceptance
                0  | 1  | 0  | 0  | Listen
                0  | 1  | 0  | 1  | Stop listen
                0  | 1  | 1  | 0  | Send command
                0  | 1  | 1  | 1  | Message received (ZensaVel)
                1  | 0  | 0  | 0  | ACK
                1  | 0  | 0  | 1  | NACK
                1  | 0  | 1  | 0  | Hearbeat
        Byte1, 2 - Length. Len of content without starting header, length and ending CRC
        Next - bytes of content
        LastByte - CRC
     */

    /// <summary>
    /// Bytes format is:    Header - Data length             - Data                - CRC                
    ///                     <1-B>   </   2B,high low bytes /> <msb-lsb bytes>  <1-B>      
    /// Data Length is counted as the number of Data bytes.
    /// CRC is byteXOR of all bytes preceding it.
    /// </summary>
    /// 
    public static class PCIProtocol
    {
        /// <summary>
        /// Gets the currently in use PCI Version (exchanged with Canon).
        /// </summary>
        public static int CurrentPCIVersion { get; private set; }
        /// <summary>
        /// Compared for exact equality in CheckSupportedVersion, so only version 4 is accepted.
        /// </summary>
        const int SupportedPCIVersion = 4; //Currently able to support only version 4.
        /// <summary>
        /// These offsets hold the same values as the Position enum below.
        /// </summary>
        const int Header = 0;
        const int DataLength0 = 1;
        const int Body = 3;

        /// <summary>
        /// Byte positions within a message.
        /// </summary>
        public enum Position
        {
            /// <summary>
            /// DataLength0 holds the high length byte and DataLength1 the low one; when the data
            /// length is zero, Body is where the CRC byte sits.
            /// </summary>
            HEADER = 0,
            DataLength0 = 1,
            DataLength1 = 2,
            Body = 3
        }

        #region PC Interface Message Construction Methods

        /// <summary>
        /// With the default level the frame is 01 00 01 01 01: type, length 1, level 1, and CRC
        /// 01^00^01^01 = 01.
        /// </summary>
        public static byte[] CreateOpenCommunicationSessionMsg(SessionAccessLevel level = SessionAccessLevel.MonitoringAndControl)
        {
            // Five bytes: three for type and length, one for the access level, one for the CRC.
            byte[] resultMsg = new byte[5];
            resultMsg[(int)Position.HEADER] = (byte)Command.OpenSession;
            byte[] dataLengthBytes = DataLength(1);
            resultMsg[(int)Position.DataLength0] = dataLengthBytes[0];
            resultMsg[(int)Position.DataLength1] = dataLengthBytes[1];
            resultMsg[(int)Position.Body] = (byte)level;

            // The CRC runs over the whole array including its own last slot, which is still zero,
            // so XOR-ing it in leaves the result unchanged; the same holds in every Create method.
            resultMsg[resultMsg.Length - 1] = CRC(resultMsg);

            return resultMsg.ToArray();
        }

        /// <summary>
        /// Always yields 02 00 00 02, since with no data the CRC equals the type byte.
        /// </summary>
        public static byte[] CreateCloseCommunicationSessionMsg()
        {
            byte[] resultMsg = new byte[4];
            resultMsg[(int)Position.HEADER] = (byte)Command.CloseSession;
            byte[] dataLengthBytes = DataLength(0);
            resultMsg[(int)Position.DataLength0] = dataLengthBytes[0];
            resultMsg[(int)Position.DataLength1] = dataLengthBytes[1];

            resultMsg[resultMsg.Length - 1] = CRC(resultMsg);

            return resultMsg;
        }

        /// <summary>
        /// Always yields 04 00 00 04.
        /// </summary>
        public static byte[] CreateListenMsg()
        {
            byte[] resultMsg = new byte[4];
            resultMsg[(int)Position.HEADER] = (byte)Command.Listen;
            byte[] dataLengthBytes = DataLength(0);
            resultMsg[(int)Position.DataLength0] = dataLengthBytes[0];
            resultMsg[(int)Position.DataLength1] = dataLengthBytes[1];

            resultMsg[resultMsg.Length - 1] = CRC(resultMsg);
            return resultMsg.ToArray();
        }

        /// <summary>
        /// Always yields 05 00 00 05.
        /// </summary>
        public static byte[] CreateStopListenMsg()
        {
            byte[] resultMsg = new byte[4];
            resultMsg[(int)Position.HEADER] = (byte)Command.StopListen;
            byte[] dataLengthBytes = DataLength(0);
            resultMsg[(int)Position.DataLength0] = dataLengthBytes[0];
            resultMsg[(int)Position.DataLength1] = dataLengthBytes[1];

            resultMsg[resultMsg.Length - 1] = CRC(resultMsg);
            return resultMsg.ToArray();
        }

        /// <summary>
        /// Encapsulates ZensaVel Message Data into PCI Protocol Message.
        /// </summary>
        /// <param name="zensaVelMsg">ZensaVel Message.</param>
        public static byte[] CreateSendCommandMsg(byte[] zensaVelMsg)
        {
            // Frame size is payload length plus 4 (type, two length bytes, CRC); a null payload
            // throws on .Length.
            byte[] resultMsg = new byte[zensaVelMsg.Length + 4];
            resultMsg[(int)Position.HEADER] = (byte)Command.SendCommand;
            byte[] dataLengthBytes = DataLength(zensaVelMsg.Length);
            resultMsg[(int)Position.DataLength0] = dataLengthBytes[0];
            resultMsg[(int)Position.DataLength1] = dataLengthBytes[1];
            // k rises with each pass, so payload byte k lands at index 3 + k and the CRC slot
            // stays free.
            int k = 0;
            foreach (byte item in zensaVelMsg)
            {
                resultMsg[(int)Position.Body + k] = zensaVelMsg[k];
                k++;
            }

            resultMsg[resultMsg.Length - 1] = CRC(resultMsg);
            return resultMsg.ToArray();
        }

        /// <summary>
        /// Always yields 0A 00 00 0A.
        /// </summary>
        public static byte[] CreateHearbeat()
        {
            byte[] resultMsg = new byte[4];
            resultMsg[(int)Position.HEADER] = (byte)Command.Hearbeat;
            byte[] dataLengthBytes = DataLength(0);
            resultMsg[(int)Position.DataLength0] = dataLengthBytes[0];
            resultMsg[(int)Position.DataLength1] = dataLengthBytes[1];

            resultMsg[resultMsg.Length - 1] = CRC(resultMsg);
            return resultMsg.ToArray();
        }

        /// <summary>
        /// Always yields 08 00 00 08.
        /// </summary>
        public static byte[] CreateACK()
        {
            byte[] resultMsg = new byte[4];
            resultMsg[(int)Position.HEADER] = (byte)Command.ACK;
            byte[] dataLengthBytes = DataLength(0);
            resultMsg[(int)Position.DataLength0] = dataLengthBytes[0];
            resultMsg[(int)Position.DataLength1] = dataLengthBytes[1];

            resultMsg[resultMsg.Length - 1] = CRC(resultMsg);
            return resultMsg.ToArray();
        }

        /// <summary>
        /// Same layout and steps as CreateSendCommandMsg, but with type byte 0x07.
        /// </summary>
        public static byte[] CreateZensaVelReceived(byte[] zensaVelMessage)
        {
            byte[] resultMsg = new byte[zensaVelMessage.Length + 4];
            resultMsg[(int)Position.HEADER] = (byte)Command.ZensavelMessageReceived;
            byte[] dataLengthBytes = DataLength(zensaVelMessage.Length);
            resultMsg[(int)Position.DataLength0] = dataLengthBytes[0];
            resultMsg[(int)Position.DataLength1] = dataLengthBytes[1];
            int k = 0;
            foreach (byte item in zensaVelMessage)
            {
                resultMsg[(int)Position.Body + k] = zensaVelMessage[k];
                k++;
            }

            resultMsg[resultMsg.Length - 1] = CRC(resultMsg);
            return resultMsg.ToArray();
        }

        /// <summary>
        /// Creates two bytes from 0-16bit value of data length.
        /// </summary>
        /// <param name="length">length as an Int Value.</param>
        /// <returns>Byte array containing binary int length as 2 bytes.</returns>
        private static byte[] DataLength(int length)
        {
            byte[] lenghtBytes = new byte[2];
            int lenI = length;
            byte hByte = (byte)0xFF;
            // Splits the length into high and low bytes: 300 gives 0x01, 0x2C. Lengths up to 255
            // take the else branch, which gives a zero high byte, so 5 gives 0x00, 0x05.
            if (lenI > hByte)
            {
                lenghtBytes[0] = (byte)(lenI >> 8);
                lenghtBytes[1] = (byte)(lenI & hByte);
            }
            else
            {
                lenghtBytes[0] = (byte)0x00;
                lenghtBytes[1] = (byte)lenI;
            }

            return lenghtBytes;
        }

        /// <summary>
        /// CRC is calculated as a XOR sum of all bytes in complete message.
        /// </summary>
        /// <param name="msg">Bytes to calculate the CRC</param>
        /// <returns>CRC value</returns>
        public static byte CRC(byte[] msg)
        {
            // Starting at zero means an empty array gives 0, and XOR-ing a whole frame including a
            // correct CRC also gives 0.
            byte resultCRC = (byte)0x00;

            for (int i = 0; i < msg.Length; i++)
            {
                resultCRC = (byte)(resultCRC ^ msg[i]);
            }
            return resultCRC;
        }

        #endregion PC Interface Message Construction Methods

        #region PC Interface Message Parser methods

        /// <summary>
        /// Extracts CRC from received bytes.
        /// </summary>
        /// <param name="msg">Received Message as Bytes</param>
        /// <returns>CRC value as a single byte.</returns>
        public static byte GetCRC(byte[] msg)
        {
            // Reads only the last byte without checking it; an empty array throws.
            return msg[msg.Length - 1];
        }

        /// <summary>
        /// Gets the type of message received.
        /// </summary>
        /// <param name="msg">Received Message as Bytes</param>
        /// <returns>Received Command as Enum</returns>
        public static Command MsgTypeReceived(byte[] msg)
        {
            // The cast does not check the value, so an unknown type byte comes back as an unnamed
            // Command value.
            return (Command)msg[0];
        }

        /// <summary>
        /// Gets the payload from communication accepted message.
        /// </summary>
        /// <param name="msg">Received Message as Bytes</param>
        /// <param name="displayAddress">Address of the pulshed displays.</param>
        /// <param name="displayType">Type of displays acess (monitoring or control only).</param>
        /// <param name="version">PC Interface Version used.</param>
        public static void DecodeAcceptedMsg(byte[] msg, out byte displayAddress, out byte displayType, out byte version)
        {
            // Only the type byte is checked; the message needs at least six bytes, and offsets 3,
            // 4 and 5 are its three data bytes.
            if (msg[0] != (int)Command.CommunicationAccepted)
                throw new FormatException("Unexpected Message Format.");

            displayAddress = msg[3];
            displayType = msg[4];
            version = msg[5];
            // Stores the received version in static state shared by all callers without validating
            // it; CheckSupportedVersion has to be called separately.
            CurrentPCIVersion = version;
        }

        /// <summary>
        /// Extracts Payload from Open Session Message.
        /// </summary>
        /// <param name="msg">Received Message as Bytes</param>
        /// <returns>Display Access Level as Enum.</returns>
        public static SessionAccessLevel DecodeOpenCommunicationSessionMsg(byte[] msg)
        {
            // The access level is read from the first data byte and cast without a range check.
            if (msg[0] != (int)Command.OpenSession)
                throw new FormatException("Unexpected Message Format.");
            else
                return (SessionAccessLevel)msg[(int)Position.Body];
        }

        /// <summary>
        /// Extracts ZensaVelMessage from Send Command Message.
        /// </summary>
        /// <param name="msg">Received Message as Bytes</param>
        /// <returns>ZensaVel Message as Bytes.</returns>
        public static byte[] DecodeSendCommandMsg(byte[] msg)
        {
            if (msg[0] != (int)Command.SendCommand)
                throw new FormatException("Unexpected Message Format.");
            else
            {
                // The payload is every byte between the three-byte prefix and the CRC; the length
                // field is not consulted here, so only IsValidMsg confirms that the two agree.
                int zensaVelMsgLength = msg.Length - 4;
                byte[] payloadMsg = new byte[zensaVelMsgLength];
                Array.Copy(msg, 3, payloadMsg, 0, payloadMsg.Length);
                return payloadMsg;
            }
        }

        /// <summary>
        /// Decodes Zensavel message extracted by GP603
        /// </summary>
        /// <param name="msg">Received Message as Bytes</param>
        /// <returns>ZensaVel Message as Bytes.</returns>
        public static byte[] DecodeSNMsgReceived(byte[] msg)
        {
            if (MsgTypeReceived(msg) == Command.ZensavelMessageReceived)
            {
                // Copies indices 3 through Length-2 into positions 0 onward, leaving out the CRC.
                // A 7-byte frame yields 3 payload bytes.
                byte[] snMsg = new byte[msg.Length - 4];
                for (int i = (int)Position.Body; i < msg.Length - 1; i++)
                {
                    snMsg[i - 3] = msg[i];
                }
                return snMsg;
            }
            else
                throw new FormatException("Incorrect message format.");
        }

        /// <summary>
        /// Extracts NACK type from received Message.
        /// </summary>
        /// <param name="msg">Received Message as Bytes</param>
        /// <returns>Error code as Enum.</returns>
        public static NACKErrorCode DecodeNACKTypeReceived(byte[] msg)
        {
            // The error code is the first data byte, cast without a range check.
            if (MsgTypeReceived(msg) == Command.NACK)
                return (NACKErrorCode)msg[(int)Position.Body];
            else
                throw new FormatException("Incorrect message format.");
        }

        #endregion PC Interface Message Parser methods

        #region Message format checkers

        /// <summary>
        /// Uses basic CRC to evaluate if message is correct. 
        /// </summary>
        /// <param name="msg">Received Message as Bytes</param>
        /// <returns>True if message is valid, false otherwise.</returns>
        public static bool IsValidMsg(byte[] msg)
        {
            // The checksum is tested before the length field; either failure gives false, and
            // neither check tests the type byte.
            if (!IsCRCOK(msg))
                return false;

            if (!IsDataLengthOK(msg))
                return false;

            return true;
        }

        /// <summary>
        /// Checks what message type is received in return was is send at minimum.
        /// </summary>
        /// <param name="msgSentType">The message type send before calling the method.</param>
        /// <param name="msgReceived">The message received by the PC.</param>
        /// <returns>True if there is a match, false otherwise.</returns>
        public static bool IsExpectedMsgType(Command msgSentType, byte[] msgReceived)
        {
            // An ACK matches any sent type. CommunicationAccepted matches only OpenSession, and
            // ZensavelMessageReceived matches only SendCommand. NACK and every other type give
            // false.
            switch (PCIProtocol.MsgTypeReceived(msgReceived))
            {
                case Command.ACK:
                    return true;

                case Command.CommunicationAccepted:
                    if (msgSentType == Command.OpenSession)
                        return true;
                    break;

                case Command.ZensavelMessageReceived:
                    if (msgSentType == Command.SendCommand)
                        return true;
                    break;

                case Command.NACK:
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// Checks if message version is the same is supported by current program.
        /// </summary>
        /// <param name="version">Received version in message.</param>
        /// <returns>True if supported, false otherwise.</returns>
        public static bool CheckSupportedVersion(byte version)
        {
            if (version != SupportedPCIVersion)
            {
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Checks receive message against expected crc value.
        /// </summary>
        /// <param name="msg">Received Message to check.</param>
        /// <returns>True if CRC is OK, false otherwise.</returns>
        private static bool IsCRCOK(byte[] msg)
        {
            // Needs at least one byte. For 01 00 01 01 01 the first four bytes XOR to 01, which
            // matches the last byte.
            byte receivedCRC = msg[msg.Length - 1];

            byte[] receivedMsgWithoutCRC = new byte[msg.Length - 1];
            for (int i = 0; i < msg.Length - 1; i++)
            {
                receivedMsgWithoutCRC[i] = msg[i];
            }

            byte calculatedCRC = CRC(receivedMsgWithoutCRC);

            if (calculatedCRC == receivedCRC)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Checks if the message length of the message is the same as included in message.
        /// </summary>
        /// <param name="msg">Received Message to check.</param>
        /// <returns>True if the data length matches, false otherwise.</returns>
        private static bool IsDataLengthOK(byte[] msg)
        {
            // For the 5-byte open-session frame the expected length is 1, and the field 00 01 also
            // reads 1. The message must have at least three bytes, or the reads below throw.
            int expectedLength = msg.Length - 4;//DATA after dataLenght and CRC

            int dataLength = (msg[(int)Position.DataLength0] << 8) | msg[(int)Position.DataLength1];
            if (expectedLength == dataLength)
                return true;
            else
                return false;
        }

        #endregion Message format checkers

        /// <summary>
        /// Gets the length of the data in the provided payload.
        /// </summary>
        /// <param name="msg">Received message.</param>
        /// <returns>Data Lenght.</returns>
        public static int DataLength(byte[] msg)
        {
            // Reads the length field big-endian without validating it: bytes 0x01 0x2C give 300.
            return (msg[(int)Position.DataLength0] << 8) | msg[(int)Position.DataLength1];
        }

        /// <summary>
        /// Check if data array contains complete message with regards to Data Length.
        /// Extracts complete message and returns through completeMsg. 
        /// In restMsg is returned rest of the bytes if they are complete message or not.
        /// </summary>
        /// <param name="data">Data to check.</param>
        /// <param name="completeMsg">Out. Returns complete message if available.</param>
        /// <param name="restMsg">Out. Returns rest of the data if availables.</param>
        /// <returns>True if complete message is available, false otherwise.</returns>
        public static bool IsCompleteMessage(byte[] data, out byte[] completeMsg, out byte[] restMsg)
        {
            // tmp collects the bytes read so far, so a complete frame can be copied from its
            // start.
            byte[] tmp = new byte[data.Length];
            restMsg = new byte[0];
            completeMsg = new byte[0];

            // State 0 reads the type, 1 the high length byte, 2 the low length byte, and 3 the
            // data and the CRC. counter counts the data bytes seen in state 3.
            int state = 0;
            int counter = 0;
            int dataLength = 0;
            for (int i = 0; i < data.Length; i++)
            {
                switch (state)
                {
                    case 0:
                        tmp[i] = data[i];
                        state++;
                        break;
                    case 1:

                        tmp[i] = data[i];
                        dataLength = data[i] << 8; //16 bits from High Byte
                        state++;
                        break;

                    case 2:
                        tmp[i] = data[i];
                        dataLength += data[i]; //16 bits from Low Byte
                        state++;
                        break;

                    case (int)Position.Body:
                        tmp[i] = data[i];

                        // Once counter equals dataLength, all data bytes have passed and this byte
                        // is the CRC. With dataLength 1: at i=3 counter 0 becomes 1, and at i=4 it
                        // matches, giving a 5-byte frame. With dataLength 0, index 3 is already
                        // the CRC.
                        if (counter == dataLength) //Check for message end.
                        {
                            // Bytes after the CRC are returned in restMsg, where they may be the
                            // start of the next frame.
                            if ((data.Length - i - 1) == 0) // Check end of data.
                                restMsg = new byte[0];
                            else
                            {
                                //Get rest of the data if available.
                                restMsg = new byte[data.Length - i - 1];
                                int restCnt = 0;
                                for (int y = i + 1; y < data.Length; y++)
                                {
                                    restMsg[restCnt] = data[y];
                                    restCnt++;
                                }
                            }


                            // The frame is sized from the length field plus four; its CRC is not
                            // checked here, which is left to IsValidMsg.
                            completeMsg = new byte[dataLength + 4];
                            Array.Copy(tmp, completeMsg, completeMsg.Length);
                            return true; // Break if complete message is received.
                        }
                        else
                            counter++;
                        break;

                    default:
                        break;
                }
            }
            //Not complete message
            completeMsg = new byte[0];
            return false;
        }
    }

    /// <summary>
    /// Enum with permitted values for the Header Byte
    /// </summary>
    public enum Command
    {
        /// <summary>
        /// Each value is the type byte written at position 0 of a frame.
        /// </summary>
        OpenSession = 0x01,
        CloseSession = 0x02,
        CommunicationAccepted = 0x03,
        Listen = 0x04,
        StopListen = 0x05,
        SendCommand = 0x06,
        ZensavelMessageReceived = 0x07,
        ACK = 0x08,
        NACK = 0x09,
        Hearbeat = 0x0A
    }

    /// <summary>
    /// Sent as the single data byte of an open-session frame.
    /// </summary>
    public enum SessionAccessLevel
    {
        Monitoring = 0, // Monitor Only Display access
        MonitoringAndControl = 1 // Monitoring and Control Display access
    }

    /// <summary>
    /// Values read from the first data byte of a NACK frame by DecodeNACKTypeReceived.
    /// </summary>
    public enum NACKErrorCode
    {
        NoError = 0,
        SessionClosed = 1,
        SessionNotListening = 2,
        InvalidCommand = 3,
        InvalitFormat = 4,
        InvalitCRC = 5,
        ZensavelTimeout = 6,
        SessionCanNotBeOpened = 7
    }
}
