/*
 * Response holding a list of bookmarks; the list has no JSON attribute.
 */
using System.Collections.Generic;

namespace DraveRix.Models.RespModel
{
    public class BookMarkRespModel : AbsRespModel
    {
		public List<BookMarkModel> BookMarksList { get; set; }

        public BookMarkRespModel()
        {
			Name = ModelName.BookMarkRespModel;
		}
    }
}
