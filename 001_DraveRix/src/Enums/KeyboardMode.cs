namespace DraveRix.Enums
{
	/// <summary>
	/// Which keypad an entry shows; the Android keypad calls the same modes by its own names.
	/// </summary>
	public enum KeyboardMode
	{
		PRICE_MODE,
		QUOTE_MODE,
		NumericInteger,
		Numeric = PRICE_MODE,
		Price = PRICE_MODE,
		KEYBOARD_CALCULATOR = PRICE_MODE,
		StockCode = QUOTE_MODE,
		Qty = NumericInteger,
		KEYBOARD_NUMBER = NumericInteger,
		KEYBOARD_CASH
	}
}
