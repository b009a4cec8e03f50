// Builds a Send Command frame around the bytes given, prints it, checks it and parses it back.
// Usage: dotnet run --project examples/PCInterfaceProtocol.Example -- 10 20 30
using System;
using System.Linq;
using PCInterfaceProtocol;

byte[] payload = args.Length > 0 ? args.Select(a => Convert.ToByte(a, 16)).ToArray() : new byte[] { 0x10, 0x20, 0x30 };
byte[] frame = PCIProtocol.CreateSendCommandMsg(payload);
Console.WriteLine("Frame:   " + BitConverter.ToString(frame));
Console.WriteLine("Valid:   " + PCIProtocol.IsValidMsg(frame));
Console.WriteLine("Type:    " + PCIProtocol.MsgTypeReceived(frame) + ", data length " + PCIProtocol.DataLength(frame));
Console.WriteLine("Payload: " + BitConverter.ToString(PCIProtocol.DecodeSendCommandMsg(frame)));
