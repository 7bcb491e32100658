/*
 * Trading account states: active, inactive or suspended, numbered 0 to 2.
 */
namespace DraveRix.Enums
{
	public enum TradingAccStatus
	{
		Active,
		InActive,
		Suspend
	}
}
