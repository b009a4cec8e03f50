/*
 * Turns device settings, identifiers and file data into framed request and response messages for a
 * polled serial protocol. Each public builder lays out its fields as ASCII hex characters in a
 * payload buffer sized exactly for them. It then passes the buffer to CreateMessage, which wraps
 * it in a start character, an offset address, the command, a three-character length, an XOR
 * checksum and a carriage return. The older-generation builders use the V2 start characters and
 * redirect the Temporary address to the command module's reserved address; the newer ones use the
 * V3 start characters. File-transfer builders read the static
 * ZensaVelProtocol.ZensaVelProtocolVersion on every call to choose their field widths, so it must
 * be set before they run. Language uploads are parsed from a text file and split into size-limited
 * chunks, and each chunk is emitted twice, once per poll start character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;

namespace ZensaVel
{
    /// <summary>
    /// This class contains all the method required to create a valid ZensaVel protocol message
    /// </summary>
    public static class ZensaVelMessageEncoding
    {
        private const int MaxBlockIds = 10;
        /// <summary>
        /// Chunk threshold for the language upload, counted in payload characters. Blocks
        /// accumulate until their encoded length exceeds this value, and the gathered blocks are
        /// then flushed as one frame before the next block is added.
        /// </summary>
        private const int MaxLanguageLength = 900;

        #region TELROVEX MESSAGES

        /// <summary>
        /// Common framer used by every builder. It writes the fixed header, the caller's payload
        /// unchanged, a checksum and a terminator into one new array, advancing index by the byte
        /// count each encoder returns. extraData must not be null, because its Length sizes the
        /// frame.
        /// </summary>
        private static byte[] CreateMessage(StartChar startByte, byte address, Command command, byte[] extraData)
        {
            // The nine extra bytes are start (1), address (1), command (1), length (3), checksum
            // (2) and carriage return (1). A 26-byte payload therefore gives a 35-byte frame, and
            // an empty payload gives the 9-byte polls used for reset, query and status.
            byte[] message = new byte[extraData.Length+9];
            //message
            int index = 0;
            index += ZensaVelEncodingTools.EncodeByte((byte)startByte, message, index); // add start byte to message
            // Addresses are offset by 0x80, so address 5 goes out as 0x85. The byte cast is
            // unchecked, so an address of 0x80 or above wraps: 0x90 gives 0x110, which is cut to
            // 0x10.
            index += ZensaVelEncodingTools.EncodeByte((byte)(0x80 + address), message, index); // add 'address' to message
            index += ZensaVelEncodingTools.EncodeByte((byte)command, message, index); // add 'command' to message
            // The length counts payload bytes only, not the header or trailer, and is written as
            // three ASCII hex characters. The payload therefore has to stay within what three hex
            // digits can express.
            index += ZensaVelEncodingTools.EncodeShortASCIIHexa((ushort)extraData.Length, message, index, 3); // add length of data to message
            index += ZensaVelEncodingTools.EncodeByteArray(extraData, message, index); // add data to message
            // The checksum is taken over the whole buffer while the checksum and terminator slots
            // still hold zero, so it reflects the header and payload. It is written as two ASCII
            // hex characters, which is why two bytes were reserved for it.
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa(ZensaVelEncodingTools.CalculateXORSum(message), message, index); // calculate 'checksum bytes'
            // The carriage return takes the last slot, so after this step index equals
            // message.Length.
            index += ZensaVelEncodingTools.EncodeByte((byte)HexTable.Cr, message, index); // add end byte to message
            return message;
        }
        /// <summary>
        /// TelroVex standard poll message
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static byte[] CreateResetPoll(byte address = 0)
        {
            // Reset poll with no payload; with the default address of 0 the address byte is 0x80.
            return CreateMessage(StartChar.StandardPollV2, address, Command.Reset, new byte[] { });
        }

        /// <summary>
        /// The same reset frame, but with the PC start character and address 0, which is sent as
        /// address byte 0x80.
        /// </summary>
        public static byte[] CreateCommandModuleResetPoll()
        {
            return CreateMessage(StartChar.StandardPollPCV2, 0, Command.Reset, new byte[] { });
        }

        /// <summary>
        /// TelroVex query poll message
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static byte[] CreateQueryV2Poll(byte address)
        {
            // A device at the Temporary address is queried through the command module. The frame
            // goes to the reserved command-module address with the PC start character instead of
            // the standard V2 one.
            if (address == (int)DeviceAddress.Temporary)
                return CreateMessage(StartChar.StandardPollPCV2, (byte)DeviceAddress.ReservedForCommandModule, Command.Query, new byte[] { });
            
            return CreateMessage(StartChar.StandardPollV2, address, Command.Query, new byte[] { });
        }


        /// <summary>
        /// TelroVex query response message
        /// </summary>
        /// <param name="address"></param>
        /// <param name="type"></param>
        /// <param name="parent"></param>
        /// <param name="fwVersion"></param>
        /// <param name="diagnostic"></param>
        /// <param name="deviceText"></param>
        /// <returns></returns>
        public static byte[] CreateQueryV2Response(byte address, DeviceType type, byte parent, string fwVersion, byte diagnostic, string deviceText )
        {
            // Builds a simulated query reply. The 22 payload bytes hold the two-character device
            // type, the two-character firmware or parent field, the two-character diagnostic and
            // the 16-character device text.
            byte[] extraData = new byte[22];
            StartChar startChar;
            int index = 0;
            // The device type is written first as two hex characters; the same value then drives
            // the branch below.
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)type, extraData, index);

            // The device type decides both the middle field and the start character of the reply.
            // The five ModuLaser-named types put their parent address there and answer with the V3
            // response character. Every other value, listed or not, falls to default and sends the
            // firmware version with the V2 response character.
            switch (type)
            {
                case DeviceType.ModuLaserAdvancedDetector:
                case DeviceType.ModuLaserCMD:
                case DeviceType.ModuLaserSTD:
                case DeviceType.ModuLaserMIN:
                case DeviceType.ModuLaserStandardDetector:
                    // For these types the parent address fills the middle field as two hex
                    // characters instead of a firmware string.
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(parent, extraData, index);
                    startChar = StartChar.StandardResponseV3;
                    break;
                case DeviceType.PCCMDModule:
                case DeviceType.HSSD2PowerSupply:
                case DeviceType.HSSD2CMDModule:
                case DeviceType.VesdaE70D:
                case DeviceType.VesdaLaserplus:
                case DeviceType.StratosMicra25:
                case DeviceType.StratosMicra100:
                case DeviceType.Stamp25:
                case DeviceType.Stamp100:
                case DeviceType.StratosEx:
                case DeviceType.VesdaLaserCompact:
                case DeviceType.VesdaLaserFocus:
                case DeviceType.VesdaOpenHLI:
                case DeviceType.StratosNano:
                case DeviceType.DefaultDetector:
                case DeviceType.StratosMicra10:
                default:
                    // For all remaining types the firmware version, in tenths as two hex characters
                    // ("2.5" is sent as 25), fills the middle field between the type and the
                    // diagnostic.
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)Math.Round(double.Parse(fwVersion, System.Globalization.CultureInfo.InvariantCulture) * 10), extraData, index);
                    startChar = StartChar.StandardResponseV2;
                    break;
            }

            // The diagnostic follows the middle field, so its offset depends on which branch ran;
            // index carries that offset forward.
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa(diagnostic, extraData, index);
            // The device text is written into a fixed 16-character field whatever the string's
            // length.
            index += ZensaVelEncodingTools.EncodeASCIIText(deviceText, extraData, index, 16);
            return CreateMessage(startChar, address, Command.Query, extraData);
        }

        /// <summary>
        /// Builds an isolate request whose payload is a single ASCII hex character: 1 to isolate
        /// and 0 otherwise, written with width 1 into a one-byte buffer.
        /// </summary>
        public static byte[] CreateIsolatePoll(byte address, bool isolate)
        {
            byte[] extraData = new byte[1];
            if(isolate)
            ZensaVelEncodingTools.EncodeByteASCIIHexa(1, extraData, 0, 1);
            else
                ZensaVelEncodingTools.EncodeByteASCIIHexa(0, extraData, 0, 1);
            return CreateMessage(StartChar.StandardPollV2, address, Command.Isolate, extraData);
        }

        /// <summary>
        /// TelroVex histogram poll
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static byte[] CreateHistogramPoll(byte address, bool isMultisense = true)
        {
            // Histogram requests differ only in start character: V3 when isMultisense is true (the
            // default) and V2 otherwise. Neither carries a payload.
            if (isMultisense)
                return CreateMessage(StartChar.StandardPollV3, address, Command.Histogram, new byte[] { });
            else
                return CreateMessage(StartChar.StandardPollV2, address, Command.Histogram, new byte[] { });
        }
        /// <summary>
        /// TelroVex shortpoll used when the other option didn't work
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static byte[] CreateShortPoll(byte address)
        {
            // Builds a three-byte request with no command, length or checksum. It holds a fixed
            // start byte, the address offset by 0x80 as in CreateMessage, and the carriage return.
            byte[] request = new byte[3];
            int index = 0;
            index += ZensaVelEncodingTools.EncodeByte(0x3F, request, index);
            index += ZensaVelEncodingTools.EncodeByte((byte)(0x80 + address), request, index);
            index += ZensaVelEncodingTools.EncodeByte((byte)HexTable.Cr, request, index);
            return request;
        }
        /// <summary>
        /// TelroVex eventlog message
        /// </summary>
        /// <param name="address"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static byte[] CreateTelrovexEventLogPoll(byte address, DateTime? dateTime=null)
        {
            byte[] message;

            // With a timestamp, the payload carries the encoded date and time. Without one, the
            // poll goes out with an empty payload and a length field of zero.
            if (dateTime.HasValue)
            {
                message = new byte[12];
                ZensaVelEncodingTools.EncodeDateTimeASCIIHexa(dateTime.Value,message,0);
            }
            else
                message = new byte[0];

            // As in the V2 query, the Temporary address is replaced by the reserved command-module
            // address and the PC start character.
            if (address == (int)DeviceAddress.Temporary)
                return CreateMessage(StartChar.StandardPollPCV2, (byte)DeviceAddress.ReservedForCommandModule, Command.EventLog, message);

            return CreateMessage(StartChar.StandardPollV2, address, Command.EventLog, message);
        }

        /// <summary>
        /// Chart record request for the older devices, always with the V2 start character and an
        /// empty payload.
        /// </summary>
        public static byte[] CreateTelrovexChartRecordPoll(byte address)
        {
            return CreateMessage(StartChar.StandardPollV2, address, Command.ChartRecord, new byte[0]);
        }

        /// <summary>
        /// TelroVex get function message
        /// </summary>
        /// <param name="address"></param>
        /// <param name="startFunction"></param>
        /// <param name="endFunction"></param>
        /// <returns></returns>
        public static byte[] CreateTelrovexGetFunctionPoll(byte address, FuncID startFunction, FuncID endFunction)
        {
            // Four payload characters hold the starting function id and the ending function id,
            // two ASCII hex characters each, giving the range of functions to read.
            byte[] extraData = new byte[4];
            int index = 0;
            index = ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)startFunction, extraData, index);
            index = ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)endFunction, extraData, index);
            // The Temporary address again goes to the command module's reserved address with the
            // PC start character.
            if (address == (int)DeviceAddress.Temporary)
                return CreateMessage(StartChar.StandardPollPCV2, (byte)DeviceAddress.ReservedForCommandModule, Command.GetFunction, extraData);
            return CreateMessage(StartChar.StandardPollV2, address, Command.GetFunction, extraData);
        }

        /// <summary>
        /// TelroVex put function message
        /// </summary>
        /// <param name="address"></param>
        /// <param name="newSettings"></param>
        /// <param name="changesId"></param>
        /// <returns></returns>
        public static byte[] CreateTelrovexPutFunctionPoll(byte address, DeviceSettings newSettings, List<FuncID> changesId = null)
        {
            StartChar startChar;
            //settings on PCModule are address independent
            if (newSettings.DevInfo.DeviceType == DeviceType.HSSD2CMDModule || newSettings.DevInfo.DeviceType == DeviceType.PCCMDModule)
            {
                // Settings for the two command-module types are always written to the reserved
                // command-module address with the PC start character, replacing whatever address
                // the caller passed.
                address = (int)DeviceAddress.ReservedForCommandModule;
                startChar = StartChar.StandardPollPCV2;
            }
            else
                startChar = StartChar.StandardPollV2;

            // The dictionary maps each FuncID to the byte value taken from newSettings, and it
            // supplies every value written in the loop below.
            TelrovexSettingsDictionary dictionary = new TelrovexSettingsDictionary(newSettings);
            // When no change list is given and the target is the Temporary address, the list of
            // broadcast-writable functions is taken from the settings. In that case newSettings
            // must be an TelrovexDetectorSettings, or the cast throws. The test sees the address
            // as it stands after the command-module override above.
            if (changesId == null && address == (int)DeviceAddress.Temporary)
                changesId = TelrovexSettingsDictionary.GetBroadcastWritableFuncID((TelrovexDetectorSettings) newSettings, true);

            // If neither the caller nor the broadcast fallback supplied a change list, no frame is
            // built and null is returned, so callers must check for null before sending.
            if (changesId == null)
                return null;

            // Each change takes four characters: two for the FuncID and two for its value. Three
            // changes give a 12-byte payload and a 21-byte frame. An empty list gives an empty
            // payload, not null.
            byte[] extraData = new byte[4* changesId.Count];
            int index = 0;
            foreach (FuncID item in changesId)
            {
                index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)item, extraData, index);
                try
                {
                    // If the lookup for this id throws, the whole request is abandoned and null is
                    // returned, so no partial settings frame is ever produced.
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(dictionary.FunctionSettings[item], extraData, index);
                }
                catch
                {
                    return null;
                }
                
            }
            return CreateMessage(startChar, address, Command.PutFunction, extraData);
        }

        /// <summary>
        /// Single-setting variant. It writes one id and one value without building the settings
        /// dictionary, and applies the same command-module address override based on the type
        /// argument.
        /// </summary>
        public static byte[] CreateTelrovexPutFunctionPoll(byte address, DeviceType type, FuncID id, byte value)
        {
            StartChar startChar;
            //settings on PCModule are address independent
            if (type == DeviceType.HSSD2CMDModule || type == DeviceType.PCCMDModule)
            {
                address = (int)DeviceAddress.ReservedForCommandModule;
                startChar = StartChar.StandardPollPCV2;
            }
            else
                startChar = StartChar.StandardPollV2;

            // Four characters: two for the id and two for the value.
            byte[] extraData = new byte[4];
            int index = 0;
            //id
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)id, extraData, index);
            //value
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa(value, extraData, index);
            return CreateMessage(startChar, address, Command.PutFunction, extraData);
        }

        public static byte[] CreateLatchRelayPoll(byte address, DeviceRelays relays)
        {
            // Relay states are packed into a bit mask: GeneralFault 1, AuxAlarm 2, PreAlarm 4,
            // Fire1Alarm 8 and Fire2Alarm 16. PreAlarm with Fire1Alarm gives 12, and all five give
            // 31, so the value always fits in one byte.
            int value=0;
            value = relays.GeneralFault ? 1 : 0;
            value += relays.AuxAlarm ? 2 : 0;
            value += relays.PreAlarm ? 4 : 0;
            value += relays.Fire1Alarm ? 8 : 0;
            value += relays.Fire2Alarm ? 16 : 0;

            // Two payload characters carry the mask in ASCII hex.
            byte[] extraData = new byte[2];
            int index = 0;
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)value, extraData, index);
            return CreateMessage(StartChar.StandardPollV2, address, Command.LatchRelay, extraData);
        }
        /// <summary>
        /// Create the messages to set the LanguageText  on the device;
        /// </summary>
        /// <param name="languageInfo"></param>
        /// <returns></returns>
        public static List<byte[]> CreateSetLanguageTextPoll(DeviceLanguage languageInfo)
        {
            // Builds the whole upload as an ordered list of frames. First comes a header chunk
            // marked with block id 0xFF that carries the language name. The text blocks follow in
            // the dictionary's enumeration order, grouped into chunks. Every chunk is emitted
            // twice, first with the V2 start character and then with the PC start character, both
            // to the Temporary address. LanguageText must not be empty, because its last key is
            // read with ElementAt(Count - 1), which throws on an empty dictionary.
            int dataLength = 0;
            int currentIndex = 0;
            byte[] extraData;
            List<byte[]> messageList = new List<byte[]>();
            List<byte> blockId = new List<byte>();
            //the first block must have the newLanguage byte set to 0xFF, 
            //its contains the languge name, but not a LanguageText
            byte finalBlockId = languageInfo.LanguageText.ElementAt(languageInfo.LanguageText.Count - 1).Key;
            // Holds a copy of the chunk's start offset, so the second, PC-variant frame encodes
            // from the same position as the first. The first MessageCreation call moves
            // currentIndex forward through its ref parameter.
            int std_index = 0;

            // Header sizing is two characters for the 0xFF marker, two per name character and two
            // for the string terminator. A seven-character name gives 2 + 14 + 2 = 18 payload
            // bytes and a 27-byte frame.
            dataLength += 2;// 2 bytes for blockId
            dataLength += 2 * languageInfo.LanguageName.Length; // 2 bytes per character 
            dataLength += 2; // 2 bytes for the string termination

            extraData = new byte[dataLength];
            // The 0xFF marker sits where a block id would be and tells the header apart from the
            // text blocks.
            currentIndex += ZensaVelEncodingTools.EncodeByteASCIIHexa(0xFF, extraData, currentIndex);
            currentIndex += ZensaVelEncodingTools.EncodeStringASCIIHexa(languageInfo.LanguageName, extraData, currentIndex);
            // Both variants are built from the same payload array. CreateMessage writes it into a
            // new frame each time, so reusing extraData for the second frame leaves the first
            // unchanged.
            byte[] firstPS = CreateMessage(StartChar.StandardPollV2, (byte)DeviceAddress.Temporary, Command.Language, extraData);
            messageList.Add(firstPS);
            byte[] firstPC = CreateMessage(StartChar.StandardPollPCV2, (byte)DeviceAddress.Temporary, Command.Language, extraData);
            messageList.Add(firstPC);

            // The same two header frames are queued again, so the list always begins with four
            // header frames before any text chunk.
            messageList.Add(firstPS);
            messageList.Add(firstPC);
            
            // The counters restart for the text chunks; dataLength now sums the payload characters
            // of the blocks gathered in blockId.
            dataLength = 0;
            currentIndex = 0;
            // Enumerating Keys walks the same dictionary that ElementAt read, so finalBlockId is
            // the key seen on the last iteration and the final flush below always runs.
            foreach (byte blockID in languageInfo.LanguageText.Keys)
            {
                // The size check runs before the current block is counted, so a chunk is flushed
                // only after it has passed the limit, and it may exceed 900 by its last block. For
                // example, with 197-character texts each block costs 398 characters. Three blocks
                // reach 1194, so the fourth iteration flushes those three before starting a new
                // chunk.
                if (dataLength > MaxLanguageLength)
                {
                    std_index = currentIndex;
                    messageList.Add(MessageCreation(StartChar.StandardPollV2, (byte)DeviceAddress.Temporary, blockId, dataLength, ref currentIndex, languageInfo.LanguageText));
                    messageList.Add(MessageCreation(StartChar.StandardPollPCV2, (byte)DeviceAddress.Temporary, blockId, dataLength, ref std_index, languageInfo.LanguageText));
                    // Clearing the ids and counters starts a fresh chunk, which the current block
                    // then opens.
                    blockId.Clear();
                    dataLength = 0;
                    currentIndex = 0;
                }
                // The per-block size mirrors what MessageCreation writes: two characters for the
                // id, two per text character and two for the terminator. This way the buffer it
                // allocates is filled exactly.
                dataLength += 2;// 2 bytes for each blockId
                string value = "";
                // The key comes from the same dictionary, so a text is always found.
                languageInfo.LanguageText.TryGetValue(blockID, out value);
                dataLength += 2 * value.Length; // 2 bytes per character
                dataLength += 2; // 2 bytes for the string termination

                blockId.Add(blockID);
                // On the last key, whatever has gathered is sent. This includes a chunk holding
                // only this block when a flush happened earlier on the same iteration.
                if (finalBlockId == blockID)
                { 
                    std_index = currentIndex;
                    messageList.Add(MessageCreation(StartChar.StandardPollV2, (byte)DeviceAddress.Temporary, blockId, dataLength, ref currentIndex, (languageInfo.LanguageText)));
                    messageList.Add(MessageCreation(StartChar.StandardPollPCV2, (byte)DeviceAddress.Temporary, blockId, dataLength, ref std_index, languageInfo.LanguageText));
                }
            }
            return messageList;
        }
        
        /// <summary>
        /// Encodes the listed block ids and their texts into a payload of dataLength bytes and
        /// frames it as a Language command. index is passed by reference and advanced through the
        /// payload. Callers pass separate copies, so each variant starts at the same offset in its
        /// own new buffer.
        /// </summary>
        private static byte[] MessageCreation(StartChar startChar, byte address, List<byte> blockId, int dataLength, ref int index, Dictionary<byte, string> languageText)
        {
            //sets the language text for the langauge
            byte[] extraData = new byte[dataLength];
            // Blocks are written in blockId order, each as its two-character id followed by its
            // encoded text. dataLength must equal the caller's sum, because the buffer is sized
            // from it.
            foreach (byte key in blockId)
            {
                index += ZensaVelEncodingTools.EncodeByteASCIIHexa(key, extraData, index);
                string value = "";
                // value would be null for an absent key, but every key here was taken from
                // languageText, so a text is always returned.
                languageText.TryGetValue(key, out value);
                index += ZensaVelEncodingTools.EncodeStringASCIIHexa(value, extraData, index);
            }
            return CreateMessage(startChar, address, Command.Language, extraData);
        }

        #region Parsing
        /// <summary>
        /// Create the messages to set the LanguageText in the device;
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static List<byte[]> CreateSetLanguageTextPoll(string filePath)
        {
            // Convenience overload that parses the file and builds the frames in one call. A file
            // that fails to parse yields whatever partial language the parser returned, and an
            // empty text map then makes the builder throw.
            return CreateSetLanguageTextPoll(ConvertLanguageTextFileToDeviceLanguage(filePath));
        }

        /// <summary>
        /// Parser of the language file
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>its return the DeviceLanguage Object filled with the language text</returns>
        public static DeviceLanguage ConvertLanguageTextFileToDeviceLanguage(string filePath)
        {
            // Reads a language file laid out line by line. The first line is the start block id
            // and the second the end block id. The third line's part after its first space is the
            // language name. Then comes one line per block id, each holding a number, a space and
            // the text. Every error inside the read is swallowed, so the returned object may be
            // only partly filled, up to the point of failure.
            DeviceLanguage languageInfo=new DeviceLanguage();

            /**********************
             *  Language Text parse
            *********************/
            try
            {
                // Encoding.Default is the system's ANSI code page under .NET Framework, so the
                // file is read with the machine's locale encoding.
                using (StreamReader file = new StreamReader(filePath, Encoding.Default))
                {
                    byte startID = 0;
                    // A header line that does not parse as a byte, such as text or a value over
                    // 255, leaves the id at 0 instead of failing.
                    byte.TryParse(file.ReadLine(), out startID);
                    languageInfo.StartID = startID;

                    byte endID = 0;
                    byte.TryParse(file.ReadLine(), out endID);
                    languageInfo.EndID = endID;

                    //Gets the language name
                    string newStr = file.ReadLine();
                    
                    // The name is whatever follows the first space. If the line has no space,
                    // IndexOf returns -1 and Substring(0) keeps the whole line. A missing line
                    // makes newStr null and ends parsing through the catch.
                    int spaceIndex = newStr.IndexOf(' ');
                    languageInfo.LanguageName = newStr.Substring(spaceIndex + 1);

                    //gets the language text for each block id
                    for (int index = startID; index <= endID; index++)
                    {
                        // The loop reads endID - startID + 1 lines, whatever keys they carry. With
                        // startID 10 and endID 12 it reads three lines; with endID below startID
                        // it reads none.
                        newStr = file.ReadLine();
                        int intKey;
                        // A text line without a space gives IndexOf -1, and Substring(0, -1) then
                        // throws, ending parsing at that line through the catch.
                        spaceIndex = newStr.IndexOf(' ');

                        if (int.TryParse(newStr.Substring(0, spaceIndex), out intKey))
                        {
                            byte key;
                            // Negative keys are wrapped into byte range by adding 256, so -1
                            // becomes 255 and -128 becomes 128. Non-negative keys are cast
                            // directly, and because the cast is unchecked a key of 300 becomes 44.
                            if (intKey < 0)
                                key = (byte)System.Convert.ToInt32(intKey + 256);
                            else
                                key = (byte)System.Convert.ToInt32(intKey);

                            string value = newStr.Substring(spaceIndex + 1);
                            // Add throws on a repeated key, which also ends parsing through the
                            // catch and leaves the earlier blocks in place. Lines whose key part
                            // is not a number are skipped but still count toward the loop.
                            languageInfo.LanguageText.Add(key, value);
                        }

                    }
                }
            }
            catch(Exception)
            { 
            }

            // Returned even after an exception, so callers get the fields read up to that point.
            return languageInfo;
        }

        #endregion
        #endregion

        #region MULTISENSE MESSAGES

        /// <summary>
        /// MultiSense query poll message
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static byte[] CreateQueryV3Poll(byte address)
        {
            // V3 query poll with an empty payload, sent to the given address without the Temporary
            // redirection used by the V2 query.
            return CreateMessage(StartChar.StandardPollV3, address, Command.Query, new byte[] { });
        }

        /// <summary>
        /// Create a prepare event log message
        /// </summary>
        /// <param name="address"></param>
        /// <param name="newestDateTime"></param>
        /// <param name="oldestDateTime"></param>
        /// <returns></returns>
        public static byte[] CreatePrepareEventLogPoll(byte address, DateTime? newestDateTime = null, DateTime? oldestDateTime = null)
        {
            byte[] extraData;
            int index = 0;
            // With a newest timestamp, the payload holds the search-by-timestamp method (one
            // character) followed by the newest and then the oldest timestamp, 25 characters in
            // all. oldestDateTime must then be supplied as well, because casting a null DateTime?
            // throws InvalidOperationException.
            if (newestDateTime != null)
            {
                extraData = new byte[25];
                index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)EventLogSearchMethod.SearchByTimestamp, extraData, index, 1);
                index += ZensaVelEncodingTools.EncodeDateTimeASCIIHexa((DateTime)newestDateTime, extraData, index);
                index += ZensaVelEncodingTools.EncodeDateTimeASCIIHexa((DateTime)oldestDateTime, extraData, index);
            }
            else
            {
                // Without timestamps, a single character selects all events.
                extraData = new byte[1];
                ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)EventLogSearchMethod.AllEvents, extraData, index,1);
            }
            return CreateMessage(StartChar.StandardPollV3, address, Command.EventLog, extraData);
        }
        /// <summary>
        /// Create a prepare event log message
        /// </summary>
        /// <param name="address"></param>
        /// <param name="numberEvents"></param>
        /// <returns></returns>
        public static byte[] CreatePrepareEventLogPoll(byte address, int numberEvents)
        {
            // Index search uses one character for the method, a starting index fixed at 0 in eight
            // characters, then the number of events in eight more, 17 in all. Asking for 50 events
            // requests a count of 50 starting at index 0.
            byte[] extraData = new byte[17];
            int index = 0;
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)EventLogSearchMethod.SearchByEventIndex, extraData, index, 1);
            index += ZensaVelEncodingTools.EncodeIntASCIIHexa(0, extraData, index, 8);
            index += ZensaVelEncodingTools.EncodeIntASCIIHexa(numberEvents, extraData, index, 8);
            return CreateMessage(StartChar.StandardPollV3, address, Command.EventLog, extraData);
        }

        /// <summary>
        /// Create a prepare chart poll
        /// </summary>
        /// <param name="address"></param>
        /// <param name="mode"></param>
        /// <param name="newestDateTime"></param>
        /// <param name="oldestDateTime"></param>
        /// <param name="numberSamples"></param>
        /// <returns></returns>
        public static byte[] CreatePrepareChartRecordPoll(byte address, ChartMode mode=ChartMode.Graphical, DateTime? newestDateTime = null, DateTime? oldestDateTime = null, int numberSamples=0)
        {
            // Default oldest time for graphical mode, midnight on 1 January 2010, used when no
            // oldestDateTime is given.
            int day = 1;
            int month = 1;
            int year = 2010;
            int hour = 0;
            int minute = 0;
            int second = 0;

            // The current local time, read field by field, is the default newest time for
            // graphical mode when no newestDateTime is given.
            int chartOldestDay = DateTime.Now.Day;
            int chartOldestMonth = DateTime.Now.Month;
            int chartOldestYear = DateTime.Now.Year;
            int chartOldestHour = DateTime.Now.Hour;
            int chartOldestMinute = DateTime.Now.Minute;
            int chartOldestSecond = DateTime.Now.Second;


            // Sample rate in milliseconds, 8000, sent as four ASCII hex characters in graphical
            // mode.
            ushort chartSampleRate = 8 * 1000;//8000ms=8s
            byte displayWindow = (byte)DisplayWindow.Full;
            byte[] extraData;
            int index = 0;

            // The mode decides the payload layout and size, and every layout starts with the
            // one-character mode value. Unlisted modes share the graphical layout through default.
            switch (mode)
            {
                case ChartMode.Graphical:
                default:
                    // The graphical layout has 31 characters: mode (1), two 12-character
                    // timestamps, sample rate (4) and display window (2).
                    extraData = new byte[31];
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)mode, extraData, index, 1);
                    // The date is rebuilt from its components, which drops milliseconds so only
                    // whole seconds are encoded. The newest date below is treated the same way.
                    DateTime oldestDate = oldestDateTime != null ? new DateTime(oldestDateTime.Value.Year, oldestDateTime.Value.Month, oldestDateTime.Value.Day, oldestDateTime.Value.Hour, oldestDateTime.Value.Minute, oldestDateTime.Value.Second) : new DateTime(year, month, day, hour, minute, second);
                    index += ZensaVelEncodingTools.EncodeDateTimeASCIIHexa(oldestDate, extraData, index);
                    DateTime newestDate = newestDateTime != null ? new DateTime(newestDateTime.Value.Year, newestDateTime.Value.Month, newestDateTime.Value.Day, newestDateTime.Value.Hour, newestDateTime.Value.Minute, newestDateTime.Value.Second) : new DateTime(chartOldestYear, chartOldestMonth, chartOldestDay, chartOldestHour, chartOldestMinute, chartOldestSecond);
                    index += ZensaVelEncodingTools.EncodeDateTimeASCIIHexa(newestDate, extraData, index);
                    index += ZensaVelEncodingTools.EncodeShortASCIIHexa(chartSampleRate, extraData, index, 4);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(displayWindow, extraData, index, 2);
                    break;
                // All-samples layout: mode (1), display window (2) and a trailing zero in one
                // character, four characters in all.
                case ChartMode.All:
                    extraData = new byte[4];
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)mode, extraData, index, 1);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(displayWindow, extraData, index, 2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(0, extraData, index, 1);
                    break;
                // Date-range layout. oldestDateTime and newestDateTime are both required here,
                // since casting a null DateTime? throws InvalidOperationException. They reach the
                // encoder as given, without the rebuild used in the graphical case.
                case ChartMode.Date:
                    extraData = new byte[28];
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)mode, extraData, index, 1);
                    index += ZensaVelEncodingTools.EncodeDateTimeASCIIHexa((DateTime)oldestDateTime, extraData, index);
                    index += ZensaVelEncodingTools.EncodeDateTimeASCIIHexa((DateTime)newestDateTime, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(displayWindow, extraData, index, 2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(0, extraData, index, 1);
                    break;
                // Sample-index layout: the mode, then a starting index fixed at 0 and the
                // requested numberSamples in eight characters each, then the display window and a
                // trailing zero.
                case ChartMode.ID:
                    extraData = new byte[20];
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)mode, extraData, index, 1);
                    index += ZensaVelEncodingTools.EncodeIntASCIIHexa(0, extraData, index, 8);
                    index += ZensaVelEncodingTools.EncodeIntASCIIHexa(numberSamples, extraData, index, 8);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(displayWindow, extraData, index, 2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(0, extraData, index, 1);
                    break;
            }

            // Every chart layout goes out with the V3 start character.
            return CreateMessage(StartChar.StandardPollV3, address, Command.ChartRecord, extraData);
        }
        /// <summary>
        /// Create a get file poll
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fileID"></param>
        /// <param name="segmentID"></param>
        /// <returns></returns>
        public static byte[] CreateFileSegmentPoll(byte address, FileID fileID, uint segmentID = 0)
        {
            // The protocol version selects the segment-id width. Version341 and Unknown use the
            // eight-character form, and the other listed versions use the four-character form. Any
            // other value throws ZensaVelProtocolException.
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    return CreateFileSegmentPoll341(address, fileID, segmentID);
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                case ZensaVelVersion.Version340:
                    // The uint segment id is cast to int here and then to ushort inside the short
                    // form, so ids above 65535 wrap: 70000 is sent as 4464.
                    return CreateFileSegmentPoll32XAnd33X(address, fileID, (int)segmentID);
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        /// <summary>
        /// Ten characters: file id (2) and segment id (8).
        /// </summary>
        private static byte[] CreateFileSegmentPoll341(byte address, FileID fileID, uint segmentID = 0)
        {
            byte[] extraData = new byte[10];
            int index = 0;
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)fileID, extraData, index, 2);
            index += ZensaVelEncodingTools.EncodeLongASCIIHexa((long)segmentID, extraData, index, 8);
            return CreateMessage(StartChar.StandardPollV3, address, Command.GetFile, extraData);
        }

        /// <summary>
        /// Six characters: file id (2) and segment id (4).
        /// </summary>
        private static byte[] CreateFileSegmentPoll32XAnd33X(byte address, FileID fileID, int segmentID = 0)
        {
            byte[] extraData = new byte[6];
            int index = 0;
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)fileID, extraData, index, 2);
            index += ZensaVelEncodingTools.EncodeShortASCIIHexa((ushort)segmentID, extraData, index, 4);
            return CreateMessage(StartChar.StandardPollV3, address, Command.GetFile, extraData);
        }
        /// <summary>
        /// Create a erase file poll
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fileID"></param>
        /// <returns></returns>
        public static byte[] CreateEraseFilePoll(byte address, FileID fileID)
        {
            // Two characters carry only the file id.
            byte[] extraData = new byte[2];
            int index = 0;
            index = ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)fileID, extraData, index, 2);
            return CreateMessage(StartChar.StandardPollV3, address, Command.EraseFile, extraData);
        }
        /// <summary>
        /// Create functions for a multisense status poll
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static byte[] CreateStatusPoll(byte address)
        {
            // Status poll for the newer devices, with an empty payload and the V3 start character.
            return CreateMessage(StartChar.StandardPollV3, address, Command.Status, new byte[] { });
        }
        /// <summary>
        /// Multisense get function for programable settings
        /// </summary>
        /// <param name="address"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static byte[] CreateMultisenseProgrammableFunctionPoll(byte address, ProgrammableParameters id)
        { 
            // Two characters carry only the id of the parameter to read.
            byte[] extraData = new byte[2];
            int index = 0;

            index = ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)id, extraData, index);
            return CreateMessage(StartChar.StandardPollV3, address, Command.GetFunction, extraData);
        }
        /// <summary>
        /// Multisense put function for programmable patrameters
        /// </summary>
        /// <param name="address"></param>
        /// <param name="id"></param>
        /// <param name="newSettings"></param>
        /// <param name="type"></param>
        public static byte[] CreateMultisensePutFunctionPoll(byte address, byte id, DeviceSettings newSettings, DeviceType type)
        {
            // Every programmable write uses the V324 layout, whatever protocol version is set.
            return CreateMultisensePutFunctionV324Poll(address, id, newSettings, type);
        }

        private static byte[] CreateMultisensePutFunctionV323Poll(byte address, byte id, DeviceSettings newSettings, DeviceType type)
        {
            DeviceSettings newSettingsAux = newSettings;
            byte[] extraData = null;
            int index = 0;
            switch ((ProgrammableParameters)id)
            {
                case ProgrammableParameters.DeviceDetails:
                    extraData = new byte[18]; // 1 byte id deviceText + 16 bytes deviceText
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeASCIIText(newSettingsAux.DevInfo.DeviceText, extraData, index, 16);
                    break;
                case ProgrammableParameters.Input1:
                    extraData = new byte[7];// 1 byte for id, 6 bytes for input 1
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    if (newSettings.DevInfo.DeviceType == DeviceType.ModuLaserAdvancedDetector || newSettings.DevInfo.DeviceType == DeviceType.ModuLaserStandardDetector)
                    {
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.InputsList[(int)Inputs.Input1].IOInfluence, extraData, index, 1);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.InputsList[(int)Inputs.Input1].ExternalAddress, extraData, index, 2);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.InputsList[(int)Inputs.Input1].IOFunction, extraData, index, 2);
                    }
                    else
                    {
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.InputsList[(int)Inputs.Input1].IOInfluence, extraData, index, 1);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.InputsList[(int)Inputs.Input1].ExternalAddress, extraData, index, 2);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.InputsList[(int)Inputs.Input1].IOFunction, extraData, index, 2);
                    }
     
                    break;
                case ProgrammableParameters.Input2:
                    extraData = new byte[7];// 1 byte for id, 6 bytes for input 2
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    if (newSettings.DevInfo.DeviceType == DeviceType.ModuLaserAdvancedDetector || newSettings.DevInfo.DeviceType == DeviceType.ModuLaserStandardDetector)
                    {
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.InputsList[(int)Inputs.Input2].IOInfluence, extraData, index, 1);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.InputsList[(int)Inputs.Input2].ExternalAddress, extraData, index, 2);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.InputsList[(int)Inputs.Input2].IOFunction, extraData, index, 2);
                    }
                    else
                    {
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.InputsList[(int)Inputs.Input2].IOInfluence, extraData, index, 1);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.InputsList[(int)Inputs.Input2].ExternalAddress, extraData, index, 2);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.InputsList[(int)Inputs.Input2].IOFunction, extraData, index, 2);
                    }

                    break;
                case ProgrammableParameters.Input3:
                    extraData = new byte[4];// 1 byte for id, 3 bytes for Input3
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.ApicsList[0], extraData, index, 2);
                    break;
                case ProgrammableParameters.Input4:
                    extraData = new byte[4];// 1 byte for id, 3 bytes for Input4
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.ApicsList[1], extraData, index, 2);
                    break;
                case ProgrammableParameters.Input5:
                    extraData = new byte[4];// 1 byte for id, 3 bytes for Input5
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.ApicsList[2], extraData, index, 2);
                    break;
                case ProgrammableParameters.Output1:
                    extraData = new byte[7];// 1 byte for id, 6 bytes for output 1
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output1].IOInfluence, extraData, index, 1);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output1].ExternalAddress, extraData, index, 2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output1].IOFunction, extraData, index, 2);
                    break;
                case ProgrammableParameters.Output2:
                    extraData = new byte[7];// 1 byte for id, 6 bytes for output 2
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    if (newSettings.DevInfo.DeviceType == DeviceType.ModuLaserAdvancedDetector || newSettings.DevInfo.DeviceType == DeviceType.ModuLaserStandardDetector)
                    {
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output2].IOInfluence, extraData, index, 1);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output2].ExternalAddress, extraData, index, 2);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output2].IOFunction, extraData, index, 2);
                    }
                    else
                    {
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output2].IOInfluence, extraData, index, 1);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output2].ExternalAddress, extraData, index, 2);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output2].IOFunction, extraData, index, 2);
                    }

                    break;
                case ProgrammableParameters.Output3:
                    extraData = new byte[7];// 1 byte for id, 6 bytes for output 3
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    if (newSettings.DevInfo.DeviceType == DeviceType.ModuLaserAdvancedDetector || newSettings.DevInfo.DeviceType == DeviceType.ModuLaserStandardDetector)
                    {
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output3].IOInfluence, extraData, index, 1);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output3].ExternalAddress, extraData, index, 2);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output3].IOFunction, extraData, index, 2);
                    }
                    else
                    {
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output3].IOInfluence, extraData, index, 1);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output3].ExternalAddress, extraData, index, 2);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.OutputsList[(int)Outputs.Output3].IOFunction, extraData, index, 2);
                    }
                    break;
                case ProgrammableParameters.TcpIp:
                    extraData = new byte[30]; // 1 byte for Id, 18 bytes for IP, 2+4 bytes for port
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeIPAddressASCIIHexa(((MultisenseDisplaySettings)newSettingsAux).DevTCPIP.IpAddress, extraData, index);
                    index += ZensaVelEncodingTools.EncodeIPAddressASCIIHexa(((MultisenseDisplaySettings)newSettingsAux).DevTCPIP.NetMask, extraData, index);
                    index += ZensaVelEncodingTools.EncodeIPAddressASCIIHexa(((MultisenseDisplaySettings)newSettingsAux).DevTCPIP.Gateway, extraData, index);
                    index += ZensaVelEncodingTools.EncodeShortASCIIHexa((ushort)((MultisenseDisplaySettings)newSettingsAux).DevTCPIP.TCPPort, extraData, index, 4);
                    break;
                case ProgrammableParameters.Referencing:
                    extraData = new byte[9]; // 1 byte for Id, 8 bytes on message
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeBool(((MultisenseDetectorSettings)newSettingsAux).DevReference.ReferenceEnabled, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(((MultisenseDetectorSettings)newSettingsAux).DevReference.ReferenceDetector, extraData, index, 2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(((MultisenseDetectorSettings)newSettingsAux).DevReference.ReferenceLevel,extraData,index,2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(((MultisenseDetectorSettings)newSettingsAux).DevReference.ReferenceBackoff, extraData, index,2);
                    break;
            }
            return CreateMessage(StartChar.StandardPollV3, address, Command.PutFunction, extraData);
        }



        /// <summary>
        /// Builds a write of one programmable parameter. The id selects the layout and which part
        /// of newSettings is read. The settings object must be the concrete class each case casts
        /// to, such as MultisenseDetectorSettings, MultisenseDisplaySettings or
        /// CommandModuleSettings, or an InvalidCastException is thrown. Each layout begins with the
        /// two-character id, and each buffer is sized to the exact sum of its fields. An id with no
        /// case, or a Bus request for an unlisted type, leaves extraData null, and CreateMessage
        /// then fails on extraData.Length.
        /// </summary>
        private static byte[] CreateMultisensePutFunctionV324Poll(byte address, byte id, DeviceSettings newSettings, DeviceType type)
        {
            DeviceSettings newSettingsAux = newSettings;
            byte[] extraData = null;
            int index = 0;
            switch ((ProgrammableParameters)id)
            {
                case ProgrammableParameters.DeviceDetails:
                    // After the two-character id, 64 characters remain for the device text, which
                    // is encoded as a 16-character Unicode string.
                    extraData = new byte[66]; // 1 byte (id) + 65 bytes (deviceText in Unicode)
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeUnicodeString(newSettingsAux.DevInfo.DeviceText, extraData, index, 16);
                    break;
                case ProgrammableParameters.Input1:
                case ProgrammableParameters.Input2:
                    extraData = new byte[7];// 1 byte for id, 6 bytes for input1 or input2
                    // Input1 and Input2 share a layout. Subtracting Input1 turns the id into a
                    // list position, 0 for Input1 and 1 for Input2, which relies on the two enum
                    // values being consecutive.
                    int indexAux = id - (int)ProgrammableParameters.Input1;
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    // The type argument, not the settings' own device type, decides whether inputs
                    // are read as detector or display settings. Either way the fields are
                    // influence (1), external address (2) and function (2), so with the id the
                    // payload is 7 characters.
                    if (type == DeviceType.ModuLaserAdvancedDetector || type == DeviceType.ModuLaserStandardDetector)
                    {
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.InputsList[indexAux].IOInfluence, extraData, index, 1);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.InputsList[indexAux].ExternalAddress, extraData, index, 2);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.InputsList[indexAux].IOFunction, extraData, index, 2);
                    }
                    else
                    {

                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.InputsList[indexAux].IOInfluence, extraData, index, 1);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.InputsList[indexAux].ExternalAddress, extraData, index, 2);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.InputsList[indexAux].IOFunction, extraData, index, 2);
                    }

                    break;
                case ProgrammableParameters.Input3:
                case ProgrammableParameters.Input4:
                case ProgrammableParameters.Input5:
                    extraData = new byte[4];// 1 byte for id, 3 bytes for Input3, 4 or 5
                    // Input3 to Input5 map to positions 0 to 2 of ApicsList in the same way, and
                    // each is written as two hex characters after the id.
                    int indexAux2 = id - (int)ProgrammableParameters.Input3;
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.ApicsList[indexAux2], extraData, index, 2);
                    break;
                case ProgrammableParameters.Output1:
                case ProgrammableParameters.Output2:
                case ProgrammableParameters.Output3:
                    extraData = new byte[7];// 1 byte for id, 6 bytes for output 1,2 or 3
                    // Outputs use the same subtraction, giving positions 0 to 2 of OutputsList,
                    // with the same influence, external-address and function fields as the inputs.
                    int indexAux3 = id - (int)ProgrammableParameters.Output1;
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    if (type == DeviceType.ModuLaserAdvancedDetector || type == DeviceType.ModuLaserStandardDetector)
                    {
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.OutputsList[indexAux3].IOInfluence, extraData, index, 1);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.OutputsList[indexAux3].ExternalAddress, extraData, index, 2);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDetectorSettings)newSettingsAux).DevInputOutput.OutputsList[indexAux3].IOFunction, extraData, index, 2);
                    }
                    else
                    {
                     
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.OutputsList[indexAux3].IOInfluence, extraData, index, 1);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.OutputsList[indexAux3].ExternalAddress, extraData, index, 2);
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevInputOutput.OutputsList[indexAux3].IOFunction, extraData, index, 2);
                    }

                    break;
                case ProgrammableParameters.MatrixScan:
                    // Layout: id (2), enable flag (1), base address (2), then the link matrix at
                    // two characters per entry in the remaining 28 characters.
                    extraData = new byte[33]; // 1 byte for Id + 1 byte for MatrixEnable + 1 byte for Base Address + 30 bytes for Matrix links
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeBool(((CommandModuleSettings)newSettingsAux).DevMatrixScan.MatrixEnable, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(((CommandModuleSettings)newSettingsAux).DevMatrixScan.BaseAddress, extraData, index, 2);
                    index += ZensaVelEncodingTools.EncodeByteArrayASCIIHexa(((CommandModuleSettings)newSettingsAux).DevMatrixScan.LinkMatrix, extraData, index, 2);
                    break;
                case ProgrammableParameters.TcpIp:
                    extraData = new byte[30]; // 1 byte for Id, 18 bytes for IP, 2+4 bytes for port
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    // A null IP address, netmask or gateway is replaced by the loopback address,
                    // so each of the three fields still fills its fixed width. The payload is the
                    // id (2), three addresses of eight characters each and the port (4), 30 in
                    // all.
                    if(((MultisenseDisplaySettings)newSettingsAux).DevTCPIP.IpAddress != null)
                        index += ZensaVelEncodingTools.EncodeIPAddressASCIIHexa(((MultisenseDisplaySettings)newSettingsAux).DevTCPIP.IpAddress, extraData, index);
                    else
                        index += ZensaVelEncodingTools.EncodeIPAddressASCIIHexa(new IPAddress(new byte[] { 127, 0, 0, 1 }), extraData, index);
                    if (((MultisenseDisplaySettings)newSettingsAux).DevTCPIP.NetMask != null)
                        index += ZensaVelEncodingTools.EncodeIPAddressASCIIHexa(((MultisenseDisplaySettings)newSettingsAux).DevTCPIP.NetMask, extraData, index);
                    else
                        index += ZensaVelEncodingTools.EncodeIPAddressASCIIHexa(new IPAddress(new byte[] { 127, 0, 0, 1 }), extraData, index);
                    if (((MultisenseDisplaySettings)newSettingsAux).DevTCPIP.Gateway != null)
                        index += ZensaVelEncodingTools.EncodeIPAddressASCIIHexa(((MultisenseDisplaySettings)newSettingsAux).DevTCPIP.Gateway, extraData, index);
                    else
                        index += ZensaVelEncodingTools.EncodeIPAddressASCIIHexa(new IPAddress(new byte[] { 127, 0, 0, 1 }), extraData, index);

                    // The port is cast to ushort and written as four hex characters.
                    index += ZensaVelEncodingTools.EncodeShortASCIIHexa((ushort)((MultisenseDisplaySettings)newSettingsAux).DevTCPIP.TCPPort, extraData, index, 4);
                    break;
                case ProgrammableParameters.Bms:
                    // Protocol and channel take one character each after the id.
                    extraData = new byte[4];// 1 byte for Id, 1 byte for Protocol + 1 byte for Channel
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevBMS.Protocol, extraData, index, 1);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevBMS.Channel, extraData, index, 1);
                    break;
                 // The Bus layout depends on the type argument. ModuLaserCMD writes the looped-bus
                 // flag, a three-character poll timeout and three more flags, nine characters in
                 // all. ModuLaserMIN and ModuLaserSTD write only the SN+ looped-bus flag after the
                 // id, three characters in all.
                 case ProgrammableParameters.Bus:
                    if (type == DeviceType.ModuLaserCMD)
                    {
                        extraData = new byte[9];// 1 byte for id, 1 byte for looped bus, 2 Poll Timeout, 2 Legacy, 2 Secondary Command Module, 1 patner Looped Bus
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                        index += ZensaVelEncodingTools.EncodeBool(((DeviceBusSetupMultisenseCMD)((MultisenseDisplaySettings)newSettingsAux).DevBusSetup).LoopedBus, extraData, index);
                        index += ZensaVelEncodingTools.EncodeShortASCIIHexa((ushort)((DeviceBusSetupMultisenseCMD)((MultisenseDisplaySettings)newSettingsAux).DevBusSetup).PollTimeout, extraData, index, 3);
                        index += ZensaVelEncodingTools.EncodeBool(((DeviceBusSetupMultisenseCMD)((MultisenseDisplaySettings)newSettingsAux).DevBusSetup).LegacyTimeSync, extraData, index);
                        index += ZensaVelEncodingTools.EncodeBool(((DeviceBusSetupMultisenseCMD)((MultisenseDisplaySettings)newSettingsAux).DevBusSetup).SecondaryCM, extraData, index);
                        index += ZensaVelEncodingTools.EncodeBool(((DeviceBusSetupMultisenseCMD)((MultisenseDisplaySettings)newSettingsAux).DevBusSetup).SNPlusLoopedBus, extraData, index);
                    }
                    else if (type == DeviceType.ModuLaserMIN || type == DeviceType.ModuLaserSTD)
                    {
                        extraData = new byte[3];// 1 byte for id, 1 byte for SN+ loobed bus, 1 byte byte for Type (detector/display)
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                        index += ZensaVelEncodingTools.EncodeBool(((DeviceBusSetupMultisenseDisplay)((MultisenseDisplaySettings)newSettingsAux).DevBusSetup).SNPlusLoopedBus, extraData, index);
                    }
                    break;
                case ProgrammableParameters.DayNight:
                    // Day start and night start follow the id, two hex characters each.
                    extraData = new byte[6];// 1 byte for Id, 1 byte for day start, 1 byte for night start
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(((MultisenseDetectorSettings)newSettingsAux).DevDayNight.DayStart, extraData, index, 2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(((MultisenseDetectorSettings)newSettingsAux).DevDayNight.NightStart, extraData, index, 2);
                    break;
                case ProgrammableParameters.EmailAccount1:
                case ProgrammableParameters.EmailAccount2:
                case ProgrammableParameters.EmailAccount3:
                case ProgrammableParameters.EmailAccount4:
                    extraData = new byte[54]; // 1 byte for Id, 48 bytes for dest account + 1 byte for each priority
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    // Subtracting EmailAccount1 gives the account position 0 to 3. The destination
                    // address fills 48 characters, followed by four one-character flags for alarm,
                    // fault, warning and information, 54 in all.
                    int accountIndex = id - (int)ProgrammableParameters.EmailAccount1;//0-3
                    index += ZensaVelEncodingTools.EncodeASCIIText(((MultisenseDisplaySettings)newSettingsAux).DevEmail.Account[accountIndex].DestinationAddress, extraData, index, 48);
                    index += ZensaVelEncodingTools.EncodeBool(((MultisenseDisplaySettings)newSettingsAux).DevEmail.Account[accountIndex].Alarm, extraData, index);
                    index += ZensaVelEncodingTools.EncodeBool(((MultisenseDisplaySettings)newSettingsAux).DevEmail.Account[accountIndex].Fault, extraData, index);
                    index += ZensaVelEncodingTools.EncodeBool(((MultisenseDisplaySettings)newSettingsAux).DevEmail.Account[accountIndex].Warning, extraData, index);
                    index += ZensaVelEncodingTools.EncodeBool(((MultisenseDisplaySettings)newSettingsAux).DevEmail.Account[accountIndex].Information, extraData, index);
                    break;
                case ProgrammableParameters.EmailServer:
                    // Layout: id (2), server IP address (8) and source address text (48), 58 in
                    // all.
                    extraData = new byte[58]; // 1 byte for Id, 4 bytes for IP, 48 bytes for source account
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeIPAddressASCIIHexa(((MultisenseDisplaySettings)newSettingsAux).DevEmail.Server.IpServer, extraData, index);
                    index += ZensaVelEncodingTools.EncodeASCIIText(((MultisenseDisplaySettings)newSettingsAux).DevEmail.Server.SourceAddress, extraData, index,48);    
                    break;
                case ProgrammableParameters.Localization:
                    // Fields follow the id in this order: language (2), units (1), date format
                    // (1), time format (1) and daylight saving (1).
                    extraData = new byte[8];// 1 byte for Id, 1 byte for time format+ 1 byte for date format + 2 3 bytes for temperature + 2 bytes for language + 1 byte for daylightsaving
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevLocalization.Language, extraData, index, 2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevLocalization.Units, extraData, index, 1);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevLocalization.DateFormat, extraData, index, 1);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevLocalization.TimeFormat, extraData, index, 1);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevLocalization.DayLightSaving, extraData, index, 1);
                    break;
                case ProgrammableParameters.ScreenProperties:
                    // Fields after the id: brightness (2), soft key (1), timeout (2), power-save
                    // flag (1) and backlight (1).
                    extraData = new byte[9];// 1 byte for Id + 2 byte brightness + 1 byte for softKey/ + 2 bytes for timeout +1 byte for power save + 1 byte for backlight
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevScreenProps.Brightness, extraData, index, 2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevScreenProps.SoftKey, extraData, index, 1);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevScreenProps.Timeout, extraData, index, 2);
                    index += ZensaVelEncodingTools.EncodeBool(((MultisenseDisplaySettings)newSettingsAux).DevScreenProps.PowerSave, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)((MultisenseDisplaySettings)newSettingsAux).DevScreenProps.Backlight, extraData, index, 1);
                    break;
                case ProgrammableParameters.Referencing:
                    // Fields after the id: the reference-enabled flag (1), then reference
                    // detector, level and backoff at two characters each.
                    extraData = new byte[9]; // 1 byte for Id, 8 bytes on message
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeBool(((MultisenseDetectorSettings)newSettingsAux).DevReference.ReferenceEnabled, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(((MultisenseDetectorSettings)newSettingsAux).DevReference.ReferenceDetector, extraData, index, 2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(((MultisenseDetectorSettings)newSettingsAux).DevReference.ReferenceLevel,extraData,index, 2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(((MultisenseDetectorSettings)newSettingsAux).DevReference.ReferenceBackoff,extraData,index, 2);
                    break;
                case ProgrammableParameters.LatchingStatus:
                    // Detectors send two flags, latching faults then latching alarms. Other types
                    // send only the latching-faults flag, so the payload is four or three
                    // characters.
                    if (type == DeviceType.ModuLaserAdvancedDetector || type == DeviceType.ModuLaserStandardDetector)
                    {
                        extraData = new byte[4]; // 1 byte for Id, 2 bytes on message
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                        index += ZensaVelEncodingTools.EncodeBool(((DeviceActionsMultisenseDetector)newSettingsAux.DevActions).LatchingFaults, extraData, index);
                        index += ZensaVelEncodingTools.EncodeBool(((DeviceActionsMultisenseDetector)newSettingsAux.DevActions).LatchingAlarms,extraData,index);
                    }
                    else
                    {
                        extraData = new byte[3]; // 1 byte for Id, 1 byte on message
                        index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                        index += ZensaVelEncodingTools.EncodeBool(((DeviceActionsMultisenseDisplay)newSettingsAux.DevActions).LatchingFaults, extraData, index);
                    }
                    
                    break;
                case ProgrammableParameters.ProgrammedIsolate:
                    // The programmed-isolate value follows the id as two hex characters.
                    extraData = new byte[4]; // 1 byte for Id, 1 byte on message
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(((DeviceActionsMultisenseDisplay)newSettingsAux.DevActions).ProgrammedIsolate, extraData, index,2);
                    break;
                case ProgrammableParameters.Passwords:
                    // Three four-character access codes follow the id. A null code is replaced by
                    // a fixed four-character default, so the payload always stays 14 characters
                    // long.
                    DeviceMultisensePasswords pass = (DeviceMultisensePasswords)((MultisenseDisplaySettings)newSettingsAux).DevPasswords;
                    extraData = new byte[14]; // 1 byte for Id, 3x4 bytes for passwords
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    if (pass.AccessCode2 != null)
                        index += ZensaVelEncodingTools.EncodeASCIIText(pass.AccessCode2, extraData, index, 4);
                    else
                        index += ZensaVelEncodingTools.EncodeASCIIText("2222", extraData, index, 4);
                    if (pass.AccessCode3 != null)
                        index += ZensaVelEncodingTools.EncodeASCIIText(pass.AccessCode3, extraData, index, 4);
                    else
                        index += ZensaVelEncodingTools.EncodeASCIIText("3333", extraData, index, 4);
                    if (pass.AccessCode4 != null)
                        index += ZensaVelEncodingTools.EncodeASCIIText(pass.AccessCode4, extraData, index, 4);
                    else
                        index += ZensaVelEncodingTools.EncodeASCIIText("4444", extraData, index, 4);
                    break;
                case ProgrammableParameters.ChartRecordRate:
                    DeviceMiscellaneousMultisense m = (DeviceMiscellaneousMultisense)((MultisenseDetectorSettings)newSettingsAux).DevMiscellaneous;
                    // The recording rate is written as a single hex character after the id.
                    extraData = new byte[3]; // 1 byte for Id, 2 bytes for Rate
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)m.ChartRecordingRate, extraData, index,1);
                    break;
                case ProgrammableParameters.Flow:
                    DeviceFlowMultisense f = (DeviceFlowMultisense)((MultisenseDetectorSettings)newSettingsAux).DevFlow;
                    // Only the first entry of FlowRate supplies the high and low limits. They are
                    // followed by the aspirator speed (2) and the power-save flag (1), nine
                    // characters in all.
                    extraData = new byte[9]; // 1 byte for Id, 8 bytes for flow data
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(f.FlowRate[0].FlowHighLimit, extraData, index,2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(f.FlowRate[0].FlowLowLimit, extraData, index,2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(f.AspiratorSpeed, extraData, index,2);
                    index += ZensaVelEncodingTools.EncodeBool(f.PowerSave, extraData, index);
                    break;
                case ProgrammableParameters.Classifire:
                    DeviceLevelsMultisense l = (DeviceLevelsMultisense)((MultisenseDetectorSettings)newSettingsAux).DevLevels;
                    // Fields after the id: auto fast-learn enable (1), demo mode (1), override (2)
                    // and LDD enable (1).
                    extraData = new byte[7]; // 1 byte for id, 1 byte for classifire enable + 1 byte for demo mode + 2 bytes for classifire override + 1 byte for ldd
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeBool(l.AutoFastLearnEnable, extraData, index);
                    index += ZensaVelEncodingTools.EncodeBool(l.DemoMode, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(l.ClassifireOverride, extraData, index,2);
                    index += ZensaVelEncodingTools.EncodeBool(l.LddEnable, extraData, index);
                    break;
                case ProgrammableParameters.AlarmDelays:
                    var ld = (DeviceLevelsMultisense)((MultisenseDetectorSettings)newSettingsAux).DevLevels;
                    // Delays are written in the order Fire2, Fire1, PreAlarm and Aux, two
                    // characters each, followed by the delay-override flag.
                    extraData = new byte[11]; // 1 byte for id, 2 bytes for each alarm level + 1 for delay override
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(ld.Fire2Delay, extraData, index,2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(ld.Fire1Delay, extraData, index,2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(ld.PreAlarmDelay, extraData, index,2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(ld.AuxDelay,extraData,index, 2);
                    index += ZensaVelEncodingTools.EncodeBool(ld.DelayOverride,extraData,index);
                    break;
                case ProgrammableParameters.AlarmLevels:
                    var la = (DeviceLevelsMultisense)((MultisenseDetectorSettings)newSettingsAux).DevLevels;
                    extraData = new byte[14]; // 1 byte for id + 2x2 bytes for fire 2 + 8x1 bytes for the rest
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(id, extraData, index);
                    // Fire2Level is scaled by 100 and sent as four hex characters, so a Fire2Level
                    // of 2.5 travels as 250. The remaining levels take two characters each,
                    // followed by the one-character alarm factor and the cascading flag.
                    index += ZensaVelEncodingTools.EncodeShortASCIIHexa((ushort)(la.Fire2Level* 100),extraData, index,4);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(la.Fire1Level, extraData, index,2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(la.PreAlarmLevel, extraData, index,2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(la.AuxLevel, extraData, index,2);
                    index += ZensaVelEncodingTools.EncodeByteASCIIHexa(la.AlarmFactor,extraData,index, 1);
                    index += ZensaVelEncodingTools.EncodeBool(la.CascadingAlarms, extraData, index);
                    break;
            }
            // Every programmable write is framed as PutFunction with the V3 start character, to
            // the caller's address.
            return CreateMessage(StartChar.StandardPollV3, address, Command.PutFunction, extraData);
        }

        /// <summary>
        /// Create a MultiSense configuration session poll
        /// </summary>
        /// <param name="address"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static byte[] CreateConfigurationSessionPoll(byte address, ConfigurationSessionOperation id)
        {
            // The session operation is a single ASCII hex character.
            byte[] extraData = new byte[1];
            ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)id, extraData, 0, 1);
            return CreateMessage(StartChar.StandardPollV3, address, Command.ConfigurationSession, extraData);
        }
        /// <summary>
        /// Create Multisense Execute Operation message
        /// </summary>
        /// <param name="address"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static byte[] CreateExecuteOperationPoll(byte address, ExecuteOperationID id)
        {
            byte[] extraData;

            int index = 0;
            extraData = new byte[2];
            // The operation id fills two characters.
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)id, extraData, index);

            return CreateMessage(StartChar.StandardPollV3, address, Command.ExecuteOperation, extraData);
        }
        /// <summary>
        /// Create a MultiSense get date time message
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static byte[] CreateGetMultisenseDateTimePoll(byte address)
        {
            // Date-and-time read with an empty payload.
            return CreateMessage(StartChar.StandardPollV3, address, Command.GetDateTime, new byte[] { });
        }
        /// <summary>
        /// Create a MultiSense set dateTime poll
        /// </summary>
        /// <param name="newTime"></param>
        /// <returns></returns>
        public static byte[] CreateSetDateTimePoll(DeviceTime newTime)
        {          
            byte[] extraData;
            int index = 0;
            extraData = new byte[13];
            // Thirteen characters: a leading constant 1 (one character), day (2), month (1), year
            // (3), then hours, minutes and seconds (2 each). One character holds a month because
            // 12 is below 16, and three hold the year because three hex digits reach 4095.
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa(1, extraData, index, 1);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)newTime.Day, extraData, index,2);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)newTime.Month, extraData, index,1);
            index += ZensaVelEncodingTools.EncodeShortASCIIHexa(newTime.Year, extraData, index, 3);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)newTime.Hours, extraData, index, 2);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)newTime.Minutes, extraData, index, 2);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)newTime.Seconds, extraData, index, 2);

            // Always sent to the Temporary address, since the method takes no address parameter.
            return CreateMessage(StartChar.StandardPollV3, (byte)DeviceAddress.Temporary, Command.SetDateTime, extraData);
        }
        /// <summary>
        /// Create a Multisense Read Network Maps poll
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static byte[] CreateReadNetworkMapsPoll(byte address)
        {
            // Network-map read with an empty payload.
            return CreateMessage(StartChar.StandardPollV3, address, Command.ReadNetworkMaps, new byte[] { });
        }
        /// <summary>
        /// Create a Multiense Programed isolate poll
        /// </summary>
        /// <param name="address"></param>
        /// <param name="programmedIsolate"></param>
        /// <returns></returns>
        public static byte[] CreateProgrammedIsolatePoll(byte address, bool programmedIsolate)
        {
            byte[] extraData;
            int index = 0;
            extraData = new byte[1];
            // The flag is written as a single character.
            index += ZensaVelEncodingTools.EncodeBool(programmedIsolate, extraData, index);

            return CreateMessage(StartChar.StandardPollV3, address, Command.ProgrammedIsolate, extraData);
        }
        /// <summary>
        /// Create a Multisense upgrade file poll
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fileID"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        public static byte[] CreateUpgradeFilePoll(byte address, FileID fileID, bool start)
        {
            byte[] extraData;
            int index = 0;
            // File id (2) and start flag (1).
            extraData = new byte[3];
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)fileID, extraData, index, 2);
            index += ZensaVelEncodingTools.EncodeBool(start, extraData, index);
            return CreateMessage(StartChar.StandardPollV3, address, Command.UpgradeFile, extraData);
        }
        /// <summary>
        /// Create a Multisense upgrade file response
        /// </summary>
        /// <param name="address"></param>
        /// <param name="upgradeStatus"></param>
        /// <param name="progress"></param>
        /// <param name="upgradeError"></param>
        /// <returns></returns>
        public static byte[] CreateUpgradeFileResponse(byte address, UpgradeStatusCode upgradeStatus, int progress = 0, UpgradeErrorCode upgradeError = UpgradeErrorCode.None)
        {
            byte[] extraData;
            int index = 0;
            extraData = new byte[9];
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)upgradeStatus, extraData, index,1);
            // The status decides the eight-character detail field after the one-character status.
            // It carries the progress while in progress, the error code on failure and zero on
            // success. Any other status leaves those eight bytes at zero.
            switch (upgradeStatus)
            {
                case UpgradeStatusCode.InProgress:
                    index += ZensaVelEncodingTools.EncodeIntASCIIHexa(progress, extraData, index, 8);
                    break;
                case UpgradeStatusCode.Failed:
                    index += ZensaVelEncodingTools.EncodeIntASCIIHexa((int)upgradeError, extraData, index, 8);
                    break;
                case UpgradeStatusCode.Success:
                    index += ZensaVelEncodingTools.EncodeIntASCIIHexa(0, extraData, index, 8);
                    break;
            }
            return CreateMessage(StartChar.StandardResponseV3, address, Command.UpgradeFile, extraData);
        }
        /// <summary>
        /// Create a Multisense wait file processed poll
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fileID"></param>
        /// <returns></returns>
        public static byte[] CreateWaitFileProcessedPoll(byte address, FileID fileID)
        {
            // Carries only the file id.
            byte[] extraData;
            int index = 0;
            extraData = new byte[2];
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)fileID, extraData, index, 2);
            return CreateMessage(StartChar.StandardPollV3, address, Command.WaitFileProcessed, extraData);
        }
        /// <summary>
        /// Create a Multisense wait file processed response
        /// </summary>
        /// <param name="address"></param>
        /// <param name="result"></param>
        /// <param name="fileError"></param>
        /// <returns></returns>
        public static byte[] CreateWaitFileProcessedResponse(byte address, bool result, FileErrorCode fileError = FileErrorCode.None)
        {
            byte[] extraData;
            int index = 0;
            bool success=result;
            // Success sends only the one-character result flag. Failure adds the file error as two
            // hex characters, so the payload is one or three characters.
            if (success)
            {
                extraData = new byte[1];
                index += ZensaVelEncodingTools.EncodeBool(result, extraData, index);
            }
            else
            {
                extraData = new byte[3];
                index += ZensaVelEncodingTools.EncodeBool(result, extraData, index);
                index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)fileError, extraData, index,2);
            }
            return CreateMessage(StartChar.StandardResponseV3, address, Command.WaitFileProcessed, extraData);
        }
        /// <summary>
        /// Create a MultiSense  write file segment0 poll 
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fileID"></param>
        /// <param name="numSegments"></param>
        /// <param name="fileLength"></param>
        /// <param name="fileFormat"></param>
        /// <returns></returns>
        public static byte[] CreateWriteFileSegment0Poll(byte address, FileID fileID, int numSegments, int fileLength, byte fileFormat=0)
        {
            // Version340 has its own segment-0 layout here, unlike the other file builders, where
            // it shares the short form. Version341 and Unknown use the long form, the remaining
            // listed versions use the short one, and any other value throws.
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Version340:
                    return CreateWriteFileSegment0Poll340(address, fileID, numSegments, fileLength, fileFormat);
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    return CreateWriteFileSegment0Poll341(address, fileID, numSegments, fileLength, fileFormat);
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                    return CreateWriteFileSegment0Poll32XAnd33X(address, fileID, (ushort)numSegments, fileLength, fileFormat);
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        /// <summary>
        /// 24 characters: file id (2), segment 0 in four characters, segment count (8), file length
        /// (8) and format (2).
        /// </summary>
        private static byte[] CreateWriteFileSegment0Poll340(byte address, FileID fileID, int numSegments, int fileLength, byte fileFormat = 0)
        {
            byte[] extraData;
            int index = 0;
            extraData = new byte[24];
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)fileID, extraData, index, 2);
            index += ZensaVelEncodingTools.EncodeShortASCIIHexa((ushort)0, extraData, index, 4);
            index += ZensaVelEncodingTools.EncodeIntASCIIHexa(numSegments, extraData, index, 8);
            index += ZensaVelEncodingTools.EncodeIntASCIIHexa(fileLength, extraData, index, 8);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa(fileFormat, extraData, index, 2);
            return CreateMessage(StartChar.StandardPollV3, address, Command.WriteFile, extraData);
        }

        /// <summary>
        /// 28 characters: the segment-0 field grows to eight characters, and the rest is as in the
        /// Version340 form.
        /// </summary>
        private static byte[] CreateWriteFileSegment0Poll341(byte address, FileID fileID, int numSegments, int fileLength, byte fileFormat = 0)
        {
            byte[] extraData;
            int index = 0;
            extraData = new byte[28];
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)fileID, extraData, index, 2);
            index += ZensaVelEncodingTools.EncodeLongASCIIHexa(0, extraData, index, 8);
            index += ZensaVelEncodingTools.EncodeIntASCIIHexa(numSegments, extraData, index, 8);
            index += ZensaVelEncodingTools.EncodeIntASCIIHexa(fileLength, extraData, index, 8);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa(fileFormat, extraData, index, 2);
            return CreateMessage(StartChar.StandardPollV3, address, Command.WriteFile, extraData);
        }

        /// <summary>
        /// 20 characters, with segment 0 and the segment count both in four characters. numSegments
        /// arrives already cast to ushort, so counts above 65535 wrap.
        /// </summary>
        private static byte[] CreateWriteFileSegment0Poll32XAnd33X(byte address, FileID fileID, ushort numSegments, int fileLength, byte fileFormat = 0)
        {
            byte[] extraData;
            int index = 0;
            extraData = new byte[20];
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)fileID, extraData, index, 2);
            index += ZensaVelEncodingTools.EncodeShortASCIIHexa((ushort)0, extraData, index, 4);
            index += ZensaVelEncodingTools.EncodeShortASCIIHexa(numSegments, extraData, index, 4);
            index += ZensaVelEncodingTools.EncodeIntASCIIHexa(fileLength, extraData, index, 8);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa(fileFormat, extraData, index, 2);
            return CreateMessage(StartChar.StandardPollV3, address, Command.WriteFile, extraData);
        }
        /// <summary>
        /// Create a MultiSense write file segment n poll
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fileID"></param>
        /// <param name="segmentID"></param>
        /// <param name="fileSegmentBytes"></param>
        /// <returns></returns>
        public static byte[] CreateWriteFileSegmentNPoll(byte address, FileID fileID, uint segmentID, byte[] fileSegmentBytes)
        {
            // Segment N uses the same split as segment reads. Version341 and Unknown take the
            // eight-character segment id, and the others take the four-character one after a
            // ushort cast that wraps ids above 65535.
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    return CreateWriteFileSegmentNPoll341(address, fileID, segmentID, fileSegmentBytes);
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                case ZensaVelVersion.Version340:
                    return CreateWriteFileSegmentNPoll33XAnd32X(address, fileID, (ushort)segmentID, fileSegmentBytes);
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        private static byte[] CreateWriteFileSegmentNPoll33XAnd32X(byte address, FileID fileID, ushort segmentID, byte[] fileSegmentBytes)
        {
            byte[] extraData;
            int index = 0;
            // Each data byte becomes two hex characters after the six-character header, so a
            // 128-byte segment gives a 262-character payload and a 271-byte frame.
            extraData = new byte[2 * fileSegmentBytes.Length + 6];
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)fileID, extraData, index, 2);
            index += ZensaVelEncodingTools.EncodeShortASCIIHexa(segmentID, extraData, index, 4);
            foreach (byte data in fileSegmentBytes)
            {
                index += ZensaVelEncodingTools.EncodeByteASCIIHexa(data, extraData, index, 2);
            }

            return CreateMessage(StartChar.StandardPollV3, address, Command.WriteFile, extraData);
        }

        private static byte[] CreateWriteFileSegmentNPoll341(byte address, FileID fileID, uint segmentID, byte[] fileSegmentBytes)
        {
            byte[] extraData;
            int index = 0;
            // Same as the short form but with an eight-character segment id, so 128 data bytes
            // give a 266-character payload.
            extraData = new byte[2 * fileSegmentBytes.Length + 10];
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)fileID, extraData, index, 2);
            index += ZensaVelEncodingTools.EncodeLongASCIIHexa(segmentID, extraData, index, 8);
            foreach (byte data in fileSegmentBytes)
            {
                index += ZensaVelEncodingTools.EncodeByteASCIIHexa(data, extraData, index, 2);
            }

            return CreateMessage(StartChar.StandardPollV3, address, Command.WriteFile, extraData);
        }
        /// <summary>
        /// Create a poll to cancel an ongoing transmission
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fileID"></param>
        /// <returns></returns>
        public static byte[] CreateWriteFileCancelTxPoll(byte address, FileID fileID)
        {
            // Cancelling uses the same version split as the segment writes.
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    return CreateWriteFileCancelTxPoll341(address, fileID);
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                case ZensaVelVersion.Version340:
                    return CreateWriteFileCancelTxPoll33XAnd32X(address, fileID);
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        private static byte[] CreateWriteFileCancelTxPoll33XAnd32X(byte address, FileID fileID)
        {
            byte[] extraData;
            int index = 0;
            extraData = new byte[6];
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)fileID, extraData, index, 2);
            // The all-ones segment id, 0xFFFF in the short form, marks the cancel request in place
            // of a real segment number.
            index += ZensaVelEncodingTools.EncodeShortASCIIHexa(0xFFFF, extraData, index, 4);

            return CreateMessage(StartChar.StandardPollV3, address, Command.WriteFile, extraData);
        }

        private static byte[] CreateWriteFileCancelTxPoll341(byte address, FileID fileID)
        {
            byte[] extraData;
            int index = 0;
            extraData = new byte[10];
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)fileID, extraData, index, 2);
            // The long form uses 0xFFFFFFFF in eight characters as the cancel marker.
            index += ZensaVelEncodingTools.EncodeLongASCIIHexa(0xFFFFFFFF, extraData, index, 8);

            return CreateMessage(StartChar.StandardPollV3, address, Command.WriteFile, extraData);
        }
        /// <summary>
        /// Create a MultiSense writefile response
        /// </summary>
        /// <param name="address"></param>
        /// <param name="operationResult"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public static byte[] CreateWriteFileResponse(byte address, bool operationResult, FileErrorCode error = FileErrorCode.None)
        {
            byte[] extraData;
            int index = 0;
            bool success=operationResult;

            // Same shape as the wait-file reply: the result flag alone on success, and the flag
            // plus a two-character error on failure.
            if (success)
            {
                extraData = new byte[1];
                index += ZensaVelEncodingTools.EncodeBool(operationResult, extraData, index);
            }
            else
            {
                extraData = new byte[3];
                index += ZensaVelEncodingTools.EncodeBool(operationResult, extraData, index);
                index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)error, extraData, index,2);
            }
            return CreateMessage(StartChar.StandardResponseV3, address, Command.WriteFile, extraData);
        }
        /// <summary>
        /// Create a MultiSense network status poll
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static byte[] CreateGetNetworkStatusFlagsPoll(byte address)
        {
            byte[] extraData;
            int index = 0;
            // The payload is a fixed 0 in two characters.
            extraData = new byte[2];
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa(0, extraData, index, 2);

            return CreateMessage(StartChar.StandardPollV3, address, Command.NetworkStatus, extraData);
        }
        /// <summary>
        /// Create a MultiSense network status response
        /// </summary>
        /// <param name="address"></param>
        /// <param name="alarmFlags"></param>
        /// <param name="faultFlags"></param>
        /// <param name="warningFlags"></param>
        /// <param name="setupFlags"></param>
        /// <returns></returns>
        public static byte[] CreateGetNetworkStatusFlagsResponse(byte address, AlarmFlags alarmFlags, FaultFlags faultFlags, WarningFlags warningFlags, SetupFlags setupFlags)
        {
            byte[] extraData;
            int index = 0;
            // 22 characters: alarm flags (2), fault flags (10), warning flags (8) and setup flags
            // (2).
            extraData = new byte[22];
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)alarmFlags, extraData, index, 2);
            // Fault flags are widened to long and written in ten characters, the widest field in
            // this reply.
            index += ZensaVelEncodingTools.EncodeLongASCIIHexa((long)faultFlags, extraData, index, 10);
            index += ZensaVelEncodingTools.EncodeIntASCIIHexa((int)warningFlags, extraData, index, 8);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)setupFlags, extraData, index, 2);

            return CreateMessage(StartChar.StandardResponseV3, address, Command.NetworkStatus, extraData);
        }
        /// <summary>
        /// Create a MultiSense status flag poll
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static byte[] CreateGetStatusFlagsPoll(byte address)
        {
            // Status-flag read with an empty payload.
            byte[] extraData = new byte[0];

            return CreateMessage(StartChar.StandardPollV3, address, Command.GetStatusFlags, extraData);
        }
        /// <summary>
        /// Create a MultiSense status flag response
        /// </summary>
        /// <param name="address"></param>
        /// <param name="alarmFlags"></param>
        /// <param name="faultFlags"></param>
        /// <param name="warningFlags"></param>
        /// <param name="setupFlags"></param>
        /// <returns></returns>
        public static byte[] CreateGetStatusFlagsResponse(byte address, AlarmFlags alarmFlags, FaultFlags faultFlags, WarningFlags warningFlags, SetupFlags setupFlags)
        {
            byte[] extraData;
            int index = 0;
            // Same 22-character layout as the network status response, framed under the
            // GetStatusFlags command.
            extraData = new byte[22];
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)alarmFlags, extraData, index, 2);
            index += ZensaVelEncodingTools.EncodeLongASCIIHexa((long)faultFlags, extraData, index, 10);
            index += ZensaVelEncodingTools.EncodeIntASCIIHexa((int)warningFlags, extraData, index, 8);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)setupFlags, extraData, index, 2);

            return CreateMessage(StartChar.StandardResponseV3, address, Command.GetStatusFlags, extraData);
        }
        #endregion
    }
}
