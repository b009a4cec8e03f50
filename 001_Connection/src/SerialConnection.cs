/*
 * Talks to a device over a serial port at 9600 baud, 8 data bits, no parity, one stop bit, with
 * RTS/CTS handshaking. The port is built in the constructor and read and written directly. Open is
 * virtual so USBConnection can change how opening failures surface.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace Connection
{
	public class SerialConnection : IConnection
	{
		protected const int COMM_TX_BUFFER_SIZE = 5000;
		/// <summary>
		/// Unlike the other sizes this is public and mutable, so a change affects every instance's
		/// next ReadData.
		/// </summary>
		public static int COMM_RX_BUFFER_SIZE = 5000;
		protected const int COMM_BAUDRATE = 9600;
		protected const int COMM_DATABITS = 8;

		protected SerialPort _comPort;

		protected string _portName;

		public string PortName
		{
			get { return _portName; }
			set { _portName = value; }
		}

		public bool IsPortConnected { get; set; }

		/// <summary>
		/// Constructor for Serial connections
		/// </summary>
		/// <param name="portName"></param>
		public SerialConnection(string portName)
		{
			_portName = portName;
			ConfigureConnection();
		}

		private void ConfigureConnection()
		{
			_comPort = new SerialPort(_portName, COMM_BAUDRATE, Parity.None, COMM_DATABITS, StopBits.One);

			_comPort.Handshake = Handshake.RequestToSend;
			_comPort.RtsEnable = true;
			_comPort.DtrEnable = true;

			_comPort.WriteTimeout = 2000;
			// Zero read timeout; ReadData checks BytesToRead first, so Read is only called when
			// data is waiting.
			_comPort.ReadTimeout = 0;
		}

		public virtual void Open()
		{
			_comPort.Open();
			IsPortConnected = true;
		}

		/// <summary>
		/// Reads available data from the serial connection
		/// </summary>
		/// <returns></returns>
		public byte[] ReadData()
		{
			byte[] readData;

			byte[] data = new byte[COMM_RX_BUFFER_SIZE];
			if (_comPort.BytesToRead > 0)
			{
				int readSize = _comPort.Read(data, 0, COMM_RX_BUFFER_SIZE);
				readData = new byte[readSize];

				Array.Copy(data, readData, readSize);
			}
			else
			{
				readData = new byte[0];
			}

			return readData;
		}

		/// <summary>
		/// Sends data over serial connection
		/// </summary>
		/// <param name="data"></param>
		public void WriteData(byte[] data)
		{
			//Devices with older firmware need a delay between telegrams
			Thread.Sleep(400);

			_comPort.Write(data, 0, data.Length);
		}

		/// <summary>
		/// Closes serial connection if one is open
		/// </summary>
		public void Close()
		{
			// Errors while closing are swallowed, and the flag is cleared whether or not the close
			// succeeded.
			if (_comPort != null)
			{
				try
				{
					_comPort.Close();
				}
				catch (Exception)
				{ }
			}
			IsPortConnected = false;
		}
	}
}
