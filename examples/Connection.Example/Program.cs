// Connects by Ethernet to the host and port given, sends the text given and prints the reply.
// Usage: dotnet run --project examples/Connection.Example -- 127.0.0.1 5000 hello
using System;
using System.Net;
using System.Text;
using System.Threading;
using Connection;

IConnection connection = new ConnectionFactory().CreateEthernet(IPAddress.Parse(args[0]), int.Parse(args[1]));
connection.Open();
connection.WriteData(Encoding.ASCII.GetBytes(args.Length > 2 ? args[2] : "hello"));
byte[] reply = new byte[0];
for (int i = 0; i < 100 && reply.Length == 0; i++)
{
	Thread.Sleep(20);
	reply = connection.ReadData();
}
Console.WriteLine("Reply: " + BitConverter.ToString(reply) + " \"" + Encoding.ASCII.GetString(reply) + "\"");
connection.Close();
