namespace DraveRix.Enums
{
	/// <summary>
	/// How a picker draws its border.
	/// </summary>
	public enum BorderStyle
	{
		BorderStyleNone,
		BorderStyleRoundedRect,
		Input,
		Pickup,
		Login,
		Line,
		DottetLine,
		DotLine,
		None = BorderStyleNone
	}
}
