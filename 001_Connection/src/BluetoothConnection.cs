/*
 * Finds nearby Bluetooth devices and talks to one of them over the serial port profile.
 * StartFindAvailablePorts starts a background search on a shared static client, and
 * IsSearchFinished reports its progress. AvailablePorts and the constructor both take the search
 * result, so a search must be started before either is used. Open, WriteData, ReadData and Close
 * all work through that shared client.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using InTheHand.Net.Sockets;
using InTheHand.Net.Bluetooth;
using System.Linq;
using System.Threading.Tasks;

namespace Connection
{
	public class BluetoothConnection : IConnection
	{
		/// <summary>
		/// Upper limit on bytes returned by one ReadData call; it is public and static, so a change
		/// applies to every instance.
		/// </summary>
		public static int CommRxBufferSize = 5000;

		/// <summary>
		/// Shared by every instance and by discovery; each new search replaces it.
		/// </summary>
		private static BluetoothClient _bluetoothClient;
		private BluetoothDeviceInfo _bluetoothDevice;
		/// <summary>
		/// Static copy of IsPortConnected, so the static search method can see whether a link is
		/// open.
		/// </summary>
		private static bool _isPortConnected = false;

		private static Task<IReadOnlyCollection<BluetoothDeviceInfo>> _foundBluetoothDevicesResult;

		public static List<string> AvailablePorts
		{
			get
			{
				List<string> foundPorts = new List<string>();

				// Reading the search's result blocks until the running search completes.
				foreach (BluetoothDeviceInfo deviceInfo in _foundBluetoothDevicesResult.GetAwaiter().GetResult())
				{
					foundPorts.Add(deviceInfo.DeviceName);
				}

				return foundPorts;
			}
		}

		public bool IsPortConnected { get; set; }

		public static Exception BluetoothException { get; private set; }
		/// <summary>
		/// Indicates that search for the Bluetooth Port is finished or not.</summary>
		/// <value>
		/// <c>true</c> if Search is finished; <c>false</c> if Search is not finished; <c>null</c> if Search was not started or failed (see BluetoothException)</value>
		public static bool? IsSearchFinished
		{
			get
			{
				if (_foundBluetoothDevicesResult != null && !_foundBluetoothDevicesResult.IsFaulted)
					return _foundBluetoothDevicesResult.IsCompleted;

				return null;
			}
		}

		/// <summary>
		/// Constructor for Bluetooth Connection.
		/// The user has to provide the device name of the Bluetooth Device, which is printed on the device itself.
		/// </summary>
		/// <param name="deviceName"></param>
		public BluetoothConnection(string deviceName)
		{
			ConfigureConnection(deviceName);
		}

		/// <summary>
		/// Opens a Bluetooth Connection to a Bluetooth device
		/// </summary>
		public void Open()
		{
			if (_bluetoothClient == null)
			{
				_bluetoothClient = new BluetoothClient();
			}
			_bluetoothClient.Connect(_bluetoothDevice.DeviceAddress, BluetoothService.SerialPort);

			IsPortConnected = true;
			_isPortConnected = true;
		}

		/// <summary>
		/// Writes data to the Bluetooth Device.
		/// </summary>
		/// <param name="data"></param>
		public void WriteData(byte[] data)
		{
			NetworkStream networkStream = _bluetoothClient.GetStream();

			if (_bluetoothClient.Connected && networkStream != null)
			{
				networkStream.Write(data, 0, data.Length);
			}
		}

		/// <summary>
		/// Reads data from the Bluetooth Device.
		/// </summary>
		/// <returns></returns>
		public byte[] ReadData()
		{
			byte[] data = new byte[CommRxBufferSize];
			int size = 0;

			// DataAvailable is checked first so Read never waits; when nothing is waiting, size
			// stays 0 and an empty array is returned.
			if (_bluetoothClient.GetStream().DataAvailable)
			{
				size = _bluetoothClient.GetStream().Read(data, 0, CommRxBufferSize);
			}

			byte[] returnValueData = new byte[size];

			Array.Copy(data, returnValueData, size);

			return returnValueData;
		}

		/// <summary>
		/// Closes the Bluetooth connection if there is one.
		/// </summary>
		public void Close()
		{
			if (_bluetoothClient != null && _bluetoothClient.Connected)
			{
				_bluetoothClient.Close();
				_bluetoothClient = null;
			}

			IsPortConnected = false;
			_isPortConnected = false;
		}

		private void ConfigureConnection(string deviceName)
		{
			// Picks the first discovered device whose name matches exactly; when none matches,
			// _bluetoothDevice stays null.
			foreach (BluetoothDeviceInfo deviceInfo in _foundBluetoothDevicesResult.GetAwaiter().GetResult())
			{
				if (deviceName == deviceInfo.DeviceName)
				{
					_bluetoothDevice = deviceInfo;
					break;
				}
			}
		}

		/// <summary>
		/// Starts searching for available bluetooth devices. To get the result list of the available port first use the IsSearchFinished property.
		/// </summary>
		public static void StartFindAvailablePorts()
		{
			try
			{
				BluetoothException = null;
				// No search starts while a link is open, so the connected client is not replaced.
				if (!_isPortConnected)
				{
					// A search that is still running is left to finish rather than restarted.
					if (_foundBluetoothDevicesResult == null || _foundBluetoothDevicesResult.IsCompleted)
					{
						_bluetoothClient = new BluetoothClient();
						// Searches in the background for up to 10 devices with no callback;
						// completion is read through _foundBluetoothDevicesResult. Its error is stored
						// before the search ends.
						_foundBluetoothDevicesResult = Task.Run(() =>
						{
							try { return _bluetoothClient.DiscoverDevices(10); }
							catch (Exception ex) { BluetoothException = ex; throw; }
						});
					}
				}
			}
			catch (PlatformNotSupportedException ex)
			{
				// Errors are stored, not thrown, so callers check BluetoothException, which each
				// call clears first.
				BluetoothException = ex;
			}
			catch (Exception ex)
			{
				BluetoothException = ex;
			}
		}
	}
}
