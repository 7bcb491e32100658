namespace DraveRix.Interface.Device
{
	/// <summary>
	/// The screen in pixels and its pixel density per inch.
	/// </summary>
	public interface IDisplay
	{
		double Width { get; }

		double Height { get; }

		double Xdpi { get; }

		double Ydpi { get; }
	}
}
