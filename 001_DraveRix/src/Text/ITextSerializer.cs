namespace DraveRix.Text
{
    /// <summary>
    /// The text format a serializer writes.
    /// </summary>
    public enum Format
    {
        Json,
        Xml
    }

    public interface ITextSerializer
    {
        Format Format { get; }
    }

    public interface IJsonSerializer : ITextSerializer
    {
    }

    public interface IXmlSerializer : ITextSerializer
    {
    }
}
