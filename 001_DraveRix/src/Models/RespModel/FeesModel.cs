namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One fee of an order entry. No field of it is read yet.
    /// </summary>
    public class FeesModel
    {
    }
}
