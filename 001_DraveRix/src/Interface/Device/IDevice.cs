namespace DraveRix.Interface.Device
{
	/// <summary>
	/// The phone the app runs on.
	/// </summary>
	public interface IDevice
	{
		string Name { get; }

		string Id { get; }
	}
}
