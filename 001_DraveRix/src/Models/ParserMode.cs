namespace DraveRix.Models
{
    /// <summary>
    /// How a reply body is read into its model.
    /// </summary>
    public enum ParserMode
    {
        Default,
        Json,
        Xml,
        Form
    }
}
