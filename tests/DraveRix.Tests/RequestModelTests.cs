/*
 * Checks how SearchReqModel builds its query string: empty with no parameters, a repeated key
 * keeps its first value, and every pair ends with an ampersand.
 */
using DraveRix.Models.ReqModel;
using Xunit;

namespace DraveRix.Tests
{
    public class RequestModelTests
    {
        [Fact]
        public void QueryKeepsTheFirstValueOfAKeyAndEndsEachPairWithAnAmpersand()
        {
            var lvReq = new SearchReqModel();
            Assert.Equal("", lvReq.GetParameters());

            lvReq.AddParameters("keywords", "tenc");
            lvReq.AddParameters("page", "1");
            lvReq.AddParameters("keywords", "other");

            Assert.Equal("?keywords=tenc&page=1&", lvReq.GetParameters());
        }
    }
}
