/*
 * Talks to a device over TCP and strips extra bytes that a converter adds to messages. The
 * TcpClient is created once in the constructor with a short receive timeout. Open connects it, and
 * WriteData and ReadData use its stream directly. ReadData never waits for data and trims at most
 * one run of extra bytes per call.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Connection
{
	public class EthernetConnection: IConnection
	{
		private IPAddress _ipAddress;
		private int _tcpPort;
		/// <summary>
		/// Receive timeout in milliseconds, the unit TcpClient.ReceiveTimeout uses.
		/// </summary>
		private const int RX_TIMEOUT = 5;
		private const int COMM_RX_BUFFER_SIZE = 5000;

		private TcpClient _tcpClient;

		public bool IsPortConnected { get; set; }

		public IPAddress IPAddress
		{
			get { return _ipAddress; }
			set { _ipAddress = value; }
		}

		public int TcpPort
		{
			get { return _tcpPort; }
			set { _tcpPort = value; }
		}

		/// <summary>
		/// Constructor for Ethernet connections
		/// </summary>
		/// <param name="ipAddress"></param>
		/// <param name="tcpPort"></param>
		public EthernetConnection(IPAddress ipAddress, int tcpPort)
		{
			_ipAddress = ipAddress;
			_tcpPort = tcpPort;
			ConfigureConnection();
		}

		private void ConfigureConnection()
		{
			_tcpClient = new TcpClient();
			_tcpClient.ReceiveTimeout = RX_TIMEOUT;
		}

		/// <summary>
		/// Opens a connection to the IP address and TCP port
		/// </summary>
		public void Open()
		{
			_tcpClient.Connect(_ipAddress, _tcpPort);
			IsPortConnected = true;
		}

		/// <summary>
		/// Writes data over the ethernet connection
		/// </summary>
		/// <param name="data"></param>
		public void WriteData(byte[] data)
		{
			_tcpClient.GetStream().Write(data, 0, data.Length);
		}

		public byte[] ReadData()
		{
			byte[] data = new byte[COMM_RX_BUFFER_SIZE];
			int size = 0;

			// Reads only when bytes are already waiting, so an idle link returns an empty array at
			// once.
			if (_tcpClient.GetStream().DataAvailable)
			{
				size = _tcpClient.GetStream().Read(data, 0, COMM_RX_BUFFER_SIZE);
			}

			byte[] returnValueData;

			// size > 5 keeps all six index checks within the bytes read; for example, 10 bytes
			// starting FF FB 01 FF FB 03 return the last 4.
			if (size > 5 && data[0] == 0XFF && data[1] == 0XFB && data[2] == 0X01 && data[3] == 0XFF && data[4] == 0XFB && data[5] == 0X03)
			{
				returnValueData = new byte[size - 6];
				Array.Copy(data, 6, returnValueData, 0, size - 6);	

				//Converter sends 6 extra bytes at the beginning of the first telegram.
				//Therefore remove them.
			}
			else if((size > 0) && (data[0] == 0))
			{
				returnValueData = new byte[size - 1];
				Array.Copy(data, 1, returnValueData, 0, size - 1);	

				//Converter returns \0 at beginning of message. Remove it.
			}
			else if (size > 0 && data[size-1] == 0)
			{
				returnValueData = new byte[size - 1];
				Array.Copy(data, 0, returnValueData, 0, size - 1);	

				//Converter returns \0 at end of message if there are multiple telegrams. Remove that in that case.
			}
			else
			{
				returnValueData = new byte[size];
				Array.Copy(data, returnValueData, size);
			}

			return returnValueData;
		}

		public void Close()
		{
			if (_tcpClient.Connected)
			{
				_tcpClient.Close();
			}
			ConfigureConnection();
			IsPortConnected = false;
		}
	}
}
