// Stands in for Android.Graphics (Mono.Android). Nothing is drawn on this host: a Bitmap keeps
// its size (read from the image's header when decoded), a Canvas takes the calls and paints
// nothing, and geometry types keep their values.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace Android.Graphics
{
    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
    }

    public struct Color
    {
        public Color(int pR, int pG, int pB, int pA)
        {
            R = (byte)pR;
            G = (byte)pG;
            B = (byte)pB;
            A = (byte)pA;
        }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public byte A { get; }

        public static Color Black => new Color(0, 0, 0, 255);

        /// <summary>
        /// #RRGGBB or #AARRGGBB; anything else throws, as on Android.
        /// </summary>
        public static Color ParseColor(string pColorString)
        {
            // A colour name such as red throws here, unlike Android, which also accepts a short
            // list of colour names.
            if (pColorString == null || pColorString.Length < 7 || pColorString[0] != '#'
                || !uint.TryParse(pColorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint lvValue)
                || (pColorString.Length != 7 && pColorString.Length != 9))
            {
                throw new ArgumentException("Unknown color");
            }
            if (pColorString.Length == 7)
            {
                lvValue |= 0xFF000000;
            }
            return new Color((int)(lvValue >> 16) & 0xFF, (int)(lvValue >> 8) & 0xFF, (int)lvValue & 0xFF, (int)(lvValue >> 24));
        }
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        private Bitmap(int pWidth, int pHeight)
        {
            Width = pWidth;
            Height = pHeight;
        }

        public int Width { get; }

        public int Height { get; }

        public bool IsRecycled { get; private set; }

        public static Bitmap CreateBitmap(int pWidth, int pHeight, Config pConfig)
        {
            if (pWidth <= 0 || pHeight <= 0)
            {
                throw new ArgumentException("width and height must be > 0");
            }
            return new Bitmap(pWidth, pHeight);
        }

        internal static Bitmap Sized(int pWidth, int pHeight)
        {
            return new Bitmap(pWidth, pHeight);
        }

        public void Recycle()
        {
            IsRecycled = true;
        }

        /// <summary>
        /// Writes the bitmap as a PNG. Nothing is drawn on this host, so its pixels are clear.
        /// </summary>
        public Task<bool> CompressAsync(CompressFormat pFormat, int pQuality, Stream pStream)
        {
            // The format and quality are ignored and a PNG is always written, where Android writes
            // the format asked for, such as JPEG or WebP.
            byte[] lvRows = new byte[Height * (Width * 4 + 1)];
            var lvData = new MemoryStream();
            using (var lvZlib = new ZLibStream(lvData, CompressionLevel.Optimal, true))
            {
                lvZlib.Write(lvRows, 0, lvRows.Length);
            }
            var lvHeader = new byte[13];
            WriteInt(lvHeader, 0, Width);
            WriteInt(lvHeader, 4, Height);
            lvHeader[8] = 8;
            lvHeader[9] = 6;
            pStream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(pStream, "IHDR", lvHeader);
            WriteChunk(pStream, "IDAT", lvData.ToArray());
            WriteChunk(pStream, "IEND", new byte[0]);
            return Task.FromResult(true);
        }

        private static void WriteInt(byte[] pBuffer, int pOffset, int pValue)
        {
            pBuffer[pOffset] = (byte)(pValue >> 24);
            pBuffer[pOffset + 1] = (byte)(pValue >> 16);
            pBuffer[pOffset + 2] = (byte)(pValue >> 8);
            pBuffer[pOffset + 3] = (byte)pValue;
        }

        private static void WriteChunk(Stream pStream, string pType, byte[] pData)
        {
            var lvChunk = new byte[pData.Length + 12];
            WriteInt(lvChunk, 0, pData.Length);
            for (int i = 0; i < 4; i++)
            {
                lvChunk[4 + i] = (byte)pType[i];
            }
            Array.Copy(pData, 0, lvChunk, 8, pData.Length);
            uint lvCrc = 0xFFFFFFFF;
            for (int i = 4; i < pData.Length + 8; i++)
            {
                lvCrc ^= lvChunk[i];
                for (int k = 0; k < 8; k++)
                {
                    lvCrc = (lvCrc & 1) != 0 ? (lvCrc >> 1) ^ 0xEDB88320 : lvCrc >> 1;
                }
            }
            WriteInt(lvChunk, pData.Length + 8, (int)~lvCrc);
            pStream.Write(lvChunk, 0, lvChunk.Length);
        }

        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static readonly CompressFormat Png = new CompressFormat();
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        /// <summary>
        /// Reads the size of a PNG, GIF or JPEG image; null when the bytes are not one.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] pData, int pOffset, int pLength)
        {
            // WebP or BMP data gives null here, unlike Android, which decodes both, and an image
            // that is found keeps only its size and no pixels.
            byte[] d = new byte[pLength];
            Array.Copy(pData, pOffset, d, 0, pLength);
            if (d.Length >= 24 && d[0] == 137 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                return Bitmap.Sized((d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19], (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23]);
            }
            if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
            {
                return Bitmap.Sized(d[6] | (d[7] << 8), d[8] | (d[9] << 8));
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xFF)
                {
                    byte lvMarker = d[i + 1];
                    int lvSize = (d[i + 2] << 8) | d[i + 3];
                    if (lvMarker >= 0xC0 && lvMarker <= 0xCF && lvMarker != 0xC4 && lvMarker != 0xC8 && lvMarker != 0xCC)
                    {
                        return Bitmap.Sized((d[i + 7] << 8) | d[i + 8], (d[i + 5] << 8) | d[i + 6]);
                    }
                    i += 2 + lvSize;
                }
            }
            return null;
        }

        internal static Bitmap DecodeStream(Stream pStream)
        {
            var lvBuffer = new MemoryStream();
            pStream.CopyTo(lvBuffer);
            return DecodeByteArray(lvBuffer.GetBuffer(), 0, (int)lvBuffer.Length);
        }

        public static Bitmap DecodeResource(Content.Res.Resources pResources, int pId)
        {
            try
            {
                return (pResources.GetDrawable(pId) as Drawables.BitmapDrawable)?.Bitmap;
            }
            catch (Content.Res.Resources.NotFoundException)
            {
                return null;
            }
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas()
        {
        }

        public Canvas(Bitmap pBitmap)
        {
        }

        public int Save()
        {
            // This is always 1 here, where Android returns the save count before the call, so
            // nested saves give 1, then 2, then 3.
            return 1;
        }

        public void Restore()
        {
        }

        public bool ClipPath(Path pPath)
        {
            // This is always true here, while Android returns whether the clip that is left is not
            // empty.
            return true;
        }

        public void DrawARGB(int pA, int pR, int pG, int pB)
        {
        }

        public void DrawArc(RectF pOval, float pStartAngle, float pSweepAngle, bool pUseCenter, Paint pPaint)
        {
        }

        public void DrawBitmap(Bitmap pBitmap, Rect pSrc, Rect pDst, Paint pPaint)
        {
        }

        public void DrawCircle(float pCx, float pCy, float pRadius, Paint pPaint)
        {
        }

        public void DrawColor(Color pColor)
        {
        }

        public void DrawRoundRect(RectF pRect, float pRx, float pRy, Paint pPaint)
        {
        }
    }

    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }

        /// <summary>
        /// A new paint starts with all channels at zero here, which is clear, while a new Android
        /// Paint starts opaque black.
        /// </summary>
        public Color Color { get; set; }

        public float StrokeWidth { get; set; }

        public float TextSize { get; set; } = 12;

        internal Style PaintStyle { get; private set; } = Style.Fill;

        internal Xfermode Xfermode { get; private set; }

        public void Set(Paint pSource)
        {
            AntiAlias = pSource.AntiAlias;
            Color = pSource.Color;
            StrokeWidth = pSource.StrokeWidth;
            TextSize = pSource.TextSize;
            PaintStyle = pSource.PaintStyle;
            Xfermode = pSource.Xfermode;
        }

        public void SetARGB(int pA, int pR, int pG, int pB)
        {
            Color = new Color(pR, pG, pB, pA);
        }

        public void SetStyle(Style pStyle)
        {
            PaintStyle = pStyle;
        }

        public Xfermode SetXfermode(Xfermode pXfermode)
        {
            Xfermode = pXfermode;
            return pXfermode;
        }

        /// <summary>
        /// The advance of the text: this host has no font, so a character is taken as half the
        /// text size wide, and a CJK ideograph or full-width form as the whole text size.
        /// </summary>
        public float MeasureText(string pText)
        {
            float lvWidth = 0;
            // Null text measures 0 here, where Android throws IllegalArgumentException.
            foreach (char c in pText ?? "")
            {
                lvWidth += c >= '\u2E80' ? TextSize : TextSize * 0.5f;
            }
            return lvWidth;
        }

        public sealed class Style : Java.Lang.Object
        {
            public static readonly Style Fill = new Style();
        }
    }

    /// <summary>
    /// Keeps none of the shapes added to it, unlike Android's Path.
    /// </summary>
    public class Path : Java.Lang.Object
    {
        public void Reset()
        {
        }

        public void AddRoundRect(RectF pRect, float pRx, float pRy, Direction pDir)
        {
        }

        public void Close()
        {
        }

        public sealed class Direction : Java.Lang.Object
        {
            public static readonly Direction Cw = new Direction();
        }
    }

    public class PointF : Java.Lang.Object
    {
        public PointF(float pX, float pY)
        {
            X = pX;
            Y = pY;
        }

        public float X { get; set; }

        public float Y { get; set; }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            public static readonly Mode SrcIn = new Mode();
        }
    }

    public class Xfermode : Java.Lang.Object
    {
    }

    public class PorterDuffXfermode : Xfermode
    {
        /// <summary>
        /// The mode is not kept.
        /// </summary>
        public PorterDuffXfermode(PorterDuff.Mode pMode)
        {
        }
    }

    public sealed class Rect : Java.Lang.Object
    {
        public Rect()
        {
        }

        public Rect(int pLeft, int pTop, int pRight, int pBottom)
        {
            Left = pLeft;
            Top = pTop;
            Right = pRight;
            Bottom = pBottom;
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        /// <summary>
        /// If the rectangles overlap, this one becomes the overlap and true is returned.
        /// </summary>
        public bool Intersect(Rect pOther)
        {
            if (Left < pOther.Right && pOther.Left < Right && Top < pOther.Bottom && pOther.Top < Bottom)
            {
                Left = Math.Max(Left, pOther.Left);
                Top = Math.Max(Top, pOther.Top);
                Right = Math.Min(Right, pOther.Right);
                Bottom = Math.Min(Bottom, pOther.Bottom);
                return true;
            }
            return false;
        }
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(float pLeft, float pTop, float pRight, float pBottom)
        {
            Left = pLeft;
            Top = pTop;
            Right = pRight;
            Bottom = pBottom;
        }

        public RectF(Rect pRect) : this(pRect.Left, pRect.Top, pRect.Right, pRect.Bottom)
        {
        }

        public float Left { get; set; }

        public float Top { get; set; }

        public float Right { get; set; }

        public float Bottom { get; set; }
    }

    public sealed class Typeface : Java.Lang.Object
    {
        private Typeface(string pFamily, TypefaceStyle pStyle)
        {
            Family = pFamily;
            Style = pStyle;
        }

        internal string Family { get; }

        internal TypefaceStyle Style { get; }

        public static readonly Typeface Default = new Typeface("sans-serif", TypefaceStyle.Normal);

        public static Typeface Create(string pFamilyName, TypefaceStyle pStyle)
        {
            return new Typeface(pFamilyName, pStyle);
        }
    }
}
