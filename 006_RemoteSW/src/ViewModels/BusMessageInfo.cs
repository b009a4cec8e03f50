/*
 * Decodes one captured bus message into display fields: capture time, sender, receiver and a
 * readable message type. The constructor is the only writer and takes one of two paths. A PC
 * interface protocol frame is decoded for its command, and when that command wraps a ZensaVel
 * message the inner bytes are extracted and decoded as well. A raw ZensaVel message is decoded
 * directly, and the sent flag decides its direction. Fixed endpoints are shown through translator
 * labels and devices by their bus address.
 */
using System;
using System.Linq;
using PCInterfaceProtocol;
using RemoteSW.Languages;
using ZensaVel;
using Command = PCInterfaceProtocol.Command;

namespace RemoteSW.ViewModels
{
    public class BusMessageInfo
    {
        public DateTime Timestamp { get; private set; }

        // Sender
        public string FromAddress { get; private set; }

        // Receiver
        public string ToAddress { get; private set; }

        // PCI Message (entire data)
        public byte[] PCIMessageBytes { get; private set; }

        // ZensaVel Messages
        public byte[] ZensaVelMessageBytes { get; private set; }

        // PC Interface protocol info
        public Command PCIMessageCode { get; private set; }
        // PC Interface protocol message to string
        public string PCIMessageStr { get; private set; }

        // ZensaVel protocol info
        public ZensaVel.Command ZensaVelMessageCode { get; private set; }
        public ZensaVel.StartChar ZensaVelMessageStartChar { get; private set; }
        // ZensaVel protocol message to string
        public string ZensaVelMessageStr { get; private set; }

        // Flag for messages carried in the PC Interface protocol
        public bool IsMultiSenseMessage { get; private set; }

        // Translator
        private ITranslator _translator;

        /// <summary>
        /// Every property is set here and cannot change afterwards. The sent flag is read only on
        /// the raw ZensaVel path.
        /// </summary>
        public BusMessageInfo(Languages.ITranslator translator, byte[] message, bool isMultiSenseMessage, bool sent)
        {
            _translator = translator;
            //Save timestamp
            Timestamp = DateTime.Now;

            // Save information in appropriate fields:
            if (isMultiSenseMessage == true)
            {
                IsMultiSenseMessage = true;
                PCIMessageBytes = message;
                // PCIMessageStr comes from Enum.GetName, which returns null for a code that is not
                // a named Command member.
                PCIMessageCode = PCIProtocol.MsgTypeReceived(PCIMessageBytes);
                PCIMessageStr = Enum.GetName(typeof(Command), PCIMessageCode);

                // Received ZensaVel message: the inner frame comes from the device, so the device
                // address is the sender and the BV_FROM_TO_CM label is the receiver.
                if (PCIMessageCode == Command.ZensavelMessageReceived)
                {
                    ZensaVelMessageBytes = PCInterfaceProtocol.PCIProtocol.DecodeSNMsgReceived(PCIMessageBytes);
                    ZensaVelMessageCode = ZensaVelDecodingTools.DecodeMessageType(ZensaVelMessageBytes);
                    ZensaVelMessageStartChar = ZensaVelDecodingTools.DecodeStartChar(ZensaVelMessageBytes);

                    // Short polls and short responses are labelled by their start character only.
                    // Other messages add the command name, as "StartChar - Command".
                    if (ZensaVelMessageDecoding.IsShortPollOrShortResponse(ZensaVelMessageBytes))
                    {
                        ZensaVelMessageStr = Enum.GetName(typeof(ZensaVel.StartChar), ZensaVelMessageStartChar);
                    }
                    else
                    {
                        ZensaVelMessageStr = Enum.GetName(typeof(ZensaVel.StartChar), ZensaVelMessageStartChar) + " - " + Enum.GetName(typeof(ZensaVel.Command), ZensaVelMessageCode);
                    }
                    // The "000" format pads the address to three digits, so address 7 shows as
                    // 007.
                    FromAddress = ZensaVelDecodingTools.GetDeviceAddress(ZensaVelMessageBytes).ToString("000");
                    ToAddress = _translator["BV_FROM_TO_CM"];
                }
                // if multiPCI message is a command sent from PC to MS:
                else if(PCIMessageCode == Command.SendCommand)
                {
                    // Outgoing command: the BV_FROM_TO_PC label is the sender and the device
                    // address inside the command is the receiver.
                    ZensaVelMessageBytes = PCInterfaceProtocol.PCIProtocol.DecodeSendCommandMsg(PCIMessageBytes);
                    ZensaVelMessageCode = ZensaVelDecodingTools.DecodeMessageType(ZensaVelMessageBytes);
                    ZensaVelMessageStartChar = ZensaVelDecodingTools.DecodeStartChar(ZensaVelMessageBytes);

                    // This branch always uses the two-part label, with no short-poll check.
                    ZensaVelMessageStr = Enum.GetName(typeof(ZensaVel.StartChar), ZensaVelMessageStartChar) + " - " + Enum.GetName(typeof(ZensaVel.Command), ZensaVelMessageCode);
                    FromAddress = _translator["BV_FROM_TO_PC"];
                    ToAddress = ZensaVelDecodingTools.GetDeviceAddress(ZensaVelMessageBytes).ToString("000");
                }
                else
                {
                    // Interface-level commands with no ZensaVel payload only get endpoint labels.
                    switch(PCIMessageCode)
                    { 
                        case Command.CommunicationAccepted:
                        case Command.ACK:
			            case Command.NACK:
                            FromAddress = _translator["BV_FROM_TO_MS"];
                            ToAddress = _translator["BV_FROM_TO_PC"];
                            break;

			            case Command.OpenSession:
			            case Command.CloseSession:
			            case Command.Listen:
			            case Command.StopListen:
			            case Command.Hearbeat:
                            FromAddress = _translator["BV_FROM_TO_PC"];
                            ToAddress = _translator["BV_FROM_TO_MS"];
                            break;

			            // Any other command leaves FromAddress and ToAddress null.
			            default:
                            break;
                    }

                    // On this path ZensaVelMessageCode and ZensaVelMessageStartChar keep their
                    // default values, and ZensaVelMessageStr stays null.
                    ZensaVelMessageBytes = null;
                }
            }
            else
            {
                // Raw ZensaVel message: PCIMessageCode and PCIMessageStr keep their default
                // values.
                IsMultiSenseMessage = false;
                PCIMessageBytes = null;
                ZensaVelMessageBytes = message;
                ZensaVelMessageCode = ZensaVelDecodingTools.DecodeMessageType(ZensaVelMessageBytes);
                ZensaVelMessageStartChar = ZensaVelDecodingTools.DecodeStartChar(ZensaVelMessageBytes);
                if (ZensaVelMessageDecoding.IsShortPollOrShortResponse(message) == true)
                {
                    ZensaVelMessageStr = Enum.GetName(typeof(ZensaVel.StartChar), ZensaVelMessageStartChar);
                }
                else
                {
                    ZensaVelMessageStr = Enum.GetName(typeof(ZensaVel.StartChar), ZensaVelMessageStartChar) + " - " + Enum.GetName(typeof(ZensaVel.Command), ZensaVelMessageCode);
                }
                // The sent flag sets the direction. Outgoing messages go from the BV_FROM_TO_CM
                // label to the device address; incoming ones go the other way round.
                if (sent == true)
                {
                    FromAddress = _translator["BV_FROM_TO_CM"];
                    ToAddress = ZensaVelDecodingTools.GetDeviceAddress(ZensaVelMessageBytes).ToString("000");
                }
                else
                {
                    FromAddress = ZensaVelDecodingTools.GetDeviceAddress(ZensaVelMessageBytes).ToString("000");
                    ToAddress = _translator["BV_FROM_TO_CM"];
                }
            }
        }
    }
}
