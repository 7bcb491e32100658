/*
 * Pairs the text a picker shows with the value it stores for that choice.
 */
namespace DraveRix.Controls
{
	public class PickerItem
	{
		public string Display { get; set; }
		public string Value { get; set; }
	}
}
