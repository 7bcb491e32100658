namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One liker of a post. No field of it is read yet.
    /// </summary>
    public class PostDLikesModel
    {
    }
}
