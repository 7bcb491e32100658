// Stand-in for ExifLib.ExifReader (package ExifLib, not served here): reads the Orientation tag
// from IFD0 of a JPEG's APP1 Exif segment.
using System.IO;

namespace ExifLib
{
    public static class ExifReader
    {
        const int ORIENTATION_TAG = 0x0112;

        /// <summary>
        /// Reads up to the Exif segment, or to the image data when there is none; the stream is
        /// left open where reading stopped.
        /// </summary>
        public static JpegInfo ReadJpeg(Stream pStream)
        {
            var lvInfo = new JpegInfo();
            if (ReadBigEndian16(pStream) != 0xFFD8)
            {
                return lvInfo;
            }
            while (true)
            {
                int lvMarker = ReadBigEndian16(pStream);
                // Not a marker, end of stream, start of scan or end of image: no Exif segment.
                if (lvMarker < 0xFF00 || lvMarker == 0xFFDA || lvMarker == 0xFFD9)
                {
                    return lvInfo;
                }
                int lvLength = ReadBigEndian16(pStream) - 2;
                if (lvLength < 0)
                {
                    return lvInfo;
                }
                var lvSegment = new byte[lvLength];
                int lvRead = 0;
                int lvCount;
                while (lvRead < lvLength && (lvCount = pStream.Read(lvSegment, lvRead, lvLength - lvRead)) > 0)
                {
                    lvRead += lvCount;
                }
                if (lvRead < lvLength)
                {
                    return lvInfo;
                }
                if (lvMarker == 0xFFE1 && lvLength >= 14 && System.Text.Encoding.ASCII.GetString(lvSegment, 0, 6) == "Exif\0\0")
                {
                    lvInfo.Orientation = ReadOrientation(lvSegment, 6);
                    return lvInfo;
                }
            }
        }

        /// <summary>
        /// pTiff is where the TIFF header starts in pData; offsets in it count from there.
        /// </summary>
        static int ReadOrientation(byte[] pData, int pTiff)
        {
            bool lvLittleEndian = pData[pTiff] == (byte)'I';
            int Read16(int pAt) => lvLittleEndian ? pData[pAt] | pData[pAt + 1] << 8 : pData[pAt] << 8 | pData[pAt + 1];
            int Read32(int pAt) => lvLittleEndian ? Read16(pAt) | Read16(pAt + 2) << 16 : Read16(pAt) << 16 | Read16(pAt + 2);

            if (Read16(pTiff + 2) != 42)
            {
                return 0;
            }
            long lvIfd = pTiff + (uint)Read32(pTiff + 4);
            if (lvIfd + 2 > pData.Length)
            {
                return 0;
            }
            int lvEntries = Read16((int)lvIfd);
            for (int i = 0; i < lvEntries; i++)
            {
                int lvEntry = (int)lvIfd + 2 + 12 * i;
                if (lvEntry + 12 > pData.Length)
                {
                    return 0;
                }
                if (Read16(lvEntry) == ORIENTATION_TAG)
                {
                    // A SHORT value sits at the start of the 4-byte value field.
                    return Read16(lvEntry + 8);
                }
            }
            return 0;
        }

        static int ReadBigEndian16(Stream pStream)
        {
            int lvHigh = pStream.ReadByte();
            int lvLow = pStream.ReadByte();
            return lvHigh < 0 || lvLow < 0 ? -1 : lvHigh << 8 | lvLow;
        }
    }
}
