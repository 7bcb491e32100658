namespace DraveRix.Interface.Device
{
	/// <summary>
	/// The phone's connectivity; null while it is not known.
	/// </summary>
	public interface IPhoneService
	{
		bool? IsNetworkAvailable { get; }
	}
}
