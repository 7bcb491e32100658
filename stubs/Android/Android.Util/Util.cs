// Stands in for Android.Util (Mono.Android): display metrics, dimension units and the attribute
// set a layout hands to a view's constructor.
namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    public enum DisplayMetricsDensity
    {
        Xhigh = 320,
    }

    /// <summary>
    /// The attributes a layout gives a view; the inflater applies the ones 002's layouts use
    /// itself, so no view reads them here.
    /// </summary>
    public interface IAttributeSet
    {
    }

    internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        internal DisplayMetrics(int pWidthPixels, int pHeightPixels, DisplayMetricsDensity pDensityDpi)
        {
            WidthPixels = pWidthPixels;
            HeightPixels = pHeightPixels;
            DensityDpi = pDensityDpi;
        }

        public int WidthPixels { get; }

        public int HeightPixels { get; }

        public DisplayMetricsDensity DensityDpi { get; }

        public float Density => (int)DensityDpi / 160f;

        internal float ScaledDensity => Density;
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType pUnit, float pValue, DisplayMetrics pMetrics)
        {
            switch (pUnit)
            {
                case ComplexUnitType.Dip:
                    return pValue * pMetrics.Density;
                case ComplexUnitType.Sp:
                    return pValue * pMetrics.ScaledDensity;
                default:
                    return pValue;
            }
        }
    }
}
