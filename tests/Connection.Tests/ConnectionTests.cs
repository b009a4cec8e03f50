using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Connection;
using Xunit;

namespace Connection.Tests
{
	public class ConnectionTests
	{
		private readonly IConnectionFactory _factory = new ConnectionFactory();

		private static byte[] ReadWhenReady(IConnection connection)
		{
			for (int i = 0; i < 200; i++)
			{
				byte[] data = connection.ReadData();
				if (data.Length > 0)
					return data;
				Thread.Sleep(10);
			}
			return new byte[0];
		}

		[Fact]
		public void EthernetSendsAndStripsTheConverterBytes()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			IConnection connection = _factory.CreateEthernet(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
			connection.Open();
			using TcpClient device = listener.AcceptTcpClient();
			NetworkStream stream = device.GetStream();
			Assert.True(connection.IsPortConnected);
			Assert.Empty(connection.ReadData());

			connection.WriteData(new byte[] { 1, 2, 3 });
			byte[] sent = new byte[3];
			Assert.Equal(3, stream.Read(sent, 0, 3));
			Assert.Equal(new byte[] { 1, 2, 3 }, sent);

			// Converter prefix, then a leading NUL, then a trailing NUL, then bytes left as they are.
			byte[][] replies = { new byte[] { 0xFF, 0xFB, 0x01, 0xFF, 0xFB, 0x03, 7, 8 }, new byte[] { 0, 7, 8 }, new byte[] { 7, 8, 0 }, new byte[] { 0xFF, 7, 8 } };
			byte[][] expected = { new byte[] { 7, 8 }, new byte[] { 7, 8 }, new byte[] { 7, 8 }, new byte[] { 0xFF, 7, 8 } };
			for (int i = 0; i < replies.Length; i++)
			{
				stream.Write(replies[i]);
				Assert.Equal(expected[i], ReadWhenReady(connection));
			}

			connection.Close();
			Assert.False(connection.IsPortConnected);

			// The same connection opens again after Close.
			connection.Open();
			using TcpClient again = listener.AcceptTcpClient();
			Assert.True(connection.IsPortConnected);
			connection.Close();
			listener.Stop();
		}

		[Fact]
		public void SerialAndUsbOpenFailures()
		{
			// A pseudo-terminal pair from socat stands in for a port; a pty refuses the DTR/RTS
			// settings, so opening fails with an IOException that USB turns into USBIOException.
			string dir = Directory.CreateTempSubdirectory("conn").FullName;
			using Process socat = Process.Start("socat", $"pty,raw,echo=0,link={dir}/a pty,raw,echo=0,link={dir}/b");
			try
			{
				for (int i = 0; i < 100 && !File.Exists(dir + "/a"); i++)
					Thread.Sleep(20);

				IConnection serial = _factory.CreateSerial(dir + "/a");
				Assert.Throws<IOException>(() => serial.Open());
				Assert.False(serial.IsPortConnected);
				IConnection usb = _factory.CreateUSB(dir + "/a");
				Assert.Throws<USBIOException>(() => usb.Open());
				Assert.False(usb.IsPortConnected);

				// A missing port raises UnauthorizedAccessException on Linux, which USB passes on.
				Assert.Throws<UnauthorizedAccessException>(() => _factory.CreateUSB(dir + "/missing").Open());
			}
			finally
			{
				socat.Kill();
				socat.WaitForExit();
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void BluetoothSearchWithNoBluetoothStack()
		{
			Assert.Null(BluetoothConnection.IsSearchFinished);

			BluetoothConnection.StartFindAvailablePorts();
			for (int i = 0; i < 500 && BluetoothConnection.IsSearchFinished == false; i++)
				Thread.Sleep(20);

			// With no Bluetooth stack the search fails: its error is stored and it reads as not run.
			Assert.NotNull(BluetoothConnection.BluetoothException);
			Assert.Null(BluetoothConnection.IsSearchFinished);
		}
	}
}
