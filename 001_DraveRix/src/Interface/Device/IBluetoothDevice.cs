/*
 * Bluetooth contracts: the hub reports whether Bluetooth is enabled and lists paired devices
 * asynchronously, and each device offers connect, disconnect and input and output streams.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace DraveRix.Interface.Device
{
	public interface IBluetoothDevice
	{
		string Name { get; }
		string Address { get; }

		Stream InputStream { get; }
		Stream OutputStream { get; }

		Task Connect();
		void Disconnect();
	}

	public interface IBluetoothHub
	{
		bool Enabled { get; }
		Task<IReadOnlyList<IBluetoothDevice>> GetPairedDevices();

		Task OpenSettings();
	}
}
