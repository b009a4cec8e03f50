// Builds a ZensaVel query poll for the detector at address 5, prints its bytes, and decodes the
// reply a legacy detector would give (built here with the encoder's own response builder).
using System;
using ZensaVel;

byte[] poll = ZensaVelMessageEncoding.CreateQueryV2Poll(5);
Console.WriteLine("Query poll:  " + BitConverter.ToString(poll));
Console.WriteLine("Valid frame: " + ZensaVelProtocol.IsValidMsg(poll) + ", command " + ZensaVelDecodingTools.DecodeMessageType(poll));

byte[] reply = ZensaVelMessageEncoding.CreateQueryV2Response(5, DeviceType.StratosHSSD, 0, "2.5", 0, "Server room");
Console.WriteLine("Reply:       " + BitConverter.ToString(reply));
DeviceInfo info = ZensaVelMessageDecoding.DecodeQueryResponse(reply);
Console.WriteLine($"Device {ZensaVelDecodingTools.GetDeviceAddress(reply)}: {info.DeviceType}, firmware {info.FwVersion}, text \"{info.DeviceText.TrimEnd()}\"");
