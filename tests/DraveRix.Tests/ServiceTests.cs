/*
 * Sends the app's request models through ServicesDispatcher and checks both the parsed replies and
 * the server's Store. The Call helper waits for each callback by sending wait commands to the
 * phone. Tests cover session refusal before login and after logout, entering, modifying and
 * cancelling an order, and posting, commenting and liking as a seeded user.
 */
using System.Linq;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Services;
using TradingServer;
using Xunit;

namespace DraveRix.Tests
{
    /// <summary>
    /// The app's own services, sent through ServicesDispatcher as the view models send them, against
    /// the replacement server.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh phone with a new
        /// data directory and cleared session singletons.
        /// </summary>
        private readonly Phone mvPhone = Phone.Start();

        private T Call<T>(AbsReqModel pReq, AbsReqModel.RequstMode pMode = AbsReqModel.RequstMode.Post) where T : AbsRespModel
        {
            AbsRespModel lvResp = null;
            bool lvDone = false;
            // The mode is set on the request before sending. Enquiries pass Get, and everything
            // else defaults to Post.
            pReq.ReqMode = pMode;
            ServicesDispatcher.GetInstance().SendRequest(pReq, m => { lvResp = m; lvDone = true; }, ParserMode.Json);
            // The reply comes only through the callback. Each "wait 0.2" command gives the phone
            // time, and 50 of them cap the wait at about 10 seconds.
            for (int i = 0; i < 50 && !lvDone; i++)
            {
                mvPhone.Do("wait 0.2");
            }
            Assert.True(lvDone, pReq.Name + " had no reply");
            // Fails if the reply is of another response type, and otherwise returns it as T.
            return Assert.IsAssignableFrom<T>(lvResp);
        }

        private void LogIn(string pUser)
        {
            // The password goes through the app's own Encrypt, as a login from the app sends it.
            var lvResp = Call<LoginRespModel>(new LoginReqModel { Username = pUser, Userpwd = App.svInstance.Encrypt("pw") });
            Assert.Equal(ResponseStatus.Success, lvResp.ResponseStatus);
        }

        private OrderInfoModel Order(string pOrderGroupID)
        {
            var lvResp = Call<EnquiryOrderRespModel>(new EnquiryOrderReqModel(), AbsReqModel.RequstMode.Get);
            // Single fails unless exactly one order in the enquiry has that group id.
            return lvResp.OrderInfoList.Single(o => o.OrderGroupID == pOrderGroupID);
        }

        [Fact]
        public void ASessionCallIsRefusedUntilLoginAndAgainAfterLogout()
        {
            // Before any login, a call that needs a session must be refused.
            Assert.Equal(ResponseStatus.InvalidSession, Call<EnquiryOrderRespModel>(new EnquiryOrderReqModel(), AbsReqModel.RequstMode.Get).ResponseStatus);

            LogIn("demo@draverix.test");
            Assert.True(LoginManager.GetInstance().IsLogin());
            Assert.Equal(ResponseStatus.Success, Call<EnquiryOrderRespModel>(new EnquiryOrderReqModel(), AbsReqModel.RequstMode.Get).ResponseStatus);

            Call<LogoutRespModel>(new LogoutReqModel());
            Assert.False(LoginManager.GetInstance().IsLogin());
            Assert.Equal(ResponseStatus.InvalidSession, Call<EnquiryOrderRespModel>(new EnquiryOrderReqModel(), AbsReqModel.RequstMode.Get).ResponseStatus);
        }

        [Fact]
        public void AnOrderShowsInTheEnquiryAndIsModifiedThenCancelled()
        {
            LogIn("demo@draverix.test");
            var lvEnter = Call<EnterOrderRespModel>(new EnterOrderReqModel { BS = Side.Buy.GetStringValue(), InstrumentID = "00700", Price = "340", Qty = "200", OrderType = OrderType.ENHANCED_LIMIT_ORDER.GetStringValue(), IsOddLot = "N" });
            Assert.Equal(ResponseStatus.Success, lvEnter.ResponseStatus);
            // Tests run one at a time, so the last order in the server's store is the one just
            // entered.
            string lvId = Store.Orders.Last().GroupId;
            var lvOrder = Order(lvId);
            Assert.Equal("00700", lvOrder.InstrumentID);
            Assert.Equal(OrderStatus.BIX.GetStringValue(), lvOrder.Status);

            // Modify and cancel carry the client id that the login stored in LoginManager.
            Assert.Equal(ResponseStatus.Success, Call<ModifyOrderRespModel>(new ModifyOrderReqModel { ClientID = LoginManager.GetInstance().ClientID, OrderGroupID = lvId, NewPrice = "341", NewQuantity = "300" }).ResponseStatus);
            lvOrder = Order(lvId);
            Assert.Equal(341m, decimal.Parse(lvOrder.Price));
            Assert.Equal(300m, decimal.Parse(lvOrder.Qty));

            Assert.Equal(ResponseStatus.Success, Call<CancelOrderRespModel>(new CancelOrderReqModel { ClientID = LoginManager.GetInstance().ClientID, OrderGroupID = lvId }).ResponseStatus);
            Assert.Equal(OrderStatus.CAN.GetStringValue(), Order(lvId).Status);
        }

        [Fact]
        public void APostTakesACommentAndALike()
        {
            LogIn("demo@draverix.test");
            var lvPost = Call<SendPostRespModel>(new SendPostReqModel { ContentType = ReqOrRespArgType.NODE_POSTS.GetStringValue(), ContentBody = "Buying the dip" });
            Assert.Equal(ResponseStatus.Success, lvPost.ResponseStatus);

            // The node id from the post reply ties the comment and the like to this post.
            Call<CommentForPostRespModel>(new CommentForPostReqModel { Nid = lvPost.NodeId, CommentBody = "Good call", CommentType = ReqOrRespArgType.NODE_POSTS, MessageType = ReqOrRespArgType.NODE_POSTS.GetStringValue() });
            var lvLike = Call<LikeOrFavoriteRespModel>(new LikeOrFavoriteReqModel { LikeOrFavoriteName = ReqOrRespArgType.POSTS_LIKE.GetStringValue(), CommentID = lvPost.NodeId, Switch = true });
            Assert.Equal(ResponseStatus.Success, lvLike.ResponseStatus);

            var lvNode = Store.Nodes.Single(n => n.Id == lvPost.NodeId);
            Assert.Equal("Buying the dip", lvNode.Body);
            // A new post has no earlier likes, so exactly one is expected.
            Assert.Single(lvNode.Likes);
            Assert.Equal("Good call", Store.Comments.Single(c => c.NodeId == lvPost.NodeId).Content);
        }
    }
}
