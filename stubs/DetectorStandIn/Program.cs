// Stand-in for a detector bus (a device is not rebuilt): listens on 127.0.0.1 at the port given and
// answers ZensaVel polls, plain (as an Ethernet converter) or inside a PCI session (as a display
// that checks the PIN), until Enter is pressed.
// Usage: dotnet run --project stubs/DetectorStandIn -- [port, 2505 by default] [--pin 1234]
using System;
using System.Threading;
using DetectorStandIn;

int pin = 0;
int pinArgument = Array.IndexOf(args, "--pin");
if (pinArgument >= 0)
{
    pin = int.Parse(args[pinArgument + 1]);
}
using (StandIn standIn = new StandIn(args.Length > 0 && pinArgument != 0 ? int.Parse(args[0]) : 2505, pin))
{
    standIn.Start();
    Console.WriteLine("Detector stand-in on 127.0.0.1:" + standIn.Port + ", PIN " + pin.ToString("D4") + "; devices at " + string.Join(", ", standIn.Bus.Addresses) + ". Enter stops it.");
    if (Console.ReadLine() == null)
    {
        // No console to read (started in the background): runs until it is killed.
        Thread.Sleep(Timeout.Infinite);
    }
}
