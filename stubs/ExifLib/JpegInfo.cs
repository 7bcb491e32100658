// Stand-in for ExifLib.JpegInfo (package ExifLib, not served here): what was read from a JPEG's
// Exif data.
namespace ExifLib
{
    public class JpegInfo
    {
        /// <summary>
        /// The Exif Orientation tag (1 to 8); 0 when the file has none.
        /// </summary>
        public int Orientation { get; internal set; }
    }
}
