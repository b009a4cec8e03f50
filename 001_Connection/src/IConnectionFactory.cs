/*
 * Lets callers get any link type as an IConnection; ConnectionFactory implements it by calling
 * each constructor.
 */
using System.Net;

namespace Connection
{
	public interface IConnectionFactory
	{
		/// <summary>
		/// Gets a connection object for Ethernet communication.
		/// </summary>
		/// <param name="ipAddress"></param>
		/// <param name="tcpPort"></param>
		/// <returns></returns>
		IConnection CreateEthernet(IPAddress ipAddress, int tcpPort);
		
		/// <summary>
		/// Gets a connection object for serial communication.
		/// </summary>
		/// <returns></returns>
		IConnection CreateSerial(string portName);
		IConnection CreateUSB(string portName);
		/// <summary>
		/// The name is looked up in the devices found by a Bluetooth search, so a search must have
		/// been started first.
		/// </summary>
		IConnection CreateBluetooth(string deviceName);
	}
}
