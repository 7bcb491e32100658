/*
 * Kinds of picker: date, gender or region selection.
 */
namespace DraveRix.Enums
{
	public enum PickerType
	{
		Date,
		Gender,
		Region
	}
}
