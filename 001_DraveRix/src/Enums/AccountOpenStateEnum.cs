namespace DraveRix.Enums
{
	/// <summary>
	/// What a broker row offers: nothing yet, account opening, or the broker's service centre.
	/// </summary>
	public enum AccountOpenStateEnum
	{
		StateEmpty,
		AccountOpen,
		ServiceCenter
	}
}
