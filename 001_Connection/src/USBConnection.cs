/*
 * Opens a USB virtual serial port exactly as SerialConnection does, but turns an IOException
 * during opening into a USBIOException.
 */
using System;
using System.IO;
using System.IO.Ports;

namespace Connection
{
	/// <summary>
	/// USB connection class to connect to USB devices using CDC-ACM.
	/// Method are derived from RS232 connection class. As some Methods are equal these methods simply 
	/// use the function from RS232 Connection.
	/// </summary>
	public class USBConnection : SerialConnection
	{
		/// <summary>
		/// Constructor for USB connection
		/// </summary>
		/// <param name="portName"></param>
		public USBConnection(string portName):base(portName)
		{}

		/// <summary>
		/// Opens USB Connection to the Port of the USB Device.
		/// </summary>
		public override void Open()
		{
			try
			{
				_comPort.Open();
				IsPortConnected = true;
			}
			catch (IOException ex)
			{
				// Only the message is kept; exceptions that are not IOException pass through
				// unchanged.
				throw new USBIOException(ex.Message);
			}
		}
	}

	/// <summary>
	/// Raised only by USBConnection.Open, in place of an IOException.
	/// </summary>
	public class USBIOException: Exception
	{
		public USBIOException(string exceptionMessage):base(exceptionMessage)
		{}
	}
}
