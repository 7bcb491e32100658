namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Reply of attaching a picture to a post; only the envelope is read.
    /// </summary>
    public class PostsFileRespModel : AbsRespModel
    {
        public PostsFileRespModel()
        {
            Name = ModelName.PostsFileRespModel;
        }
    }
}
