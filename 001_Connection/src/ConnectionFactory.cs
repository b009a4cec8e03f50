/*
 * Builds each kind of link behind IConnectionFactory, handing its arguments straight to the
 * matching constructor, so callers see only IConnection.
 */
using System.Net;

namespace Connection
{
	public class ConnectionFactory : IConnectionFactory
	{
		public IConnection CreateSerial(string portName)
		{
			return new SerialConnection(portName);
		}

		public IConnection CreateUSB(string portName)
		{
			return new USBConnection(portName);
		}

		public IConnection CreateEthernet(IPAddress ipAddress, int tcpPort)
		{
			return new EthernetConnection(ipAddress, tcpPort);
		}

		public IConnection CreateBluetooth(string deviceName)
		{
			return new BluetoothConnection(deviceName);
		}
	}
}
