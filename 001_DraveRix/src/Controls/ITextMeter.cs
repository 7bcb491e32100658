namespace DraveRix.Controls
{
    /// <summary>
    /// Measures the height that a text needs at a given width and font on the platform.
    /// </summary>
    public interface ITextMeter
    {
        double MeasureTextSize(string text, double width, double fontSize, string fontName = null);
    }
}
