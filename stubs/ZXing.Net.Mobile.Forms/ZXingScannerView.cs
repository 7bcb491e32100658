// Stand-in for ZXing.Net.Mobile.Forms.ZXingScannerView (package ZXing.Net.Mobile.Forms, not served
// here): a scanner view whose camera frame is an image file handed to ScanFile, decoded with ZXing.Net.
using System;
using System.IO;
using System.Text;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(
            nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);

        public static readonly BindableProperty IsAnalyzingProperty = BindableProperty.Create(
            nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), false);

        /// <summary>
        /// Raised, on the thread that called ScanFile, for each barcode found while scanning and
        /// analyzing.
        /// </summary>
        public event Action<Result> OnScanResult;

        /// <summary>
        /// Whether the camera is on.
        /// </summary>
        public bool IsScanning
        {
            get { return (bool)GetValue(IsScanningProperty); }
            set { SetValue(IsScanningProperty, value); }
        }

        /// <summary>
        /// Whether frames are searched for barcodes.
        /// </summary>
        public bool IsAnalyzing
        {
            get { return (bool)GetValue(IsAnalyzingProperty); }
            set { SetValue(IsAnalyzingProperty, value); }
        }

        public MobileBarcodeScanningOptions Options { get; set; }

        /// <summary>
        /// Takes the file (binary PGM "P5" or PPM "P6", 8-bit samples) as the camera frame. Returns
        /// the barcode found, or null when there is none or the scanner is not scanning and analyzing.
        /// </summary>
        public Result ScanFile(string pPath)
        {
            if (!IsScanning || !IsAnalyzing)
            {
                return null;
            }
            var lvReader = new BarcodeReaderGeneric();
            if (Options?.PossibleFormats != null && Options.PossibleFormats.Count > 0)
            {
                lvReader.Options.PossibleFormats = Options.PossibleFormats;
            }
            var lvResult = Decode(lvReader, File.ReadAllBytes(pPath), pPath);
            if (lvResult != null)
            {
                OnScanResult?.Invoke(lvResult);
            }
            return lvResult;
        }

        static Result Decode(BarcodeReaderGeneric pReader, byte[] pFile, string pPath)
        {
            int lvPos = 0;
            // Header fields are separated by whitespace and may be interleaved with # comments.
            string NextToken()
            {
                while (lvPos < pFile.Length && (pFile[lvPos] == '#' || char.IsWhiteSpace((char)pFile[lvPos])))
                {
                    if (pFile[lvPos] == '#')
                    {
                        while (lvPos < pFile.Length && pFile[lvPos] != '\n')
                        {
                            lvPos++;
                        }
                    }
                    lvPos++;
                }
                int lvStart = lvPos;
                while (lvPos < pFile.Length && !char.IsWhiteSpace((char)pFile[lvPos]))
                {
                    lvPos++;
                }
                return Encoding.ASCII.GetString(pFile, lvStart, lvPos - lvStart);
            }

            string lvMagic = NextToken();
            int lvWidth = int.Parse(NextToken());
            int lvHeight = int.Parse(NextToken());
            int lvMaxValue = int.Parse(NextToken());
            // One whitespace byte separates the header from the pixels.
            lvPos++;
            int lvChannels = lvMagic == "P5" ? 1 : 3;
            if ((lvMagic != "P5" && lvMagic != "P6") || lvMaxValue > 255 || lvPos + lvWidth * lvHeight * lvChannels > pFile.Length)
            {
                throw new InvalidDataException("Not a binary PGM/PPM with 8-bit samples: " + pPath);
            }
            var lvPixels = new byte[lvWidth * lvHeight * lvChannels];
            Array.Copy(pFile, lvPos, lvPixels, 0, lvPixels.Length);
            return pReader.Decode(lvPixels, lvWidth, lvHeight,
                lvChannels == 1 ? RGBLuminanceSource.BitmapFormat.Gray8 : RGBLuminanceSource.BitmapFormat.RGB24);
        }
    }
}
