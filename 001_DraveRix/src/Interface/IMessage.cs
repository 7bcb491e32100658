namespace DraveRix.Interface
{
	/// <summary>
	/// Marks a type that can be sent through an IMessenger.
	/// </summary>
	public interface IMessage
	{
	}
}
