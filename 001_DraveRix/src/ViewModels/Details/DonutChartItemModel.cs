/*
 * Holds one donut chart slice: a field code and description, a value string, a float PercentValue
 * and a ColorRgb int array. Each is stored through the inherited SetProperty, with nothing
 * derived.
 */
namespace DraveRix.ViewModels.Details
{
	public class DonutChartItemModel : BaseDataObject
	{
		private string _fieldCode;

		public string FieldCode {
			get {
				return _fieldCode;
			}
			set {
				SetProperty (ref _fieldCode, value);
			}
		}

		private string _fieldDesc;

		public string FieldDesc {
			get {
				return _fieldDesc;
			}
			set {
				SetProperty (ref _fieldDesc, value);
			}
		}

		private string _value;

		public string Value {
			get {
				return _value;
			}
			set {
				SetProperty (ref _value, value);
			}
		}


		private float _percentValue;

		public float PercentValue {
			get {
				return _percentValue;
			}
			set {

				SetProperty (ref _percentValue, value);
			}
		}


		private int[] _colorRgb;

		/// <summary>
		/// The array is held by reference, so later changes to its elements do not pass through
		/// this setter.
		/// </summary>
		public int[] ColorRgb {
			get {
				return _colorRgb;
			}
			set {
				SetProperty (ref _colorRgb, value);
			}
		}

	}
}
