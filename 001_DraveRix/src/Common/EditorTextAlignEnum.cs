namespace DraveRix.Common
{
    /// <summary>
    /// Where an editor puts its text, as horizontal_vertical placement.
    /// </summary>
    public enum EditorTextAlignEnum
    {
        Start_Start,
        Start_Center,
        Start_End,
        Center_Start,
        Center_Center,
        Center_End,
        End_Start,
        End_Center,
        End_End
    }
}
