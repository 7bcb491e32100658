namespace DraveRix.Enums
{
	/// <summary>
	/// The topic of a notification sent to an INotifiable.
	/// </summary>
	public enum MessageType
	{
		TOPIC_LOGIN
	}
}
