// Stand-in for ZXing.Mobile.MobileBarcodeScanningOptions (package ZXing.Net.Mobile, not served
// here): which barcode formats the scanner looks for.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        /// <summary>
        /// Null or empty looks for every format ZXing.Net knows.
        /// </summary>
        public List<BarcodeFormat> PossibleFormats { get; set; }
    }
}
