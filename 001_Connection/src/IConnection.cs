/*
 * Operations every link type offers: open, close, raw reads and writes, and a connected flag.
 */
namespace Connection
{
	/// <summary>
	/// Common Connection Interface
	/// </summary>
	public interface IConnection
	{
		bool IsPortConnected { get; set; }

		void Open();
		void Close();

		byte[] ReadData();
		void WriteData(byte[] data);
	}
}
