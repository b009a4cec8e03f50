/*
 * Builds a labelled tree of FieldTreeNode objects from a BusMessageInfo and returns it as a
 * one-element collection for a tree view. Convert first chooses between the wrapped form and the
 * bare ZensaVel form. For the wrapped form it lays out the header, the command-specific data and
 * the CRC, and any embedded ZensaVel message is passed on with offset 3. Both forms meet in
 * BuildZensaVelMessageNode. That method adds the framing fields and calls
 * BuildZensaVelExtraDataNode, which switches on the start character and then on the command byte
 * to reach one builder per message kind. Each builder returns its subtree through an out
 * parameter, with child positions counted from startIndex and offset passed through unchanged.
 * Every label goes through Translator, and the version checks read the static
 * ZensaVel.ZensaVelProtocol.ZensaVelProtocolVersion at the moment of conversion.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;
using RemoteSW.Languages;

using RemoteSW.ViewModels;

#pragma warning disable

namespace RemoteSW.Views
{
    /// <summary>
    /// One-way converter from a BusMessageInfo to an ObservableCollection of FieldTreeNode, with
    /// the types declared through ValueConversion. Apart from Translator it keeps no state between
    /// calls: every builder creates new nodes and local counters on each conversion.
    /// </summary>
    [ValueConversion(typeof(BusMessageInfo), typeof(ObservableCollection<FieldTreeNode>))]
    public class BusMessageToFieldTreeConverter : IValueConverter
    {

        #region Members

        /// <summary>
        /// Localisation lookup used through its string indexer for nearly every label and many
        /// values. It has no default, so it must be set before any BusMessageInfo is converted;
        /// with it null, the first indexer access throws a NullReferenceException. Input that is
        /// not a BusMessageInfo never touches it.
        /// </summary>
        public ITranslator Translator { get; set; }

        #endregion

        #region Methods

        #region IValueConverter

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>        
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The as cast turns null, or any value of another type, into a null info. In that case
            // no tree is built and the returned collection holds a single null element rather than
            // being empty.
            BusMessageInfo info = value as BusMessageInfo;
            FieldTreeNode fieldsTree = null;
            if (info != null)
            {
                // IsMultiSenseMessage decides which byte array is read: PCIMessageBytes for the
                // wrapped form, ZensaVelMessageBytes for the bare one. Only one of the two is read
                // for a given message.
                if (info.IsMultiSenseMessage) // MultiSense Message
                {
                    byte[] pciMessage = info.PCIMessageBytes;
                    // Validation comes before any decoding. A message that fails becomes a single
                    // BV_INVALID_PCI leaf spanning the whole length, and no attempt is made to
                    // show the parts that might be readable.
                    if (PCInterfaceProtocol.PCIProtocol.IsValidMsg(pciMessage))
                    {
                        // The root spans positions 0 to pciMessage.Length. Its children split that
                        // span into the command at 0, the data length at 1..2, the data region
                        // from 3 and the CRC in the last position.
                        fieldsTree = new FieldTreeNode(Translator["BV_PCIMSG"], 0, pciMessage.Length, 0);
                        // MsgTypeReceived reads the command from the wrapper. The value chooses
                        // the switch branch and is also shown as the enum name in the first
                        // position.
                        PCInterfaceProtocol.Command pciCmd = PCInterfaceProtocol.PCIProtocol.MsgTypeReceived(pciMessage);
                        fieldsTree.Subfields.Add(new FieldTreeNode(Translator["BV_COMMAND"], pciCmd.ToString(), 0, 1, 0));
                        // The data length is the decoder's value, shown in decimal across the two
                        // positions after the command. It is displayed only and is not compared
                        // with the actual size of the data region.
                        fieldsTree.Subfields.Add(new FieldTreeNode(Translator["BV_DATA_LENGTH"], PCInterfaceProtocol.PCIProtocol.DataLength(pciMessage).ToString(), 1, 2, 0));
                        // The data region starts after the three header positions and stops before
                        // the one CRC position, which is why its length is Length - 4. For
                        // example, a 20-position message has data at 3..18 and the CRC at 19.
                        FieldTreeNode dataFieldTreeNode = new FieldTreeNode(Translator["BV_PCIDATA"], 3, pciMessage.Length -4, 0);
                        // The switch only fills dataFieldTreeNode. That node is attached to the
                        // root after the switch, so the root's children always appear in the order
                        // header, data, CRC, whichever branch ran.
                        switch (pciCmd)
                        {
                            case PCInterfaceProtocol.Command.ZensavelMessageReceived:
                                // DecodeSNMsgReceived extracts the embedded ZensaVel message.
                                // BuildZensaVelMessageNode then counts positions from that inner
                                // message's own start and passes offset 3, which records where the
                                // inner message begins inside the wrapper.
                                byte[] zensaVelMessage = PCInterfaceProtocol.PCIProtocol.DecodeSNMsgReceived(pciMessage);
                                // The ZensaVel subtree takes the same start and span as the data
                                // region. The whole wrapped payload is therefore shown as one
                                // ZensaVel message nested one level inside BV_PCIDATA.
                                FieldTreeNode snetFieldsTree = new FieldTreeNode(Translator["BV_SNMSG"], 3, pciMessage.Length - 4, 0);
                                BuildZensaVelMessageNode(snetFieldsTree, zensaVelMessage, 3);
                                dataFieldTreeNode.Subfields.Add(snetFieldsTree);
                                break;
                            // A send command also carries an embedded ZensaVel message, extracted
                            // by DecodeSendCommandMsg and laid out the same way. The two cases
                            // differ only in which decoder produces the inner bytes.
                            case PCInterfaceProtocol.Command.SendCommand:
                                byte[] zensaVelCmdMessage = PCInterfaceProtocol.PCIProtocol.DecodeSendCommandMsg(pciMessage);
                                FieldTreeNode sendCmdFieldsTree = new FieldTreeNode(Translator["BV_SNMSG"], 3, pciMessage.Length - 4, 0);
                                BuildZensaVelMessageNode(sendCmdFieldsTree, zensaVelCmdMessage, 3);
                                dataFieldTreeNode.Subfields.Add(sendCmdFieldsTree);
                                break;
                            // These commands carry no payload that is decoded here. The data
                            // region gets a single COMMON_NONE leaf covering the whole region,
                            // which may have zero length.
                            case PCInterfaceProtocol.Command.CloseSession:
                            case PCInterfaceProtocol.Command.Listen:
                            case PCInterfaceProtocol.Command.StopListen:
                            case PCInterfaceProtocol.Command.ACK:
                            case PCInterfaceProtocol.Command.Hearbeat:
                                dataFieldTreeNode.Subfields.Add(new FieldTreeNode(Translator["COMMON_NONE"], 3, pciMessage.Length - 4, 0));
                                break;
                            case PCInterfaceProtocol.Command.OpenSession:
                                // The open-session payload is one position holding the requested
                                // level. It is shown as the decoder's value converted with
                                // ToString.
                                dataFieldTreeNode.Subfields.Add(new FieldTreeNode(Translator["BV_INTENDED_LEVEL"], PCInterfaceProtocol.PCIProtocol.DecodeOpenCommunicationSessionMsg(pciMessage).ToString(), 3, 1, 0));
                                break;
                            case PCInterfaceProtocol.Command.CommunicationAccepted:
                                byte address;
                                byte deviceType;
                                byte version;
                                // DecodeAcceptedMsg fills three bytes that take data positions 3,
                                // 4 and 5. The address is padded to three digits (5 shows as
                                // "005"). The type byte is cast to ZensaVel.DeviceType, so a byte
                                // with no matching member shows as a bare number.
                                PCInterfaceProtocol.PCIProtocol.DecodeAcceptedMsg(pciMessage, out address, out deviceType, out version);
                                dataFieldTreeNode.Subfields.Add(new FieldTreeNode(Translator["BV_DISPLAY_ADDRESS"], address.ToString("000"), 3, 1, 0));
                                dataFieldTreeNode.Subfields.Add(new FieldTreeNode(Translator["BV_DISPLAY_TYPE"], ((ZensaVel.DeviceType)deviceType).ToString(), 4, 1, 0));
                                dataFieldTreeNode.Subfields.Add(new FieldTreeNode(Translator["BV_PCIVERSION"], version.ToString(), 5, 1, 0));
                                break;
                            case PCInterfaceProtocol.Command.NACK:
                                // The NACK type is decoded from the first data position and shown
                                // under the BV_DISPLAY_ADDRESS label.
                                dataFieldTreeNode.Subfields.Add(new FieldTreeNode(Translator["BV_DISPLAY_ADDRESS"], PCInterfaceProtocol.PCIProtocol.DecodeNACKTypeReceived(pciMessage).ToString(), 3, 1, 0));
                                break;
                            default:
                                // Any other command adds a zero-length BV_INVALID_PCI marker
                                // inside the data region. The header and CRC nodes around it are
                                // still built.
                                dataFieldTreeNode.Subfields.Add(new FieldTreeNode(Translator["BV_INVALID_PCI"], 0, 0, 0));
                                break;
                        }
                        fieldsTree.Subfields.Add(dataFieldTreeNode);
                        // The result of GetCRC is shown as two hex digits in parentheses, so 58
                        // appears as "(0x3A)". It sits in the last position, and the converter
                        // does not check it against anything.
                        fieldsTree.Subfields.Add(new FieldTreeNode(Translator["BV_CRC"], "(0x" + PCInterfaceProtocol.PCIProtocol.GetCRC(pciMessage).ToString("X2") + ")", pciMessage.Length - 1, 1, 0));
                    }
                    else
                        fieldsTree = new FieldTreeNode(Translator["BV_INVALID_PCI"], 0, pciMessage.Length, 0);
                }
                else
                {
                    // The bare path has no wrapper, so the ZensaVel bytes are decoded directly
                    // from position 0.
                    byte[] zensaVelMessage = info.ZensaVelMessageBytes;
                    // As with the wrapped form, an invalid message becomes one BV_INVALID_SN leaf
                    // spanning its full length, and none of its fields are decoded.
                    if (ZensaVel.ZensaVelProtocol.IsValidMsg(zensaVelMessage))
                    {
                        // Bare messages use startIndex 0 and offset 0, so every position in their
                        // tree is measured from the first byte of the message itself.
                        fieldsTree = new FieldTreeNode(Translator["BV_SNMSG"], 0, zensaVelMessage.Length, 0);
                        BuildZensaVelMessageNode(fieldsTree, zensaVelMessage, 0);
                    }
                    else
                        fieldsTree = new FieldTreeNode(Translator["BV_INVALID_SN"], 0, zensaVelMessage.Length, 0);
                }
            }
            // The tree control binds to a collection, so the single root (which may be null) is
            // placed in a new ObservableCollection on every call. Nothing is cached or reused
            // between conversions.
            ObservableCollection<FieldTreeNode> returnCollection = new ObservableCollection<FieldTreeNode>();
            returnCollection.Add(fieldsTree);
            return returnCollection;
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The tree is for display only. Any attempt to convert back throws, so bindings that
            // use this converter must be one-way.
            throw new NotSupportedException();
        }

        #endregion

        #region Build Node aux methods

        /// <summary>
        /// Adds the ZensaVel fields to node in wire order. Start char is at 0 and the address at 1.
        /// What follows depends on the start char: nothing for a short poll; extra data from 2 for
        /// a short response; otherwise command at 2, data length at 3..5 and extra data from 6. The
        /// XOR takes Length-3..Length-2 and the end char Length-1. Example, a 14-position standard
        /// message: extra data 6..10, XOR 11..12, end char 13.
        /// </summary>
        private void BuildZensaVelMessageNode(FieldTreeNode node, byte[] message, int offset)
        {
            // The start char is decoded once here and decides the layout below.
            // BuildZensaVelExtraDataNode later reads it again directly from message[0].
            ZensaVel.StartChar startChar = ZensaVel.ZensaVelDecodingTools.DecodeStartChar(message);
            node.Subfields.Add(new FieldTreeNode(Translator["BV_START_CHAR"], startChar.ToString(), 0, 1, offset));
            // The address is shown in both decimal and hex, so 26 appears as "26 (0x1A)".
            byte deviceaAddress = ZensaVel.ZensaVelDecodingTools.GetDeviceAddress(message);
            node.Subfields.Add(new FieldTreeNode(Translator["EV_AUX_ADDRESS"], deviceaAddress.ToString() + " (0x" + deviceaAddress.ToString("X2") + ")", 1, 1, offset));
            // A short poll carries only the start char, the address and the end char. It skips
            // both the extra data and the XOR checksum and goes straight to the final node.
            if (startChar != ZensaVel.StartChar.ShortPoll)
            {
                if (startChar == ZensaVel.StartChar.ShortResponse)
                {
                    FieldTreeNode extraDataNode;
                    // In a short response the extra data follows the address at position 2,
                    // because there is no command or data length field.
                    BuildZensaVelExtraDataNode(out extraDataNode, message, 2, offset);
                    node.Subfields.Add(extraDataNode);
                    // CalculateXORSum recomputes the checksum from the whole message and shows it
                    // as hex. The node marks the two checksum positions just before the end char,
                    // with no comparison against the received value.
                    node.Subfields.Add(new FieldTreeNode(Translator["BV_XOR"], "(0x" + ZensaVel.ZensaVelEncodingTools.CalculateXORSum(message).ToString("X2") + ")", message.Length - 3, 2, offset));
                }
                else
                {
                    // Every start char other than the two short forms carries a command byte at
                    // position 2. It is shown as the enum name from DecodeMessageType.
                    node.Subfields.Add(new FieldTreeNode(Translator["BV_COMMAND"], ZensaVel.ZensaVelDecodingTools.DecodeMessageType(message).ToString(), 2, 1, offset));
                    // The data length field takes three positions, 3..5, which is why extra data
                    // begins at 6 in this branch.
                    node.Subfields.Add(new FieldTreeNode(Translator["BV_DATA_LENGTH"], ZensaVel.ZensaVelProtocol.DataLength(message).ToString(), 3, 3, offset));
                    FieldTreeNode extraDataNode;
                    BuildZensaVelExtraDataNode(out extraDataNode, message, 6, offset);
                    node.Subfields.Add(extraDataNode);
                    // The XOR node is built the same way in both branches, so it always comes
                    // after the extra data and before the end char.
                    node.Subfields.Add(new FieldTreeNode(Translator["BV_XOR"], "(0x" + ZensaVel.ZensaVelEncodingTools.CalculateXORSum(message).ToString("X2") + ")", message.Length - 3, 2, offset));
                }
            }
            // The end char is added for every start char, including short polls, and is shown in
            // hex in the last position.
            node.Subfields.Add(new FieldTreeNode(Translator["BV_FINAL_CHAR"], "(0x" + ZensaVel.ZensaVelDecodingTools.DecodeEndChar(message).ToString("X2") + ")", message.Length - 1, 1, offset));
        }

        /// <summary>
        /// Dispatches first on the start character, read directly from message[0], and then on the
        /// command read from message[2]; the chosen builder sets extraDataNode. For short responses
        /// position 2 is already extra data, so the command is read there but not used. An unknown
        /// start char gives an empty BV_EXTRADATA node with a zero-length COMMON_NONE child. The
        /// message needs at least three bytes, or the index throws.
        /// </summary>
        private void BuildZensaVelExtraDataNode(out FieldTreeNode extraDataNode, byte[] message, int startIndex, int offset)
        {
            // Casting the raw byte gives a value with no named member when the byte matches none,
            // and such a value falls to the default branch.
            ZensaVel.StartChar startChar = (ZensaVel.StartChar)message[0];
            ZensaVel.Command command = (ZensaVel.Command)message[2];
            switch (startChar)
            {
                case ZensaVel.StartChar.ShortResponse:
                    ShortResponse(message, out extraDataNode, startIndex, offset);
                    break;
                case ZensaVel.StartChar.StandardPollV2:
                    StandardPollV2(message, command, out extraDataNode, startIndex, offset);
                    break;
                case ZensaVel.StartChar.StandardPollPCV2:
                    StandardPollPCV2(message, command, out extraDataNode, startIndex, offset);
                    break;
                case ZensaVel.StartChar.StandardPollV3:
                    StandardPollV3(message, command, out extraDataNode, startIndex, offset);
                    break;
                case ZensaVel.StartChar.StandardResponsePCV2:
                    StandardResponsePCV2(message, command, out extraDataNode, startIndex, offset);
                    break;
                case ZensaVel.StartChar.StandardResponseV2:
                    StandardResponseV2(message, command, out extraDataNode, startIndex, offset);
                    break;
                case ZensaVel.StartChar.StandardResponseV3:
                    StandardResponseV3(message, command, out extraDataNode, startIndex, offset);
                    break;
                default:
                    extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], startIndex, 0, offset);
                    extraDataNode.Subfields.Add(new FieldTreeNode(Translator["COMMON_NONE"], startIndex, 0, offset));
                    break;
            }
        }

        /// <summary>
        /// A short response always has six extra-data positions, split into three two-position
        /// fields: status at startIndex, the filter/level pair at +2 and the bargraph at +4. Called
        /// with 2, they cover 2..3, 4..5 and 6..7. The message bytes are not decoded here, so these
        /// fields carry labels and positions but no values.
        /// </summary>
        private void ShortResponse(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int StatusOffset = startIndex;
            int ExtraDataLenght = 6;
            FieldTreeNode statusNode = new FieldTreeNode(Translator["SNETCMD_STATUS"], StatusOffset, 2, offset);
            // StatusOffset is advanced inside the argument list. The assignment expression
            // evaluates to the new value, so each constructor gets the next position and the
            // counter is left pointing at the last field.
            FieldTreeNode filterNode = new FieldTreeNode(Translator["FILTER_FAULTS"] + "/" + Translator["CR_DETECTOR_LEVEL"], StatusOffset = StatusOffset + 2, 2, offset);
            FieldTreeNode bargraphNode = new FieldTreeNode(Translator["BV_BARGRAPH"], StatusOffset = StatusOffset + 2, 2, offset);
            // The extra-data node is created after its children but spans all of them: a fixed six
            // positions from startIndex.
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], startIndex, ExtraDataLenght, offset);
            extraDataNode.Subfields.Add(statusNode);
            extraDataNode.Subfields.Add(filterNode);
            extraDataNode.Subfields.Add(bargraphNode);
        }

        /// <summary>
        /// Only four V2 poll commands have a builder. The other listed commands, and any unknown
        /// command, produce an empty zero-length BV_EXTRADATA node with COMMON_NONE as its value.
        /// </summary>
        private void StandardPollV2(byte[] message, ZensaVel.Command command, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            switch (command)
            {
                case ZensaVel.Command.GetFunction:
                    PollV2GetFunctionMessage(message, out extraDataNode, startIndex, offset);
                    break;
                case ZensaVel.Command.PutFunction:
                    PollV2PutFunctionMessage(message, out extraDataNode, startIndex, offset);
                    break;
                case ZensaVel.Command.Isolate:
                    PollIsolate(message, out extraDataNode, startIndex, offset);
                    break;
                case ZensaVel.Command.LatchRelay:
                    PollV2LatchRelay(message, out extraDataNode, startIndex, offset);
                    break;
                case ZensaVel.Command.ChartRecord:
                case ZensaVel.Command.EventLog:
                case ZensaVel.Command.WriteFile:
                case ZensaVel.Command.Histogram:
                case ZensaVel.Command.EraseFile:
                case ZensaVel.Command.ConfigurationSession:
                case ZensaVel.Command.Status:
                case ZensaVel.Command.ExecuteOperation:
                case ZensaVel.Command.Query:
                case ZensaVel.Command.Reset:
                default:
                    // The COMMON_NONE text goes into the value slot here, not into a child node as
                    // in the unknown-start-char branch of BuildZensaVelExtraDataNode.
                    extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], Translator["COMMON_NONE"], startIndex, 0, offset);
                    break;
            }
        }

        /// <summary>
        /// Decodes a V2 get-function poll into the first and last function IDs of the requested
        /// range. Each takes two positions, four in all. Names come from
        /// EnumValueToDecriptionConverter sharing this Translator, so the user sees translated
        /// descriptions rather than enum identifiers.
        /// </summary>
        private void PollV2GetFunctionMessage(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLength = 4;
            int StatusOffset = startIndex;
            int subFieldLength = 2;
            // Both IDs start as EndOfFuncs and are passed by ref, so a field the decoder does not
            // set is shown as EndOfFuncs.
            ZensaVel.FuncID firstParamID = ZensaVel.FuncID.EndOfFuncs;
            ZensaVel.FuncID lastParamID = ZensaVel.FuncID.EndOfFuncs;
            // A new converter is created on each call and given the same Translator, so its
            // descriptions follow the current language.
            EnumValueToDecriptionConverter converter = new EnumValueToDecriptionConverter();
            converter.Translator = Translator;

            ZensaVel.ZensaVelMessageDecoding.DecodeTelrovexGetFunctionPoll(message, ref firstParamID, ref lastParamID);

            // Convert is called with null targetType, parameter and culture, and its result
            // becomes the value text through ToString.
            FieldTreeNode firstParamNode = new FieldTreeNode(Translator["BV_FUNCTION_START"], converter.Convert(firstParamID, null, null, null).ToString(), StatusOffset, subFieldLength, offset);
            FieldTreeNode lastParamNode = new FieldTreeNode(Translator["BV_FUNCTION_END"], converter.Convert(lastParamID, null, null, null).ToString(), StatusOffset = StatusOffset + subFieldLength, subFieldLength, offset);
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.GetFunction.ToString(), startIndex, extraDataLength, offset);
            extraDataNode.Subfields.Add(firstParamNode);
            extraDataNode.Subfields.Add(lastParamNode);
        }

        /// <summary>
        /// Each decoded (FuncID, value) pair becomes one child four positions wide. The children
        /// follow each other from startIndex, so the extra data spans 4 × count; three pairs cover
        /// startIndex to startIndex+11. An empty dictionary gives a zero-length node with no
        /// children. Children appear in the order the dictionary enumerates.
        /// </summary>
        private void PollV2PutFunctionMessage(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            Dictionary<ZensaVel.FuncID, byte> parameters = new Dictionary<ZensaVel.FuncID, byte>();
            ZensaVel.ZensaVelMessageDecoding.DecodeTelrovexPutFunctionPoll(message, ref parameters);
            // The span is computed from the decoded count before any children are built, so it
            // does not depend on how each value is displayed.
            int extraDataLength = 4 * parameters.Count;
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.PutFunction.ToString(), startIndex, extraDataLength, offset);
            int startingOffset = startIndex;
            int subFieldLenght = 4;
            EnumValueToDecriptionConverter converter = new EnumValueToDecriptionConverter();
            converter.Translator = Translator;
            foreach (KeyValuePair<ZensaVel.FuncID, byte> param in parameters)
            {
                FieldTreeNode parameterNode = null;
                bool isInput;
                // IDs 64 to 79 hold device-text characters. The byte is shown as the char it
                // encodes, so 65 appears as "A", under FID_DEV_TEXT and without going through the
                // converter.
                if ((int)param.Key >= 64 && (int)param.Key < 80) // Contiene dos chars  DEVTEXT (0-15)
                {
                    parameterNode = new FieldTreeNode(Translator["FID_DEV_TEXT"], ((char)param.Value).ToString(), startingOffset, subFieldLenght, offset);
                }
                else if (IsEnableDisableResponse(param.Key, out isInput)) // Son de enable o disable o input 
                {
                    if (param.Value == 0x6d) // Disable Value
                    {
                        parameterNode = new FieldTreeNode(converter.Convert(param.Key, null, null, null).ToString(), Translator["COMMON_DISABLE"], startingOffset, subFieldLenght, offset);
                    }
                    else if (isInput)
                    {
                        // Input-driven IDs store the input that enables them as the distance above
                        // 0x6D. A value of 0x6F is shown as the enable word followed by "( " , the
                        // input word and " 2)".
                        int input = param.Value - 0x6D;
                        parameterNode = new FieldTreeNode(converter.Convert(param.Key, null, null, null).ToString(), Translator["COMMON_ENABLE"] + " ( " + Translator["BV_INPUT"] + " "+ input + ")", startingOffset, subFieldLenght, offset);
                    }
                    else
                    {
                        // Plain switches show only the translated enable word, whatever non-0x6D
                        // value they hold.
                        parameterNode = new FieldTreeNode(converter.Convert(param.Key, null, null, null).ToString(), Translator["COMMON_ENABLE"], startingOffset, subFieldLenght, offset);
                    }
                }
                else // Es value mandamos el value tal cual.
                {
                    // Every other ID shows its raw byte in decimal, so a value of 30 appears as
                    // "30".
                    parameterNode = new FieldTreeNode(converter.Convert(param.Key, null, null, null).ToString(), param.Value.ToString(), startingOffset, subFieldLenght, offset);
                }
                // The position moves forward by the fixed child width, so the next pair starts
                // immediately after this one.
                startingOffset += subFieldLenght;
                extraDataNode.Subfields.Add(parameterNode);
            }
        }

        /// <summary>
        /// Classifies the function IDs whose value is an on/off state. It returns true for the
        /// thirteen plain switches and for the five input-driven IDs, and sets isInput only for the
        /// input-driven ones. Everything else returns false, which makes the caller show the raw
        /// value.
        /// </summary>
        bool IsEnableDisableResponse(ZensaVel.FuncID id, out bool isInput)
        {
            // isInput is cleared before the switch, so it has a definite value on every return
            // path, including the false one.
            isInput = false;

            switch (id)
            {
                case ZensaVel.FuncID.FactoryDefault:
                case ZensaVel.FuncID.ReferenceEnable:
                case ZensaVel.FuncID.FastLearn:
                case ZensaVel.FuncID.DemoMode:
                case ZensaVel.FuncID.AlarmLatch:
                case ZensaVel.FuncID.Cascading:
                case ZensaVel.FuncID.TimeOverride:
                case ZensaVel.FuncID.ProgIsolate:
                case ZensaVel.FuncID.FlowSetup:
                case ZensaVel.FuncID.FaultLatch:
                case ZensaVel.FuncID.PowerSave:
                case ZensaVel.FuncID.AutoFastLearn:
                case ZensaVel.FuncID.LaserDust:
                    return true;
                
                case ZensaVel.FuncID.BatteryCheck:
                case ZensaVel.FuncID.MainsCheck:
                case ZensaVel.FuncID.RemoteReset:
                case ZensaVel.FuncID.RemoteIsolate:
                case ZensaVel.FuncID.RemoteDayNight:
                    isInput = true;
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Shared by the V2 and V3 isolate polls. The decoder's bool result is shown as True or
        /// False in one position under COMMON_DISABLE, and the span of the extra data is that one
        /// position.
        /// </summary>
        private void PollIsolate(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int innerPosition = startIndex;
            int fieldLength = 1;
            int extraDataLength = 1;
            byte pollType = 0;
            // DecodeIsolateOrDeisolate also returns pollType, but that value is not placed in the
            // tree.
            bool cmd = ZensaVel.ZensaVelMessageDecoding.DecodeIsolateOrDeisolate(message, out pollType);
            FieldTreeNode cmdNode = new FieldTreeNode(Translator["COMMON_DISABLE"], cmd.ToString(), innerPosition, fieldLength, offset);
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.Isolate.ToString(), startIndex, extraDataLength, offset);
            extraDataNode.Subfields.Add(cmdNode);
        }

        /// <summary>
        /// The decoder sets five latch flags through ref. Each flag becomes a child showing True or
        /// False, and all five are given the same single position at startIndex, length 1. The
        /// extra-data span is also one position, so all five flags point at the same unit.
        /// </summary>
        private void PollV2LatchRelay(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int innerPosition = startIndex;
            int fieldLength = 1;
            int extraDataLength = 1;
            bool fire2 = false, fire1 = false, prealarm = false, aux = false, fault = false;
            // The flags start as false, so any flag the decoder does not set is shown as False.
            ZensaVel.ZensaVelMessageDecoding.DecodeLatchingRelayPoll(message, ref fire2, ref fire1, ref prealarm, ref aux, ref fault);
            FieldTreeNode fire2Node = new FieldTreeNode(Translator["DS_LEVELS_FIRE2"], fire2.ToString(), innerPosition, fieldLength, offset);
            FieldTreeNode fire1Node = new FieldTreeNode(Translator["DS_LEVELS_FIRE1"], fire1.ToString(), innerPosition, fieldLength, offset);
            FieldTreeNode prealarmNode = new FieldTreeNode(Translator["DS_LEVELS_PREALARM"], prealarm.ToString(), innerPosition, fieldLength, offset);
            FieldTreeNode auxNode = new FieldTreeNode(Translator["DS_LEVELS_AUX"], aux.ToString(), innerPosition, fieldLength, offset);
            FieldTreeNode faultNode = new FieldTreeNode(Translator["COMMON_FAULT"], fault.ToString(), innerPosition, fieldLength, offset);
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.LatchRelay.ToString(), startIndex, extraDataLength, offset);
            extraDataNode.Subfields.Add(fire2Node);
            extraDataNode.Subfields.Add(fire1Node);
            extraDataNode.Subfields.Add(prealarmNode);
            extraDataNode.Subfields.Add(auxNode);
            extraDataNode.Subfields.Add(faultNode);
        }

        /// <summary>
        /// These polls reuse the V2 get-function and put-function builders. EventLog, Query and
        /// unknown commands get the empty COMMON_NONE node.
        /// </summary>
        private void StandardPollPCV2(byte[] message, ZensaVel.Command command, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            switch (command)
            {
                case ZensaVel.Command.GetFunction:
                    PollV2GetFunctionMessage(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.PutFunction:
                    PollV2PutFunctionMessage(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.EventLog:
                case ZensaVel.Command.Query:
                default:
                    extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], Translator["COMMON_NONE"], startIndex, 0, offset);
                    break;
            }
        }

        /// <summary>
        /// Routes V3 polls to one builder per command. Isolate shares PollIsolate with V2, while
        /// GetFunction and PutFunction go to the V3 parameter builders rather than the V2
        /// function-list ones. GetDateTime, SetNetworkAccessLevel and unknown commands get only the
        /// empty COMMON_NONE node.
        /// </summary>
        private void StandardPollV3(byte[] message, ZensaVel.Command command, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            switch (command)
            {                
                case ZensaVel.Command.ChartRecord:
                    PollV3ChartRecorder(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.EventLog:
                    PollV3EventLog(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.ConfigurationSession:
                    PollV3ConfigurationSession(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.GetFile:
                    PollV3GetFile(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.WriteFile:
                    PollV3WriteFile(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.UpgradeFile:
                    PollV3UpgradeFile(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.WaitFileProcessed:
                    PollV3WaitFileProcessed(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.GetFunction:
                    PollV3GetParameters(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.PutFunction:
                    PollV3PutParameters(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.Isolate:
                    PollIsolate(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.ExecuteOperation:
                    PollV3ExecuteOperation(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.SetDateTime:
                    PollV3SetDateTime(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.ProgrammedIsolate:
                    PollV3ProgrammedIsoalte(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.GetDateTime:
                case ZensaVel.Command.SetNetworkAccessLevel:
                default:
                    extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], Translator["COMMON_NONE"], startIndex, 0, offset);
                    break;
            }
        }

        /// <summary>
        /// Builds the chart-record request, whose layout depends on the decoded mode. Every mode
        /// starts with a one-position mode field at startIndex. Graphical adds start date 12, end
        /// date 12, sample count 4 and sample mask 2, 31 positions in all. All adds the mask 2 and
        /// sample order 1, 4 in all. Date adds both dates, the mask and the order. Any other mode
        /// sets extraDataNode to null.
        /// </summary>
        private void PollV3ChartRecorder(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLength;
            int innerPosition = startIndex;
            // These are defaults passed by ref. If the decoder leaves them untouched, the mode
            // reads as All and the dates as DateTime.MinValue.
            ZensaVel.ChartMode mode = ZensaVel.ChartMode.All;
            DateTime wtimeStamp = new DateTime();
            DateTime endDate = new DateTime();
            ushort numSamples = 0;
            byte sampleMask = 0;
            byte sampleOrder = 0;

            // One call decodes every field, including those the selected mode does not display.
            ZensaVel.ZensaVelMessageDecoding.DecodeChartRecordV3Poll(message, ref mode, ref wtimeStamp, ref endDate, ref numSamples, ref sampleMask, ref sampleOrder);
            FieldTreeNode modeNode = new FieldTreeNode(Translator["BV_CHART_MODE"], mode.ToString(), innerPosition, 1, offset);

            switch (mode)
            {
                case ZensaVel.ChartMode.Graphical:
                    extraDataLength = 31;
                    // innerPosition is advanced inside each argument, so every node starts where
                    // the previous one ended. With startIndex 6: mode at 6, start date at 7, end
                    // date at 19, sample count at 31 and mask at 35. Dates use the current
                    // culture's short date and short time, joined by " - ".
                    FieldTreeNode startDateNode = new FieldTreeNode(Translator["BV_OLD_ENTRY"], wtimeStamp.ToShortDateString() + " - " + wtimeStamp.ToShortTimeString(), innerPosition = innerPosition + 1, 12, offset);
                    FieldTreeNode endDateNode = new FieldTreeNode(Translator["BV_NEW_ENTRY"], endDate.ToShortDateString() + " - " + endDate.ToShortTimeString(), innerPosition = innerPosition + 12, 12, offset);
                    FieldTreeNode numSamplesNode = new FieldTreeNode(Translator["BV_NUM_POINTS"], numSamples.ToString(), innerPosition = innerPosition + 12, 4, offset);
                    FieldTreeNode sampleMaskNode = new FieldTreeNode(Translator["BV_SAMPLE_MASK"], innerPosition = innerPosition + 4, 2, offset);
                    // SampleMaskChartFields adds the mask's children at the mask's own position.
                    // Its ref parameters are not modified, so innerPosition still points at the
                    // mask afterwards.
                    SampleMaskChartFields(sampleMask, ref sampleMaskNode, ref innerPosition, ref offset);
                    extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.ChartRecord.ToString(), startIndex, extraDataLength, offset);
                    extraDataNode.Subfields.Add(modeNode);
                    extraDataNode.Subfields.Add(startDateNode);
                    extraDataNode.Subfields.Add(endDateNode);
                    extraDataNode.Subfields.Add(numSamplesNode);
                    extraDataNode.Subfields.Add(sampleMaskNode);
                    break;

                case ZensaVel.ChartMode.All:
                    // All mode has no dates, so the mask follows the mode directly and the sample
                    // order comes next, two positions further on.
                    extraDataLength = 4;
                    FieldTreeNode sampleMaskNodeAll = new FieldTreeNode(Translator["BV_SAMPLE_MASK"], innerPosition = innerPosition + 1, 2, offset);
                    SampleMaskChartFields(sampleMask, ref sampleMaskNodeAll, ref innerPosition, ref offset);
                    FieldTreeNode sampleOrderNodeAll;
                    // A sample order of 0 is labelled BV_OLD_ENTRY, and any other value
                    // BV_NEW_ENTRY.
                    if (sampleOrder == 0)
                        sampleOrderNodeAll = new FieldTreeNode(Translator["BV_SAMPLE_ORDER"], Translator["BV_OLD_ENTRY"], innerPosition = innerPosition + 2, 1, offset);
                    else
                        sampleOrderNodeAll = new FieldTreeNode(Translator["BV_SAMPLE_ORDER"], Translator["BV_NEW_ENTRY"], innerPosition = innerPosition + 2, 1, offset);

                    extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.ChartRecord.ToString(), startIndex, extraDataLength, offset);
                    extraDataNode.Subfields.Add(modeNode);
                    extraDataNode.Subfields.Add(sampleMaskNodeAll);
                    extraDataNode.Subfields.Add(sampleOrderNodeAll);
                    break;

                case ZensaVel.ChartMode.Date:
                    // Date mode shows the same two 12-position dates as Graphical but has no
                    // sample count, and adds the sample order after the mask.
                    extraDataLength = 28;
                    FieldTreeNode startDateNodeDate = new FieldTreeNode(Translator["BV_OLD_ENTRY"], wtimeStamp.ToShortDateString() + " - " + wtimeStamp.ToShortTimeString(), innerPosition = innerPosition + 1, 12, offset);
                    FieldTreeNode endDateNodeDate = new FieldTreeNode(Translator["BV_NEW_ENTRY"], endDate.ToShortDateString() + " - " + endDate.ToShortTimeString(), innerPosition = innerPosition + 12, 12, offset);
                    FieldTreeNode sampleMaskNodeDate = new FieldTreeNode(Translator["BV_SAMPLE_MASK"], innerPosition = innerPosition + 12, 2, offset);
                    SampleMaskChartFields(sampleMask, ref sampleMaskNodeDate, ref innerPosition, ref offset);
                    FieldTreeNode sampleOrderNode;
                    if (sampleOrder == 0)
                        sampleOrderNode = new FieldTreeNode(Translator["BV_SAMPLE_ORDER"], Translator["BV_OLD_ENTRY"], innerPosition = innerPosition + 2, 1, offset);
                    else
                        sampleOrderNode = new FieldTreeNode(Translator["BV_SAMPLE_ORDER"], Translator["BV_NEW_ENTRY"], innerPosition = innerPosition + 2, 1, offset);

                    extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.ChartRecord.ToString(), startIndex, extraDataLength, offset);
                    extraDataNode.Subfields.Add(modeNode);
                    extraDataNode.Subfields.Add(startDateNodeDate);
                    extraDataNode.Subfields.Add(endDateNodeDate);
                    extraDataNode.Subfields.Add(sampleMaskNodeDate);
                    extraDataNode.Subfields.Add(sampleOrderNode);
                    break;

                default:
                    extraDataNode = null;
                    break;
            }         
        }
        
        /// <summary>
        /// Adds one unlabelled child to sampleMask for each set bit among the low seven, in bit
        /// order: 0x01 BV_DL_POINTS, 0x02 BV_F1_POINTS, 0x04 BV_F2_POINTS, 0x08 BV_PRE_POINTS, 0x10
        /// BV_AUX_POINTS, 0x20 BV_TEMP_POINTS, 0x40 BV_FLOW_POINTS. Every child is a one-position
        /// node at subfieldsIndex. Example: mask 0x25 (bits 0, 2 and 5) adds the DL, F2 and
        /// temperature entries. Bit 0x80 is ignored, and a mask of 0 adds nothing.
        /// </summary>
        private void SampleMaskChartFields(byte mask, ref FieldTreeNode sampleMask, ref int subfieldsIndex, ref int offset)
        {
            if ((mask & 0x01) == 0x01)
            {
                FieldTreeNode dlNode = new FieldTreeNode("", Translator["BV_DL_POINTS"], subfieldsIndex, 1, offset);
                sampleMask.Subfields.Add(dlNode);
            }
            if ((mask & 0x02) == 0x02)
            {
                FieldTreeNode f1Node = new FieldTreeNode("", Translator["BV_F1_POINTS"], subfieldsIndex, 1, offset);
                sampleMask.Subfields.Add(f1Node);
            }
            if ((mask & 0x04) == 0x04)
            {
                FieldTreeNode f2Node = new FieldTreeNode("", Translator["BV_F2_POINTS"], subfieldsIndex, 1, offset);
                sampleMask.Subfields.Add(f2Node);
            }
            if ((mask & 0x08) == 0x08)
            {
                FieldTreeNode preNode = new FieldTreeNode("", Translator["BV_PRE_POINTS"], subfieldsIndex, 1, offset);
                sampleMask.Subfields.Add(preNode);
            }
            if ((mask & 0x10) == 0x10)
            {
                FieldTreeNode auxNode = new FieldTreeNode("", Translator["BV_AUX_POINTS"], subfieldsIndex, 1, offset);
                sampleMask.Subfields.Add(auxNode);
            }
            if ((mask & 0x20) == 0x20)
            {
                FieldTreeNode tempNode = new FieldTreeNode("", Translator["BV_TEMP_POINTS"], subfieldsIndex, 1, offset);
                sampleMask.Subfields.Add(tempNode);
            }
            if ((mask & 0x40) == 0x40)
            {
                FieldTreeNode flowNode = new FieldTreeNode("", Translator["BV_FLOW_POINTS"], subfieldsIndex, 1, offset);
                sampleMask.Subfields.Add(flowNode);
            }
        }

        /// <summary>
        /// Event-log request: a one-position mode at startIndex, followed in Date mode by two
        /// 12-position timestamps. Date and All return from inside the switch. Any other mode falls
        /// through to the last line and yields null.
        /// </summary>
        private void PollV3EventLog(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLength = 0;
            int innerPosition = startIndex;
            ZensaVel.EventLogMode mode = ZensaVel.EventLogMode.All;
            DateTime wtimeStamp = new DateTime();
            DateTime endDate = new DateTime();
            // The mode and the dates start as defaults passed by ref, so fields the decoder does
            // not set read as All and DateTime.MinValue.
            ZensaVel.ZensaVelMessageDecoding.DecodeEventLogV3Poll(message, ref mode, ref wtimeStamp, ref endDate);

            FieldTreeNode modeNode = new FieldTreeNode(Translator["BV_ELOG_MODE"], mode.ToString(), innerPosition, 1, offset);
            switch (mode)
            {
                case ZensaVel.EventLogMode.Date:
                    extraDataLength = 26;
                    // The timestamps use the current culture's short date and time, joined with "
                    // - ", like the chart-record request.
                    FieldTreeNode startDateNode = new FieldTreeNode(Translator["BV_OLD_ENTRY"], wtimeStamp.ToShortDateString() + " - " + wtimeStamp.ToShortTimeString(), innerPosition = innerPosition + 1, 12, offset);
                    FieldTreeNode endDateNode = new FieldTreeNode(Translator["BV_NEW_ENTRY"], endDate.ToShortDateString() + " - " + endDate.ToShortTimeString(), innerPosition = innerPosition + 12, 12, offset);
                    extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.EventLog.ToString(), startIndex, extraDataLength, offset);
                    extraDataNode.Subfields.Add(modeNode);
                    extraDataNode.Subfields.Add(startDateNode);
                    extraDataNode.Subfields.Add(endDateNode);
                    return;
                    
                case ZensaVel.EventLogMode.All:
                    extraDataLength = 1;
                    extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.EventLog.ToString(), startIndex, extraDataLength, offset);
                    extraDataNode.Subfields.Add(modeNode);
                    return;
            }
            // Reached only when the decoded mode is neither Date nor All. This satisfies the out
            // parameter, and the caller attaches whatever is returned.
            extraDataNode = null;
        }

        /// <summary>
        /// Decodes the requested session operation and shows it as the enum name in one position,
        /// which is the whole extra-data span.
        /// </summary>
        private void PollV3ConfigurationSession(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLength = 1;
            int innerPosition = startIndex;
            int fieldLenght = 1;
            ZensaVel.ConfigurationSessionOperation state = ZensaVel.ZensaVelMessageDecoding.DecodeConfigurationSessionPoll(message);
            FieldTreeNode stateNode = new FieldTreeNode(Translator["BV_COMMAND"], state.ToString(), innerPosition, fieldLenght, offset);
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.ConfigurationSession.ToString(), startIndex, extraDataLength, offset);
            extraDataNode.Subfields.Add(stateNode);
        }

        /// <summary>
        /// Requests a file segment: file ID in two positions, then the segment ID. The segment ID
        /// is normally 4 positions wide, 0xFFFF means cancel, and the span is 6. When the global
        /// protocol version is Version341, or has the underlying value 0, the ID is 8 wide,
        /// 0xFFFFFFFF means cancel and the span is 10. Example, Version341 from startIndex 6: file
        /// ID 6..7, segment ID 8..15.
        /// </summary>
        private void PollV3GetFile(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLength = 6;
            int innerPosition = startIndex;
            ZensaVel.FileID fileID = ZensaVel.FileID.None;
            uint segmentID = 0;
            uint cancelSegmentID = 0xFFFF;
            int segmentIDlegth = 4;

            // The file ID and segment ID start as None and 0 and are passed by ref, so those
            // values show if the decoder leaves them.
            ZensaVel.ZensaVelMessageDecoding.DecodeGetFilePoll(message, ref fileID, ref segmentID);

            if(ZensaVel.ZensaVelProtocol.ZensaVelProtocolVersion == ZensaVel.ZensaVelVersion.Version341 || (int)ZensaVel.ZensaVelProtocol.ZensaVelProtocolVersion == 0)
            {
                cancelSegmentID = 0xFFFFFFFF;
                segmentIDlegth = 8;
                extraDataLength = 10;
            }


            FieldTreeNode fileIDNode = new FieldTreeNode(Translator["BV_FILE_ID"], fileID.ToString(), innerPosition, 2, offset);
            FieldTreeNode segmentIDNode;
            // A segment ID equal to the cancel value is shown as a BV_CANCEL_TX marker with no
            // number. Any other ID is shown in decimal.
            if (segmentID == cancelSegmentID)
                segmentIDNode = new FieldTreeNode(Translator["BV_CANCEL_TX"], innerPosition = innerPosition + 2, segmentIDlegth, offset);
            else
                segmentIDNode = new FieldTreeNode(Translator["BV_SEGMENT_ID"], segmentID.ToString() , innerPosition = innerPosition + 2, segmentIDlegth, offset);

            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.GetFile.ToString(), startIndex, extraDataLength, offset);
            extraDataNode.Subfields.Add(fileIDNode);
            extraDataNode.Subfields.Add(segmentIDNode);
        }

        /// <summary>
        /// Segment 0 is recognised only because the whole message is 29 positions long; any other
        /// length is treated as a data segment. Segment 0 lays out file ID 2, segment ID (always
        /// shown as "0"), number of segments, file length 2 and format version 2, and its
        /// extra-data span is set to 29.
        /// </summary>
        private void PollV3WriteFile(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLength;
            int innerPosition = startIndex;
            int segmentZeroLength = 29;

            if (message.Length == segmentZeroLength)
            {
                ZensaVel.FileID fileID;
                int totalSegments;
                int totalFileLength;
                byte fileFormatVersion;

                ZensaVel.ZensaVelMessageDecoding.DecodeWriteFileSegment0Poll(message, out fileID, out totalSegments, out totalFileLength, out fileFormatVersion);

                int numSegmentsLength = 4;
                int segmentLenght = 4;
                // Version340 widens only the segment-count field to 8. Version341 widens both the
                // segment ID and the count. Example, Version341 from startIndex 6: file ID 6..7,
                // segment ID 8..15, count 16..23, file length 24..25, format version 26..27.
                if(ZensaVel.ZensaVelProtocol.ZensaVelProtocolVersion == ZensaVel.ZensaVelVersion.Version340)
                {
                    numSegmentsLength = 8;
                }
                if (ZensaVel.ZensaVelProtocol.ZensaVelProtocolVersion == ZensaVel.ZensaVelVersion.Version341)
                {
                    numSegmentsLength = 8;
                    segmentLenght = 8;
                }

                FieldTreeNode fileIDNode = new FieldTreeNode(Translator["BV_FILE_ID"], fileID.ToString(), innerPosition, 2, offset);
                FieldTreeNode segmentIDNode = new FieldTreeNode(Translator["BV_SEGMENT_ID"], "0", innerPosition = innerPosition + 2, segmentLenght, offset);
                FieldTreeNode totalSegmentsNode = new FieldTreeNode(Translator["BV_NUM_SEGMENTS"], totalSegments.ToString(), innerPosition = innerPosition + segmentLenght, numSegmentsLength, offset);
                FieldTreeNode totalFileLenghtNode = new FieldTreeNode(Translator["BV_FILE_LENGTH"], totalFileLength.ToString(), innerPosition = innerPosition + numSegmentsLength, 2, offset);
                FieldTreeNode fileFormatVersionNode = new FieldTreeNode(Translator["BV_FILE_FORMAT_VERSION"], fileFormatVersion.ToString(), innerPosition = innerPosition + 2, 2, offset);

                // The span reuses segmentZeroLength, the same constant that picked this branch,
                // whichever version widths were used for the children.
                extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.WriteFile.ToString(), startIndex, segmentZeroLength, offset);
                extraDataNode.Subfields.Add(fileIDNode);
                extraDataNode.Subfields.Add(segmentIDNode);
                extraDataNode.Subfields.Add(totalSegmentsNode);
                extraDataNode.Subfields.Add(totalFileLenghtNode);
                extraDataNode.Subfields.Add(fileFormatVersionNode);
            }
            else
            {
                ZensaVel.FileID fileID;
                uint segmentID;
                int segmentIDlegth = 4;
                // For data segments the header is file ID 2 plus segment ID 4, which is 6, or 2 +
                // 8 = 10 under Version341.
                int segmentLegth = 6;
                if (ZensaVel.ZensaVelProtocol.ZensaVelProtocolVersion == ZensaVel.ZensaVelVersion.Version341)
                {
                    segmentIDlegth = 8;
                    segmentLegth = 10;
                }
                // The decoder returns the payload bytes, and the data field spans twice their
                // count. Example: 16 payload bytes give a 32-position data field and 32 + 6 = 38
                // positions of extra data.
                byte[] fileSegmentN = ZensaVel.ZensaVelMessageDecoding.DecodeWriteFileSegmentNPoll(message, out fileID, out segmentID);
                extraDataLength = fileSegmentN.Length * 2 + segmentLegth;
                FieldTreeNode fileIDNode = new FieldTreeNode(Translator["BV_FILE_ID"], fileID.ToString(), innerPosition, 2, offset);
                FieldTreeNode segmentIDNode = new FieldTreeNode(Translator["BV_SEGMENT_ID"], segmentID.ToString(), innerPosition = innerPosition + 2, segmentIDlegth, offset);
                FieldTreeNode fileSegmentNode = new FieldTreeNode(Translator["BV_PCIDATA"], innerPosition = innerPosition + segmentIDlegth, fileSegmentN.Length * 2, offset);

                extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.WriteFile.ToString(), startIndex, extraDataLength, offset);
                extraDataNode.Subfields.Add(fileIDNode);
                extraDataNode.Subfields.Add(segmentIDNode);
                extraDataNode.Subfields.Add(fileSegmentNode);
            }
        }

        /// <summary>
        /// File ID in two positions, then a one-position flag: HIST_START when init is true,
        /// otherwise UPGRADE_PROGRESS. The span is always 3.
        /// </summary>
        private void PollV3UpgradeFile(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLength = 3;
            ZensaVel.FileID fileID = ZensaVel.FileID.None;
            bool init;
            // init has no default and is set only by the decoder's out parameter. Only its truth
            // value changes the label; no value text is added.
            ZensaVel.ZensaVelMessageDecoding.DecodeUpgradeFilePoll(message, out fileID, out init);
            FieldTreeNode fileIDNode = new FieldTreeNode(Translator["BV_FILE_ID"], fileID.ToString(), startIndex, 2, offset);
            FieldTreeNode upgradeNode;
            if (init)
                upgradeNode = new FieldTreeNode(Translator["HIST_START"], startIndex + 2, 1, offset);
            else
                upgradeNode = new FieldTreeNode(Translator["UPGRADE_PROGRESS"], startIndex + 2, 1, offset);

            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.UpgradeFile.ToString(), startIndex, extraDataLength, offset);
            extraDataNode.Subfields.Add(fileIDNode);
            extraDataNode.Subfields.Add(upgradeNode);
        }

        /// <summary>
        /// The payload is only a file ID, so the field and the extra-data span are both two
        /// positions at startIndex.
        /// </summary>
        private void PollV3WaitFileProcessed(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 2;
            ZensaVel.FileID fileID = ZensaVel.ZensaVelMessageDecoding.DecodeWaitFileProcessedPoll(message);
            FieldTreeNode fileIDNode = new FieldTreeNode(Translator["BV_FILE_ID"], fileID.ToString(), startIndex, 2, offset);
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.WaitFileProcessed.ToString(), startIndex, 2, offset);
            extraDataNode.Subfields.Add(fileIDNode);
        }

        /// <summary>
        /// Decodes which programmable parameter is requested and shows its enum name in two
        /// positions. The extra-data node carries the GetFunction command name as its value.
        /// </summary>
        private void PollV3GetParameters(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 2;
            int innerIndex = startIndex;
            int fieldLenght = 2;
            ZensaVel.ProgrammableParameters programableParameter = ZensaVel.ZensaVelMessageDecoding.DecodeGetProgrammableParameterPoll(message);
            FieldTreeNode parameterIDNode = new FieldTreeNode(Translator["BV_PROG_PARAM_ID"], programableParameter.ToString(), innerIndex, fieldLenght, offset);
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.GetFunction.ToString(), startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(parameterIDNode);

        }

        /// <summary>
        /// The span is the length of the extra data returned by DecodeExtraData, not a constant. A
        /// single child, labelled with the parameter's enum name and carrying no value text, covers
        /// all of it.
        /// </summary>
        private void PollV3PutParameters(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int innerIndex = startIndex;
            int extraDataLength = ZensaVel.ZensaVelDecodingTools.DecodeExtraData(message).Length;
            ZensaVel.ProgrammableParameters param = ZensaVel.ProgrammableParameters.MatrixScan;
            ZensaVel.DeviceType deviceType = ZensaVel.DeviceType.Unknown;
            int durationMs = 0;

            // DecodePutV3Poll also fills durationMs and deviceType, but neither is placed in the
            // tree. param keeps MatrixScan if the decoder does not set it.
            ZensaVel.ZensaVelMessageDecoding.DecodePutV3Poll(message, ref param, ref durationMs, ref deviceType);

            FieldTreeNode parameterIDNode = new FieldTreeNode(param.ToString(), innerIndex, extraDataLength, offset);

            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.PutFunction.ToString(), startIndex, extraDataLength, offset);
            extraDataNode.Subfields.Add(parameterIDNode);
        }

        /// <summary>
        /// Decodes the requested operation and shows its enum name in two positions, the whole
        /// extra-data span.
        /// </summary>
        private void PollV3ExecuteOperation(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 2;
            int innerIndex = startIndex;
            ZensaVel.ExecuteOperationID executeOperationID = ZensaVel.ZensaVelMessageDecoding.DecodeExecuteOperationPoll(message);
            FieldTreeNode operationTypeNode = new FieldTreeNode(Translator["BV_OPERATION_ID"], executeOperationID.ToString(), innerIndex, 2, offset);
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.ExecuteOperation.ToString(), startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(operationTypeNode);
        }

        /// <summary>
        /// A one-position time-sync source, then a 12-position timestamp, 13 positions in all. The
        /// timestamp uses the current culture's short date and time.
        /// </summary>
        private void PollV3SetDateTime(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 13;
            int innerIndex = startIndex;
            ZensaVel.TimeSyncSourceLogCode timeSyncSource = ZensaVel.TimeSyncSourceLogCode.Auto;
            DateTime timeStamp = new DateTime();
            // The source defaults to Auto and the timestamp to DateTime.MinValue, which show if
            // the decoder does not set them.
            ZensaVel.ZensaVelMessageDecoding.DecodeSetDateTimePoll(message, ref timeSyncSource, ref timeStamp);
            FieldTreeNode timeSourceNode = new FieldTreeNode(Translator["BV_CAUSE"], timeSyncSource.ToString(), innerIndex, 1, offset);
            FieldTreeNode timestampNode = new FieldTreeNode(Translator["COMMON_DATE"], timeStamp.ToShortDateString() + " - " + timeStamp.ToShortTimeString(), innerIndex = innerIndex + 1, 12, offset);

            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.SetDateTime.ToString(), startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(timeSourceNode);
            extraDataNode.Subfields.Add(timestampNode);
        }

        /// <summary>
        /// Shows the decoded isolate flag as True or False in one position, labelled with the
        /// ProgrammedIsolate command name instead of a translated key.
        /// </summary>
        private void PollV3ProgrammedIsoalte(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 1;
            int innerIndex = startIndex;
            bool isolate = ZensaVel.ZensaVelMessageDecoding.DecodeProgrammedIsolatePoll(message);
            FieldTreeNode isolateNode = new FieldTreeNode(ZensaVel.Command.ProgrammedIsolate.ToString(), isolate.ToString(), innerIndex, 1, offset);
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.ProgrammedIsolate.ToString(), startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(isolateNode);
        }

        /// <summary>
        /// Responses to these polls have builders only for EventLog, GetFunction and Query, all
        /// shared with StandardResponseV2. Other commands get the empty COMMON_NONE node.
        /// </summary>
        private void StandardResponsePCV2(byte[] message, ZensaVel.Command command, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            switch (command)
            {
                case ZensaVel.Command.EventLog:
                    ResponseV2EventLog(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.GetFunction:
                    ResponseGetFunctionMessage(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.Query:
                    ResponseV2Query(message, out extraDataNode, startIndex, offset);
                    break;

                default:
                    extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], Translator["COMMON_NONE"], startIndex, 0, offset);
                    break;
            }
        }

        /// <summary>
        /// V2 responses. Histogram shares ResponseHistogram with V3, and Query, GetFunction and
        /// EventLog share builders with StandardResponsePCV2. Diagnostics, WriteFile and unknown
        /// commands get the empty COMMON_NONE node.
        /// </summary>
        private void StandardResponseV2(byte[] message, ZensaVel.Command command,  out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            switch (command)
            {
                case ZensaVel.Command.Query:
                    ResponseV2Query(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.GetFunction:
                    ResponseGetFunctionMessage(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.Histogram:
                    ResponseHistogram(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.EventLog:
                    ResponseV2EventLog(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.ChartRecord:
                    ResponseV2ChartRecord(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.Diagnostics:
                case ZensaVel.Command.WriteFile:
                default:
                    extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], Translator["COMMON_NONE"], startIndex, 0, offset);
                    break;
            }
        }

        /// <summary>
        /// Lays out a V2 query reply: device type in 2 positions, a second two-position field whose
        /// content depends on the type, a BV_DIAGNOSTIC_STATUS field that always shows "--", and 16
        /// positions of device text. The span is fixed at 26.
        /// </summary>
        private void ResponseV2Query(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 26;
            int innerIndex = startIndex;
            // The whole reply is decoded into one DeviceInfo, and each node reads its value from a
            // property of that object.
            ZensaVel.DeviceInfo resultsQuery = ZensaVel.ZensaVelMessageDecoding.DecodeQueryResponse(message);

            FieldTreeNode deviceTypeNode = new FieldTreeNode(Translator["DS_DETAILS_DEVTYPE"], resultsQuery.DeviceType.ToString(), innerIndex, 2, offset);
            FieldTreeNode fwVersionOrParentNode;
            // For the five ModuLaser device types the second field shows the parent number. Every
            // other type shows the firmware version string there.
            if (resultsQuery.DeviceType == ZensaVel.DeviceType.ModuLaserCMD || resultsQuery.DeviceType == ZensaVel.DeviceType.ModuLaserStandardDetector ||
                resultsQuery.DeviceType == ZensaVel.DeviceType.ModuLaserAdvancedDetector || resultsQuery.DeviceType == ZensaVel.DeviceType.ModuLaserMIN ||
                resultsQuery.DeviceType == ZensaVel.DeviceType.ModuLaserSTD)
            {
                fwVersionOrParentNode = new FieldTreeNode(Translator["DS_DETAILS_PARENT"], resultsQuery.Parent.ToString(), innerIndex = innerIndex + 2, 2, offset);
            }
            else
            {

                fwVersionOrParentNode = new FieldTreeNode(Translator["DS_DETAILS_FWVERSION"], resultsQuery.FwVersion, innerIndex = innerIndex + 2, 2, offset);
            }
            // The diagnostic-status field is positional only: its value is the fixed text "--",
            // whatever the message contains.
            FieldTreeNode hwVersionNode = new FieldTreeNode(Translator["BV_DIAGNOSTIC_STATUS"], "--", innerIndex = innerIndex + 2, 2, offset);
            FieldTreeNode deviceTextNode = new FieldTreeNode(Translator["DS_DETAILS_DEVICETEXT"], resultsQuery.DeviceText, innerIndex = innerIndex + 2, 16, offset);

            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.Query.ToString(), startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(deviceTypeNode);
            extraDataNode.Subfields.Add(fwVersionOrParentNode);
            extraDataNode.Subfields.Add(hwVersionNode);
            extraDataNode.Subfields.Add(deviceTextNode);
        }

        /// <summary>
        /// The decoder returns the parsed events and, through eventsExtraData, how many positions
        /// they used. A single child shows the event count across that whole span.
        /// </summary>
        private void ResponseV2EventLog(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int eventsExtraData;
            // The extra-data node and its one child take their length from the decoder, so the
            // span follows however many events were present.
            ZensaVel.EventLog events = ZensaVel.ZensaVelMessageDecoding.DecodeTelrovexEventLogResponse(message, out eventsExtraData);

            FieldTreeNode totalOfNodes = new FieldTreeNode(Translator["BV_NUM_EVENTS"], events.EventsCollection.Count.ToString(), startIndex, eventsExtraData, offset);

            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.EventLog.ToString(), startIndex, eventsExtraData, offset);
            extraDataNode.Subfields.Add(totalOfNodes);
        }

        /// <summary>
        /// The decoder returns the chart record and the number of positions it used. One child
        /// shows NumberOfSamples across that span.
        /// </summary>
        private void ResponseV2ChartRecord(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int chartRecordLenght;
            ZensaVel.ChartRecord chartRecord = ZensaVel.ZensaVelMessageDecoding.DecodeTelrovexChartRecordResponse(message, out chartRecordLenght);

            FieldTreeNode numberDataNode = new FieldTreeNode(Translator["BV_NUM_SAMPLES"], chartRecord.NumberOfSamples.ToString(), startIndex, chartRecordLenght, offset);

            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.ChartRecord.ToString(), startIndex, chartRecordLenght, offset);
            extraDataNode.Subfields.Add(numberDataNode);
        }

        /// <summary>
        /// Lays out a V2 get-function reply as two-position entries, one per decoded function, in
        /// the dictionary's enumeration order. The span is 2 × count (5 entries give 10). When the
        /// decoder reports a reserved block the span is fixed at 362, and one extra BV_FID_RESERVED
        /// entry is added after the last function.
        /// </summary>
        private void ResponseGetFunctionMessage(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght;
            bool hasReserved = false;
            // hasReserved is the decoder's out flag. It controls both the span and the trailing
            // reserved entry.
            Dictionary<ZensaVel.FuncID, byte> parameters = ZensaVel.ZensaVelMessageDecoding.DecodeTelrovexGetFunctionByIdResponse(message, out hasReserved);
            if (hasReserved)
                extraDataLenght = 362;
            else 
                extraDataLenght = 2 * parameters.Count;
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.GetFunction.ToString(), startIndex, extraDataLenght, offset);
            int startingOffset = startIndex;
            int functionSubFieldLength = 2; // Todas son de 2 bytes
            FieldTreeNode parameterNode = null;
            // The checks run in order and the first match wins. IDs 64–79 show a char. The
            // reserved IDs 15, 16, 96–140, 158, 160 and 165–179 show only a label. IDs above 181
            // use the generic BV_VALUE label. Otherwise value 109 reads as disabled, 110 as
            // enabled, and anything else as its number. So ID 100 is reserved whatever its value,
            // and ID 30 holding 110 shows enable.
            foreach (var func in parameters.Keys)
            {
                // Device text is shown as the char of the stored byte, labelled with the DevText
                // enum name, because there is no description converter for chars.
                if ((int)func >= 64 && (int)func < 80)
                {
                    // no hay convertidor para chars. por lo tanto no uso el convetirle, pongo dos chars
                    parameterNode = new FieldTreeNode(ZensaVel.FuncID.DevText.ToString(), ((char)parameters[func]).ToString(),
                    startingOffset, functionSubFieldLength, offset);
                }
                else if (((byte)func == 15) ||
                        ((byte)func == 16) ||
                        ((byte)func >= 96 && (byte)func <= 140) ||
                        ((byte)func == 158 || (byte)func == 160) ||
                        ((byte)func >= 165 && (byte)func <= 179))
                {
                    // Reserved IDs keep their two positions but show no value, so the entries
                    // after them stay aligned.
                    parameterNode = new FieldTreeNode(Translator["BV_FID_RESERVED"], startingOffset, functionSubFieldLength, offset);
                }
                else if ((int)func > 181)
                {
                    // IDs above 181 are labelled only BV_VALUE, so their enum name does not
                    // appear.
                    parameterNode = new FieldTreeNode(Translator["BV_VALUE"], parameters[func].ToString(), startingOffset, functionSubFieldLength, offset);
                }
                else if (parameters[func] == 109)
                {
                    // From here on labels are raw enum names from func.ToString(), not the
                    // translated descriptions the V2 put-function poll uses.
                    parameterNode = new FieldTreeNode(func.ToString(), Translator["COMMON_DISABLE"], startingOffset, functionSubFieldLength, offset);
                }
                else if (parameters[func] == 110)
                {
                    parameterNode = new FieldTreeNode(func.ToString(), Translator["COMMON_ENABLE"], startingOffset, functionSubFieldLength, offset);
                }
                else
                {
                    parameterNode = new FieldTreeNode(func.ToString(), parameters[func].ToString(), startingOffset, functionSubFieldLength, offset);
                }
                // Each entry is exactly two positions, so entry n starts at startIndex + 2n.
                startingOffset += functionSubFieldLength;
                extraDataNode.Subfields.Add(parameterNode);
            }
            if(hasReserved)
            {
                // The trailing reserved entry starts right after the last decoded function, at
                // startIndex + 2 × count.
                parameterNode = new FieldTreeNode(Translator["BV_FID_RESERVED"] , startingOffset, functionSubFieldLength, offset);
                extraDataNode.Subfields.Add(parameterNode);              
            }
        }

        /// <summary>
        /// Routes V3 responses. ChartRecord and EventLog replies carry only an operation result, so
        /// they share one builder. Commands without a case get the empty COMMON_NONE node.
        /// </summary>
        private void StandardResponseV3(byte[] message, ZensaVel.Command command, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            switch(command)
            {
                case ZensaVel.Command.ChartRecord:
                case ZensaVel.Command.EventLog:
                    ResponseV3OperationResult(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.PutFunction:
                    ResponseV3PutOperationResult(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.Query:
                    ResponseV3Query(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.Histogram:
                    ResponseHistogram(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.ConfigurationSession:
                    ResponseV3ConfigurationSession(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.Status:
                    ResponseV3GetStatus(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.GetFile:
                    ResponseV3GetFile(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.GetFunction:
                    ResponseV3ReadParameters(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.GetDateTime:
                    ResponseV3GetDateTime(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.ExecuteOperation:
                    ResponseV3ExecuteOperationResult(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.WriteFile:
                    ResponseV3WriteFileResult(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.UpgradeFile:
                    ResponseV3UpgradeFileResult(message, out extraDataNode, startIndex, offset);
                    break;

                case ZensaVel.Command.WaitFileProcessed:
                    ResponseV3WaitFileProcessedResult(message, out extraDataNode, startIndex, offset);
                    break;


                default:
                    extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], Translator["COMMON_NONE"], startIndex, 0, offset);
                    break;


            }

        }

        /// <summary>
        /// Success is one position labelled COMMON_OK. Failure takes three positions in a single KO
        /// node, whose value joins the translated BV_ERROR_CODE word and the error enum name. The
        /// extra-data span matches the result node.
        /// </summary>
        private void ResponseV3OperationResult(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 0;
            FieldTreeNode resultNode;
            ZensaVel.OperationResultErrorCode errorCode = ZensaVel.OperationResultErrorCode.None;
            // The decoder returns true on success and writes the error code by ref only when it
            // fails, so on success errorCode stays None.
            if (ZensaVel.ZensaVelMessageDecoding.DecodePrepareChartRecordEventLogResponse(message, ref errorCode))
            {
                extraDataLenght = 1;
                resultNode = new FieldTreeNode(Translator["COMMON_OK"], startIndex, extraDataLenght, offset);
            }
            else
            {
                extraDataLenght = 3;
                resultNode = new FieldTreeNode(Translator["COMMON_KO"], Translator["BV_ERROR_CODE"] + " " + errorCode.ToString(), startIndex, extraDataLenght, offset);
            }
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], Translator["BV_OPERATION_RESULT"], startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(resultNode);
        }

        /// <summary>
        /// The parameter ID takes two positions in both cases. The result follows at startIndex +
        /// 2, one position on success or three on failure with the error code, giving spans of 3
        /// and 5.
        /// </summary>
        private void ResponseV3PutOperationResult(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 0;            
            FieldTreeNode resultNode, paramNode;
            ZensaVel.ProgrammableParameters param;
            ZensaVel.PutErrorCode errorCode = ZensaVel.PutErrorCode.None;
            // param is assigned only through the decoder's out parameter and is shown the same way
            // whether the operation succeeded or failed.
            if (ZensaVel.ZensaVelMessageDecoding.DecodePutOperationResultResponse(message, out param, ref errorCode))
            {
                extraDataLenght = 3;
                paramNode = new FieldTreeNode(Translator["BV_PROG_PARAM_ID"], param.ToString(), startIndex, 2, offset);
                resultNode = new FieldTreeNode(Translator["BV_OPERATION_RESULT"], Translator["COMMON_OK"], startIndex + 2, 1, offset);
            }
            else
            {
                extraDataLenght = 5;
                paramNode = new FieldTreeNode(Translator["BV_PROG_PARAM_ID"], param.ToString(), startIndex, 2, offset);
                resultNode = new FieldTreeNode(Translator["BV_OPERATION_RESULT"], Translator["COMMON_KO"] + " " + Translator["BV_ERROR_CODE"] + " " + errorCode.ToString(), startIndex + 2, 3, offset);
            }
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.PutFunction.ToString(), startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(paramNode);
            extraDataNode.Subfields.Add(resultNode);
        }

        /// <summary>
        /// Success and failure both take one position; only the value text differs, COMMON_OK or
        /// COMMON_KO.
        /// </summary>
        private void ResponseV3ExecuteOperationResult(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 1;
            FieldTreeNode resultNode;
            if (ZensaVel.ZensaVelMessageDecoding.DecodeExecutOperationResultResponse(message))
            {
                resultNode = new FieldTreeNode(Translator["BV_OPERATION_RESULT"], Translator["COMMON_OK"], startIndex, extraDataLenght, offset);
            }
            else
            {
                resultNode = new FieldTreeNode(Translator["BV_OPERATION_RESULT"], Translator["COMMON_KO"], startIndex, extraDataLenght, offset);
            }
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.ExecuteOperation.ToString(), startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(resultNode);
        }

        /// <summary>
        /// Status takes one position and the next eight hold a value whose meaning depends on it:
        /// the error code for Failed, the progress value for InProgress, or a plain DIAG_SUCCESS
        /// label. The span is 1 + 8 = 9.
        /// </summary>
        private void ResponseV3UpgradeFileResult(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 9;
            FieldTreeNode resultNode;
            FieldTreeNode valueNode = null;
            ZensaVel.UpgradeStatusCode status;
            int? inprogressStatus;
            ZensaVel.UpgradeErrorCode? failedErrorCode;
            // The progress and error outputs are nullable. A nullable with no value prints as an
            // empty string, so a missing one shows a blank value rather than throwing.
            ZensaVel.ZensaVelMessageDecoding.DecodeUpgradeFileResponse(message, out status, out inprogressStatus, out failedErrorCode);
            resultNode = new FieldTreeNode(Translator["SNETCMD_STATUS"], status.ToString(), startIndex, 1, offset);
            switch(status)
            {
                case ZensaVel.UpgradeStatusCode.Failed:
                    valueNode = new FieldTreeNode(Translator["BV_ERROR_CODE"], failedErrorCode.ToString(), startIndex+1, 8, offset);
                    break;
                case ZensaVel.UpgradeStatusCode.InProgress:
                    valueNode = new FieldTreeNode(Translator["UPGRADE_PROGRESS"], inprogressStatus.ToString(), startIndex+1, 8, offset);
                    break;
                case ZensaVel.UpgradeStatusCode.Success:
                    valueNode = new FieldTreeNode(Translator["DIAG_SUCCESS"], startIndex + 1, 8, offset);
                    break;

            }

            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.UpgradeFile.ToString(), startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(resultNode);
            extraDataNode.Subfields.Add(valueNode);
        }

        /// <summary>
        /// Success gives one COMMON_OK position. Failure gives a one-position KO node followed by a
        /// two-position file error code, 3 positions in all.
        /// </summary>
        private void ResponseV3WaitFileProcessedResult(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght;
            FieldTreeNode resultNode;
            ZensaVel.FileErrorCode status;
            // status comes from the decoder's out parameter and is shown only in the failure
            // branch.
            if (ZensaVel.ZensaVelMessageDecoding.DecodeWaitFileProcessedResponse(message, out status))
            {
                extraDataLenght = 1;
                resultNode = new FieldTreeNode(Translator["COMMON_OK"], startIndex, 1, offset);
                extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.WaitFileProcessed.ToString(), startIndex, extraDataLenght, offset);
                extraDataNode.Subfields.Add(resultNode);
            }            
            else
            {
                extraDataLenght = 3;
                resultNode = new FieldTreeNode(Translator["COMMON_KO"], startIndex, 1, offset);
                FieldTreeNode valueNode = new FieldTreeNode(Translator["BV_ERROR_CODE"], status.ToString() , startIndex + 1, 2, offset);
                extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.WaitFileProcessed.ToString(), startIndex, extraDataLenght, offset);
                extraDataNode.Subfields.Add(resultNode);
                extraDataNode.Subfields.Add(valueNode);
            }   
        }

        /// <summary>
        /// Success takes one position. Failure takes three in a single KO node whose value joins
        /// the translated BV_ERROR_CODE word and the file error enum name.
        /// </summary>
        private void ResponseV3WriteFileResult(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght;
            FieldTreeNode resultNode;
            ZensaVel.FileErrorCode errorCode;
            if (ZensaVel.ZensaVelMessageDecoding.DecodeWriteFileResponse(message, out errorCode))
            {
                extraDataLenght = 1;
                resultNode = new FieldTreeNode(Translator["COMMON_OK"], startIndex, extraDataLenght, offset);
            }
            else
            {
                extraDataLenght = 3;
                resultNode = new FieldTreeNode(Translator["COMMON_KO"], Translator["BV_ERROR_CODE"] + " " + errorCode.ToString(), startIndex, extraDataLenght, offset);
            }
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.WriteFile.ToString(), startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(resultNode);
        }

        /// <summary>
        /// Fixed-width V3 query reply: device text 64, device type 2, firmware 7, auxiliary
        /// firmware 7, hardware 6, serial number 12, protocol version 6 and parent 2, which add up
        /// to 106. From startIndex 6 the parent field falls at 110..111.
        /// </summary>
        private void ResponseV3Query(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 106;
            int innerIndex = startIndex;
            // The fields are taken from one decoded DeviceInfoMultisense. Version, serial and text
            // fields are shown as the decoder's strings without further formatting.
            ZensaVel.DeviceInfoMultisense resultsQuery = ZensaVel.ZensaVelMessageDecoding.DecodeQueryV3Response(message);

            FieldTreeNode deviceTextNode = new FieldTreeNode(Translator["DS_DETAILS_DEVICETEXT"], resultsQuery.DeviceText, innerIndex, 64, offset);
            FieldTreeNode deviceTypeNode = new FieldTreeNode(Translator["DS_DETAILS_DEVTYPE"], resultsQuery.DeviceType.ToString(), innerIndex = innerIndex + 64, 2, offset);
            FieldTreeNode fwVersionNode = new FieldTreeNode(Translator["DS_DETAILS_FWVERSION"], resultsQuery.FwVersion, innerIndex = innerIndex + 2, 7, offset);
            FieldTreeNode auxFWVersionNode = new FieldTreeNode(Translator["DS_DETAILS_AUXFW"], resultsQuery.AuxFWVersion, innerIndex = innerIndex + 7, 7, offset);
            FieldTreeNode hwVersionNode = new FieldTreeNode(Translator["DS_DETAILS_HWVERSION"], resultsQuery.HWVersion, innerIndex = innerIndex + 7, 6, offset);
            FieldTreeNode serialNumberNode = new FieldTreeNode(Translator["DS_DETAILS_SERIALNUM"], resultsQuery.SerialNumber, innerIndex = innerIndex + 6, 12, offset);
            FieldTreeNode snProtocolVersionNode = new FieldTreeNode(Translator["DS_DETAILS_SNVERSION"], resultsQuery.SNProtocolVersion, innerIndex = innerIndex + 12, 6, offset);
            FieldTreeNode parentNode;
            // Parent 0 is shown as COMMON_NONE. Any other value is padded to three digits, so 12
            // appears as "012".
            if (resultsQuery.Parent == 0)
            {
                parentNode = new FieldTreeNode(Translator["DS_DETAILS_PARENT"], Translator["COMMON_NONE"], innerIndex = innerIndex + 6, 2, offset);
            }
            else
            {
                parentNode = new FieldTreeNode(Translator["DS_DETAILS_PARENT"], resultsQuery.Parent.ToString("000"), innerIndex = innerIndex + 6, 2, offset);
            }

            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.Query.ToString(), startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(deviceTextNode);
            extraDataNode.Subfields.Add(deviceTypeNode);
            extraDataNode.Subfields.Add(fwVersionNode);
            extraDataNode.Subfields.Add(auxFWVersionNode);
            extraDataNode.Subfields.Add(hwVersionNode);
            extraDataNode.Subfields.Add(serialNumberNode);
            extraDataNode.Subfields.Add(snProtocolVersionNode);
            extraDataNode.Subfields.Add(parentNode);

        }

        /// <summary>
        /// The decoder's bool selects between a one-position OK result and a three-position KO
        /// result. The extra-data span matches the result node, and no error code is shown.
        /// </summary>
        private void ResponseV3ConfigurationSession(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 0;
            FieldTreeNode resultNode;
            if (ZensaVel.ZensaVelMessageDecoding.DecodeConfigurationSessionResponse(message))
            {
                extraDataLenght = 1;
                resultNode = new FieldTreeNode(Translator["COMMON_OK"], startIndex, extraDataLenght, offset);
            }
            else
            {
                extraDataLenght = 3;
                resultNode = new FieldTreeNode(Translator["COMMON_KO"], startIndex, extraDataLenght, offset);
            }
            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], Translator["BV_OPERATION_RESULT"], startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(resultNode);
        }

        /// <summary>
        /// Lays out the status reply as 23 consecutive fields that add up to 62 positions. Under
        /// Version330 the flags field is 8 wide instead of 2, which gives 68. Levels use two
        /// decimals and the percentage unit; flow limits use two decimals and the flow unit.
        /// </summary>
        private void ResponseV3GetStatus(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 62;
            int statusFlagsLength = 2;
            // Only the exact Version330 value changes the widths. Every other version, including
            // an unset one, uses the 62-position layout.
            if (ZensaVel.ZensaVelProtocol.ZensaVelProtocolVersion == ZensaVel.ZensaVelVersion.Version330)
            {
                extraDataLenght = 68;
                statusFlagsLength = 8;
            }
            int innerIndex = startIndex;
            // One call decodes every status field. Each node reads one property, and every
            // position is advanced inside the constructor call.
            ZensaVel.DeviceStatus status = ZensaVel.ZensaVelMessageDecoding.DecodeStatusResponse(message);
            FieldTreeNode statusFlagsNode = new FieldTreeNode(Translator["BV_STATUS_FLAGS"], status.StatusFlags.ToString(), innerIndex, statusFlagsLength, offset);
            // The learning period follows the flags, statusFlagsLength positions after
            // startIndex. It is one position wide, so the detector level starts right after it.
            FieldTreeNode learningPeriodNode = new FieldTreeNode(Translator["BV_LEARN_PERIOD"], status.LearningPeriod.ToString(), innerIndex = innerIndex + statusFlagsLength, 1, offset);
            FieldTreeNode detectorLevelNode = new FieldTreeNode(Translator["DS_LEVELS_LEVEL"], status.DetectorLevel.ToString("0.00") + " " + Translator["COMMON_LEVEL_UNITS_PERCENTAGE"], innerIndex = innerIndex + 1, 2, offset);
            FieldTreeNode bargraphNode = new FieldTreeNode(Translator["BV_BARGRAPH"], status.Bargraph.ToString(), innerIndex = innerIndex + 2, 2, offset);
            FieldTreeNode fire1LevelNode = new FieldTreeNode(Translator["DS_LEVELS_FIRE1"], status.Fire1Level.ToString("0.00") + " " + Translator["COMMON_LEVEL_UNITS_PERCENTAGE"], innerIndex = innerIndex + 2, 2, offset);
            FieldTreeNode fire2LevelNode = new FieldTreeNode(Translator["DS_LEVELS_FIRE2"], status.Fire2Level.ToString("0.00") + " " + Translator["COMMON_LEVEL_UNITS_PERCENTAGE"], innerIndex = innerIndex + 2, 2, offset);
            FieldTreeNode auxLevelNode = new FieldTreeNode(Translator["DS_LEVELS_AUX"], status.AuxLevel.ToString("0.00") + " " + Translator["COMMON_LEVEL_UNITS_PERCENTAGE"], innerIndex = innerIndex + 2, 2, offset);
            FieldTreeNode preAlarmLevelNode = new FieldTreeNode(Translator["DS_LEVELS_PREALARM"], status.PreAlarmLevel.ToString("0.00") + " " + Translator["COMMON_LEVEL_UNITS_PERCENTAGE"], innerIndex = innerIndex + 2, 2, offset);
            FieldTreeNode fastLearnTimeNode = new FieldTreeNode(Translator["BV_FAST_LEARN_TIME"], status.FastLearnTime.ToString(), innerIndex = innerIndex + 2, 2, offset);

            FieldTreeNode dayNightSensiviyNode;

            // DayNight true is labelled as day sensitivity and false as night, in a single
            // position.
            if (status.DayNight)
                dayNightSensiviyNode = new FieldTreeNode(Translator["BV_SENSITIVITY"], Translator["DS_DAYNIGHT_DAY"], innerIndex = innerIndex + 2, 1, offset);
            else
                dayNightSensiviyNode = new FieldTreeNode(Translator["BV_SENSITIVITY"], Translator["DS_DAYNIGHT_NIGHT"], innerIndex = innerIndex + 2, 1, offset);
            FieldTreeNode filterStatusNode = new FieldTreeNode(Translator["COMMON_FILTER"], status.FilterStatus.ToString() + " " + Translator["COMMON_LEVEL_UNITS_PERCENTAGE"], innerIndex = innerIndex + 1, 2, offset);
            // Air speed is derived rather than read: Flow × 1000 / 22.43, shown with default
            // double formatting instead of two decimals. A flow of 2.243 gives 100 before
            // formatting.
            FieldTreeNode airSpeedFreeNode = new FieldTreeNode(Translator["BV_AIR_SPEED"], (status.Flow * 1000d / 22.43).ToString() + " " + Translator["BV_UNITS_MM_S"], innerIndex = innerIndex + 2, 4, offset);
            FieldTreeNode temperatureNode = new FieldTreeNode(Translator["BV_TEMPERATURE"], status.Temperature.ToString() + " " + Translator["COMMON_TEMPERATURE_UNITS_DEGREE"], innerIndex = innerIndex + 4, 4, offset);
            FieldTreeNode longTermDriftNode = new FieldTreeNode(Translator["BV_LONG_TERM_DRIFT"], status.Drift.ToString() + " " + Translator["COMMON_LEVEL_UNITS_PERCENTAGE"], innerIndex = innerIndex + 4, 2, offset);
            FieldTreeNode blowerSpead = new FieldTreeNode(Translator["FID_BLOWER_SPEED"], status.BlowerSpeed.ToString(), innerIndex = innerIndex + 2, 2, offset);
            FieldTreeNode flowLowNode = new FieldTreeNode(Translator["DS_FLOW_LOW"], status.FlowLowLimit.ToString("0.00") + " " + Translator["COMMON_FLOW_UNIT_LPM"], innerIndex = innerIndex + 2, 4, offset);
            FieldTreeNode flowHighNode = new FieldTreeNode(Translator["DS_FLOW_HIGH"], status.FlowHighLimit.ToString("0.00") + " " + Translator["COMMON_FLOW_UNIT_LPM"], innerIndex = innerIndex + 4, 4, offset);
            FieldTreeNode flowLowLTNode = new FieldTreeNode(Translator["BV_FLOW_LOW_LT"], status.FlowLowLimitLT.ToString("0.00") + " " + Translator["COMMON_FLOW_UNIT_LPM"], innerIndex = innerIndex + 4, 4, offset);
            FieldTreeNode flowHighLTNode = new FieldTreeNode(Translator["BV_FLOW_HIGH_LT"], status.FlowHighLimitLT.ToString("0.00") + " " + Translator["COMMON_FLOW_UNIT_LPM"], innerIndex = innerIndex + 4, 4, offset);
            FieldTreeNode flowLowRangeNode = new FieldTreeNode(Translator["BV_FLOW_LOW_RANGE"], status.FlowLowRange.ToString("0.00") + " " + Translator["COMMON_FLOW_UNIT_LPM"], innerIndex = innerIndex + 4, 4, offset);
            FieldTreeNode flowHighRangeNode = new FieldTreeNode(Translator["BV_FLOW_HIGH_RANGE"], status.FlowHighRange.ToString("0.00") + " " + Translator["COMMON_FLOW_UNIT_LPM"], innerIndex = innerIndex + 4, 4, offset);
            FieldTreeNode blowerSpeadRPM = new FieldTreeNode(Translator["FID_BLOWER_SPEED"], status.BlowerSpeedRPM.ToString() + " " + Translator["COMMON_RPM_UNIT"], innerIndex = innerIndex + 4, 4, offset);
            FieldTreeNode pipeCalibrationTimeNode = new FieldTreeNode(Translator["BV_PIPE_CALIB_TIME"], status.PipeCalibrationTime.ToString() + " " + Translator["COMMON_MINS"], innerIndex = innerIndex + 4, 2, offset);

            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.Status.ToString(), startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(statusFlagsNode);
            extraDataNode.Subfields.Add(learningPeriodNode);
            extraDataNode.Subfields.Add(detectorLevelNode);
            extraDataNode.Subfields.Add(bargraphNode);
            extraDataNode.Subfields.Add(fire1LevelNode);
            extraDataNode.Subfields.Add(fire2LevelNode);
            extraDataNode.Subfields.Add(auxLevelNode);
            extraDataNode.Subfields.Add(preAlarmLevelNode);
            extraDataNode.Subfields.Add(fastLearnTimeNode);
            extraDataNode.Subfields.Add(dayNightSensiviyNode);
            extraDataNode.Subfields.Add(filterStatusNode);
            extraDataNode.Subfields.Add(airSpeedFreeNode);
            extraDataNode.Subfields.Add(temperatureNode);
            extraDataNode.Subfields.Add(longTermDriftNode);
            extraDataNode.Subfields.Add(blowerSpead);
            extraDataNode.Subfields.Add(flowLowNode);
            extraDataNode.Subfields.Add(flowHighNode);
            extraDataNode.Subfields.Add(flowLowLTNode);
            extraDataNode.Subfields.Add(flowHighLTNode);
            extraDataNode.Subfields.Add(flowLowRangeNode);
            extraDataNode.Subfields.Add(flowHighRangeNode);
            extraDataNode.Subfields.Add(blowerSpeadRPM);
            extraDataNode.Subfields.Add(pipeCalibrationTimeNode);

        }

        /// <summary>
        /// Day, month, year, hours, minutes and seconds are shown as decoded numbers in consecutive
        /// fields. Month is one position wide and year three, and each node is advanced from the
        /// previous one's width.
        /// </summary>
        private void ResponseV3GetDateTime(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 12;
            int innerIndex = startIndex;
            // All six values come from one decoded DeviceTime and are shown as plain numbers,
            // without date formatting or culture.
            ZensaVel.DeviceTime returnedDate = ZensaVel.ZensaVelMessageDecoding.DecodeGetDateTimeResponse(message);
            FieldTreeNode dayNode = new FieldTreeNode(Translator["COMMON_DAY"], returnedDate.Day.ToString(), innerIndex, 2, offset);
            FieldTreeNode monthNode = new FieldTreeNode(Translator["COMMON_MONTH"], returnedDate.Month.ToString(), innerIndex = innerIndex + 2, 1, offset);
            FieldTreeNode yearNode = new FieldTreeNode(Translator["COMMON_YEAR"], returnedDate.Year.ToString(), innerIndex = innerIndex + 1, 3, offset);
            FieldTreeNode hoursNode = new FieldTreeNode(Translator["COMMON_HOUR"], returnedDate.Hours.ToString(), innerIndex = innerIndex + 3, 2, offset);
            FieldTreeNode minutesNode = new FieldTreeNode(Translator["COMMON_MINUTE"], returnedDate.Minutes.ToString(), innerIndex = innerIndex + 2, 2, offset);
            FieldTreeNode secondsNode = new FieldTreeNode(Translator["COMMON_SECONDS"], returnedDate.Seconds.ToString(), innerIndex = innerIndex + 2, 2, offset);

            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.GetDateTime.ToString(), startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(dayNode);
            extraDataNode.Subfields.Add(monthNode);
            extraDataNode.Subfields.Add(yearNode);
            extraDataNode.Subfields.Add(hoursNode);
            extraDataNode.Subfields.Add(minutesNode);
            extraDataNode.Subfields.Add(secondsNode);
        }

        /// <summary>
        /// Shared by V2 and V3 histogram replies, with a fixed span of 285. The first 29 positions
        /// hold the header fields from class count to alarm factor. Two 128-position blocks follow,
        /// one for the fast histogram and one for the slow histogram.
        /// </summary>
        private void ResponseHistogram(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 285;
            int innerIndex = startIndex;
            ZensaVel.DeviceHistogram histogram = ZensaVel.ZensaVelMessageDecoding.DecodeHistogramResponse(message, false);
            // The class count is padded to two digits and the width to two decimals. The count
            // also controls how many class entries each block below contains.
            FieldTreeNode numClassNode = new FieldTreeNode(Translator["BV_NUMCLASS"], histogram.NumClasses.ToString("00"), innerIndex, 2, offset);
            FieldTreeNode widthClassNode = new FieldTreeNode(Translator["BV_WIDTH"], histogram.WidthClasses.ToString("0.00"), innerIndex = innerIndex + 2, 2, offset);
            FieldTreeNode oscNode = new FieldTreeNode(Translator["BV_OSC"], histogram.Obscuration.ToString("0.00"), innerIndex = innerIndex + 2, 4, offset);
            string periodString = "";
            // Period true is labelled HIST_NIGHT and false DS_TIME_DAY.
            if (histogram.Period)
                periodString = Translator["HIST_NIGHT"];
            else
                periodString = Translator["DS_TIME_DAY"];
            FieldTreeNode periodNode = new FieldTreeNode(Translator["BV_PERIOD"], periodString, innerIndex = innerIndex + 4, 1, offset);
            FieldTreeNode meanNode = new FieldTreeNode(Translator["BV_MEAN"], histogram.Mean.ToString("0.00"), innerIndex = innerIndex + 1, 4, offset);
            FieldTreeNode varNode = new FieldTreeNode(Translator["BV_VAR"], histogram.Variance.ToString("0.00"), innerIndex = innerIndex + 4, 4, offset);
            FieldTreeNode fire2Node = new FieldTreeNode(Translator["DS_LEVELS_FIRE2"], histogram.Fire2.ToString("0.00"), innerIndex = innerIndex + 4, 2, offset);
            FieldTreeNode fire1Node = new FieldTreeNode(Translator["DS_LEVELS_FIRE1"], histogram.Fire1.ToString("0.00"), innerIndex = innerIndex + 2, 2, offset);
            FieldTreeNode prealarmNode = new FieldTreeNode(Translator["DS_LEVELS_PREALARM"], histogram.PreAlarm.ToString("0.00"), innerIndex = innerIndex + 2, 2, offset);
            FieldTreeNode auxAlarmNode = new FieldTreeNode(Translator["DS_LEVELS_AUX"], histogram.AuxAlarm.ToString("0.00"), innerIndex = innerIndex + 2, 2, offset);
            FieldTreeNode detectorLevelNode = new FieldTreeNode(Translator["DS_LEVELS_LEVEL"], histogram.DetectorOutput.ToString("0.00"), innerIndex = innerIndex + 2, 2, offset);
            FieldTreeNode fastLearnNode = new FieldTreeNode(Translator["DS_LEVELS_FASTLEARN"], histogram.FastLearn.ToString() + " " + Translator["COMMON_MINS"], innerIndex = innerIndex + 2, 1, offset);
            FieldTreeNode alarmFactorNode = new FieldTreeNode(Translator["DS_LEVELS_FACTOR"], histogram.AlarmFactor.ToString(), innerIndex = innerIndex + 1, 1, offset);
            // The fast block starts at startIndex + 29, right after the one-position alarm factor.
            FieldTreeNode fastHistogramClassNode = new FieldTreeNode(Translator["BV_FASTHIST"],innerIndex = innerIndex + 1, 128, offset);

            // The loop increments before use, so starting two back puts class 0 at the block start
            // and class i at block start + 2i. Sixty-four classes fill the 128 positions exactly.
            // Both loops run NumClasses times, so each histogram array must hold at least that
            // many entries or the indexing throws.
            int offSetIndex = innerIndex - 2;
            for (int i = 0; i < histogram.NumClasses; i++)
            {
                FieldTreeNode fastHistogramNode = new FieldTreeNode(Translator["BV_FASTHIST"] + Translator["COMMON_SEPARATOR_SYMBOL"], histogram.FastHistogramClass[i].ToString("0.00"), offSetIndex = offSetIndex + 2, 2, offset);
                fastHistogramClassNode.Subfields.Add(fastHistogramNode);
            }
            // The slow block starts 128 positions after the fast block, and its entries are placed
            // with the same stepping.
            FieldTreeNode slowHistogramClassNode = new FieldTreeNode(Translator["BV_CURRENT"], innerIndex = innerIndex + 128, 128, offset);
            offSetIndex = innerIndex - 2;
            for (int i = 0; i < histogram.NumClasses; i++)
            {
                FieldTreeNode slowHistogramNode = new FieldTreeNode(Translator["BV_CURRENT"] + Translator["COMMON_SEPARATOR_SYMBOL"], histogram.SlowHistogramClass[i].ToString("0.00"), offSetIndex = offSetIndex + 2, 2, offset);
                slowHistogramClassNode.Subfields.Add(slowHistogramNode);
            }

            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.Histogram.ToString(), startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(numClassNode);
            extraDataNode.Subfields.Add(widthClassNode);
            extraDataNode.Subfields.Add(oscNode);
            extraDataNode.Subfields.Add(periodNode);
            extraDataNode.Subfields.Add(meanNode);
            extraDataNode.Subfields.Add(varNode);
            extraDataNode.Subfields.Add(fire2Node);
            extraDataNode.Subfields.Add(fire1Node);
            extraDataNode.Subfields.Add(prealarmNode);
            extraDataNode.Subfields.Add(auxAlarmNode);
            extraDataNode.Subfields.Add(detectorLevelNode);
            extraDataNode.Subfields.Add(fastLearnNode);
            extraDataNode.Subfields.Add(alarmFactorNode);
            extraDataNode.Subfields.Add(fastHistogramClassNode);
            extraDataNode.Subfields.Add(slowHistogramClassNode);
        }

        /// <summary>
        /// First decodes the reply as segment 0 to learn the segment ID, then picks one of three
        /// layouts: the segment-0 header, a cancel marker, or a data segment, which is decoded
        /// again with DecodeFileSegmentNResponse. Widths follow the same version rule as the poll:
        /// Version341 or value 0 uses 8-position segment fields and cancel ID 0xFFFFFFFF; otherwise
        /// fields are 4 positions and 0xFFFF.
        /// </summary>
        private void ResponseV3GetFile(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int extraDataLenght = 0;
            int innerIndex = startIndex;
            ZensaVel.FileID fileID;
            UInt32 segmentId;
            int totalSegments, totalFileLength;
            byte fileFormatVersion;
            double segmentLenght = 0;
            // segmentLenght is filled by the decoder but not used to build any node below.
            ZensaVel.ZensaVelMessageDecoding.DecodeFileSegment0Response(message, out fileID, out segmentId, out totalSegments, out totalFileLength, out fileFormatVersion, out segmentLenght);
            int segmentIDLength = 4;
            int totalSegmentLength = 4;
            int segmentLengthFieldLength = 6;
            UInt32 cancelSegmentID = 0xFFFF;

            if (ZensaVel.ZensaVelProtocol.ZensaVelProtocolVersion == ZensaVel.ZensaVelVersion.Version341 || (int)ZensaVel.ZensaVelProtocol.ZensaVelProtocolVersion == 0)
            {
                segmentIDLength = 8;
                segmentLengthFieldLength = 10;
                cancelSegmentID = 0xFFFFFFFF;
                totalSegmentLength = 8;
            }

            FieldTreeNode fileIDNode = new FieldTreeNode(Translator["BV_FILE_ID"], fileID.ToString(), innerIndex, 2, offset);
            FieldTreeNode segmentIDNode = new FieldTreeNode(Translator["BV_SEGMENT_ID"], segmentId.ToString(), innerIndex = innerIndex + 2, segmentIDLength, offset);
            if(segmentId == 0)
            {
                // Under Version340 the segment ID stays 4 positions wide, but the segment-count
                // node is shown 8 wide.
                if(ZensaVel.ZensaVelProtocol.ZensaVelProtocolVersion == ZensaVel.ZensaVelVersion.Version340)
                {
                    totalSegmentLength = 8;
                }

                // Example: with 8-wide fields the span is 2 + 8 + 8 + 8 + 2 = 28, and with 4-wide
                // fields it is 20.
                extraDataLenght = 2 // file ID length
                    + segmentIDLength  // segment ID length
                    + totalSegmentLength // number of segments length
                    + 8 // file length length
                    + 2; // File format version
                FieldTreeNode totalSegmentsNode = new FieldTreeNode(Translator["BV_NUM_SEGMENTS"], totalSegments.ToString(), innerIndex = innerIndex + segmentIDLength, totalSegmentLength, offset);
                FieldTreeNode totalFileLenghtNode = new FieldTreeNode(Translator["BV_FILE_LENGTH"], totalFileLength.ToString(), innerIndex = innerIndex + totalSegmentLength, 8, offset);
                FieldTreeNode fileFormatVersionNode = new FieldTreeNode(Translator["BV_FILE_FORMAT_VERSION"], fileFormatVersion.ToString(), innerIndex = innerIndex + 8, 2, offset);

                extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.GetFile.ToString(), startIndex, extraDataLenght, offset);
                extraDataNode.Subfields.Add(fileIDNode);
                extraDataNode.Subfields.Add(segmentIDNode);
                extraDataNode.Subfields.Add(totalSegmentsNode);
                extraDataNode.Subfields.Add(totalFileLenghtNode);
                extraDataNode.Subfields.Add(fileFormatVersionNode);
            }
            else if(segmentId == cancelSegmentID)
            {
                // A cancel reply spans only the file ID and segment ID, 6 or 10 positions. The
                // cancel marker reuses the segment ID's position and width, because innerIndex
                // still points there.
                extraDataLenght = segmentLengthFieldLength; // file ID, segment ID, and the 4 bytes of field segment id lenght 
                extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.GetFile.ToString(), startIndex, extraDataLenght, offset);
                extraDataNode.Subfields.Add(fileIDNode);
                extraDataNode.Subfields.Add(segmentIDNode);
                FieldTreeNode cancelNode = new FieldTreeNode(Translator["BV_CANCEL_TX"], innerIndex, segmentIDLength, offset);
                extraDataNode.Subfields.Add(cancelNode);
            }
            else
            {
                // A data segment is decoded a second time to get its payload. The span is the
                // header (6 or 10) plus the payload length, so 20 payload bytes with 4-wide fields
                // give 26.
                byte[] data = ZensaVel.ZensaVelMessageDecoding.DecodeFileSegmentNResponse(message, out fileID, out segmentId);
                extraDataLenght = segmentLengthFieldLength + data.Length; // file ID, segment ID, and the 4 bytes of field segment id length + data length

                extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.GetFile.ToString(), startIndex, extraDataLenght, offset);
                extraDataNode.Subfields.Add(fileIDNode);
                extraDataNode.Subfields.Add(segmentIDNode);
                // The segment-length node starts right after the segment ID and spans the payload.
                // Its value is the payload length in decimal.
                FieldTreeNode segmentLengtNode = new FieldTreeNode(Translator["BV_SEGMENT_LENGTH"], data.Length.ToString() , innerIndex = innerIndex + segmentIDLength, data.Length, offset);
                extraDataNode.Subfields.Add(segmentLengtNode);                
            }
        }

        /// <summary>
        /// The span is the length of the extra data returned by DecodeExtraData. A single node
        /// shows the decoded parameter ID's enum name across all of it.
        /// </summary>
        private void ResponseV3ReadParameters(byte[] message, out FieldTreeNode extraDataNode, int startIndex, int offset)
        {
            int innerIndex = startIndex;
            int extraDataLenght = ZensaVel.ZensaVelDecodingTools.DecodeExtraData(message).Length;
            ZensaVel.ProgrammableParameters resultParameter = ZensaVel.ZensaVelMessageDecoding.DecodeGetParammetersIDV3Response(message);

            FieldTreeNode programableParameterIDNode = new FieldTreeNode(Translator["BV_PROG_PARAM_ID"], resultParameter.ToString(),innerIndex, extraDataLenght, offset);

            extraDataNode = new FieldTreeNode(Translator["BV_EXTRADATA"], ZensaVel.Command.GetFunction.ToString(), startIndex, extraDataLenght, offset);
            extraDataNode.Subfields.Add(programableParameterIDNode);
        }

        #endregion

        #endregion
    }
}
