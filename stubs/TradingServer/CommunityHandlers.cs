// Stand-in for the DraveRix app's back-end: feeds, posts and trading instructions, comments,
// likes and favourites, reports, follows and portfolio subscriptions, bulletins, banners and
// search.
using System.Text.Json.Nodes;

namespace TradingServer
{
    public static class CommunityHandlers
    {
        static string YN(bool pValue)
        {
            return pValue ? "Y" : "N";
        }

        public static IEnumerable<User> FansOf(string pUserId)
        {
            return Store.Users.Values.Where(u => u.Follows.Contains(pUserId));
        }

        static void Notify(Req pReq, Node pNode, string pToUserId, string pAction, string pMsg)
        {
            if (pToUserId == pReq.User.Id)
            {
                return;
            }
            Store.Notices.Add(new Notice
            {
                ToUserId = pToUserId, FromUserId = pReq.User.Id, Type = pNode.Kind, Action = pAction, TargetId = pNode.Id,
                TargetDisplay = pNode.Title.Length > 0 ? pNode.Title : pNode.Body, Msg = pMsg, Datetime = Store.Now()
            });
        }

        static string Summary(Node pNode)
        {
            return pNode.Body.Length > 140 ? pNode.Body.Substring(0, 140) + "..." : pNode.Body;
        }

        /// <summary>One feed or bookmark item, as seen by the session user.</summary>
        static object FeedItem(Req pReq, Node pNode)
        {
            User lvOwner = Store.UserById(pNode.OwnerId);
            Instrument lvInstrument = Store.InstrumentById(pNode.InstrumentId);
            bool lvPost = pNode.Kind == "node_posts";
            string lvMe = pReq.User?.Id;
            return new
            {
                type = pNode.Kind,
                id = pNode.Id,
                customer_id = pNode.OwnerId,
                nick = lvOwner.Nick,
                avatar = pReq.FileUrl(lvOwner.Avatar),
                datetime = pNode.Created.ToString(),
                title = pNode.Title,
                summary = lvPost ? Summary(pNode) : "",
                msg = lvPost ? "" : pNode.Body,
                attaches = pReq.FileUrl(pNode.Attaches),
                comment_enable = "Y",
                comments_count = Store.Comments.Count(c => c.NodeId == pNode.Id).ToString(),
                favorite_enable = "Y",
                favorite = YN(pNode.Favorites.Contains(lvMe ?? "")),
                favorite_counts = pNode.Favorites.Count.ToString(),
                like_enable = "Y",
                like = YN(pNode.Likes.Contains(lvMe ?? "")),
                dlike_counts = pNode.Likes.Count.ToString(),
                ugc = YN(pNode.OwnerId != lvMe),
                raw_bs = lvPost ? null : pNode.BS,
                raw_internal_id = lvPost ? null : pNode.SubId,
                raw_account_name = lvPost ? null : Store.AccountById(pNode.SubId)?.DisplayName,
                raw_instrument_id = lvInstrument?.Id,
                raw_instrument_name = lvInstrument?.Name
            };
        }

        /// <summary>
        /// GET v1/customer/{uid}/feeds?include_user_id=latest|friends[,session]&amp;include_feeds=&amp;before=&amp;size=:
        /// newest first, before is an exclusive time bound. friends = followed users, plus the
        /// instructions of subscribed portfolios; session = the user's own items.
        /// </summary>
        public static object Feeds(Req pReq)
        {
            string[] lvWho = pReq.Q("include_user_id").Split(',');
            string[] lvKinds = pReq.Q("include_feeds").Split(',');
            long lvBefore = long.TryParse(pReq.Q("before"), out long lvB) && lvB > 0 ? lvB : long.MaxValue;
            int lvSize = int.TryParse(pReq.Q("size"), out int lvS) && lvS > 0 ? lvS : 10;
            User lvMe = pReq.User;
            var lvItems = Store.Nodes.Where(n => !n.IsForum && lvKinds.Contains(n.Kind) && n.Created < lvBefore && (lvWho.Contains("latest")
                    || (lvWho.Contains("session") && n.OwnerId == lvMe.Id)
                    || (lvWho.Contains("friends") && (lvMe.Follows.Contains(n.OwnerId) || lvMe.Subscriptions.Contains(n.SubId)))))
                .OrderByDescending(n => n.Created).Take(lvSize);
            return Api.List(lvItems.Select(n => FeedItem(pReq, n)));
        }

        /// <summary>GET v1/flag?name=node_posts_favorite,trading_bs_instructions_favorite: the items the user favourited.</summary>
        public static object BookMarks(Req pReq)
        {
            string[] lvKinds = pReq.Q("name").Split(',').Select(n => n.Replace("_favorite", "")).ToArray();
            var lvItems = Store.Nodes.Where(n => lvKinds.Contains(n.Kind) && n.Favorites.Contains(pReq.User.Id)).OrderByDescending(n => n.Created);
            return Api.List(lvItems.Select(n => FeedItem(pReq, n)));
        }

        /// <summary>
        /// POST v1/flag/{flag}/toggle, form id=&amp;switch=Y|N. flag is &lt;kind&gt;_like or
        /// &lt;kind&gt;_favorite on a post or instruction, or comment_..._like on a comment.
        /// Replies with the new count.
        /// </summary>
        public static object Toggle(Req pReq)
        {
            string lvFlag = pReq.Seg[2];
            bool lvOn = pReq.F("switch") == "Y";
            string lvMe = pReq.User.Id;
            if (lvFlag.StartsWith("comment_") && lvFlag.EndsWith("_like"))
            {
                Comment lvComment = Store.Comments.FirstOrDefault(c => c.Cid == pReq.F("id"));
                if (lvComment == null)
                {
                    return Api.Error("Comment not found.");
                }
                if (lvOn ? lvComment.Likes.Add(lvMe) : lvComment.Likes.Remove(lvMe))
                {
                    if (lvOn)
                    {
                        Notify(pReq, Store.NodeById(lvComment.NodeId), lvComment.AuthorId, "like", "liked your comment");
                    }
                }
                return Api.Ok(new { count = lvComment.Likes.Count.ToString() });
            }
            Node lvNode = Store.NodeById(pReq.F("id"));
            bool lvLike = lvFlag.EndsWith("_like");
            if (lvNode == null || (!lvLike && !lvFlag.EndsWith("_favorite")) || !lvFlag.StartsWith(lvNode.Kind))
            {
                return Api.Error("Item not found.");
            }
            HashSet<string> lvSet = lvLike ? lvNode.Likes : lvNode.Favorites;
            if ((lvOn ? lvSet.Add(lvMe) : lvSet.Remove(lvMe)) && lvOn && lvLike)
            {
                Notify(pReq, lvNode, lvNode.OwnerId, "like", "liked your " + (lvNode.Kind == "node_posts" ? "post" : "trading instruction"));
            }
            return Api.Ok(new { count = lvSet.Count.ToString() });
        }

        /// <summary>GET v1/customer/{id}/posts?page=&amp;size=: that user's posts, newest first.</summary>
        public static object CustomerPosts(Req pReq)
        {
            var lvPosts = Store.Nodes.Where(n => n.OwnerId == pReq.Seg[2] && n.Kind == "node_posts" && !n.IsForum).OrderByDescending(n => n.Created).ToList();
            return Api.Ok(new
            {
                rows = Api.Page(lvPosts, pReq.Q("page"), pReq.Q("size")).Select(n => new
                {
                    nid = n.Id,
                    created = n.Created.ToString(),
                    title = n.Title,
                    summary = Summary(n),
                    attaches = pReq.FileUrl(n.Attaches),
                    like = YN(n.Likes.Contains(pReq.User.Id)),
                    dlike_counts = n.Likes.Count.ToString(),
                    comments_count = Store.Comments.Count(c => c.NodeId == n.Id).ToString(),
                    favorite = YN(n.Favorites.Contains(pReq.User.Id))
                }),
                count = lvPosts.Count.ToString()
            });
        }

        /// <summary>GET v1/content/{nid} (nid "forum" = the forum post) or v1/message/{nid}?type=.</summary>
        public static object PostDetail(Req pReq)
        {
            Node lvNode = Store.NodeById(pReq.Seg[2]);
            if (lvNode == null || (pReq.Seg[1] == "message") == (lvNode.Kind == "node_posts"))
            {
                return Api.Error("Post not found.");
            }
            User lvOwner = Store.UserById(lvNode.OwnerId);
            string lvMe = pReq.User?.Id ?? "";
            return Api.Ok(new
            {
                nid = lvNode.Id,
                type = lvNode.Kind,
                created = lvNode.Created.ToString(),
                title = lvNode.Title,
                body = lvNode.Body,
                attaches = pReq.FileUrl(lvNode.Attaches),
                customer_id = lvOwner.Id,
                nick = lvOwner.Nick,
                avatar = pReq.FileUrl(lvOwner.Avatar),
                like = YN(lvNode.Likes.Contains(lvMe)),
                dlike_counts = lvNode.Likes.Count.ToString(),
                favorite = YN(lvNode.Favorites.Contains(lvMe)),
                comments_count = Store.Comments.Count(c => c.NodeId == lvNode.Id).ToString(),
                dlikes = pReq.Q("include_likes") == "N" ? new object[0] : lvNode.Likes.Select(Store.UserById).Select(u => (object)new { id = u.Id, nick = u.Nick, avatar = pReq.FileUrl(u.Avatar) }).ToArray()
            });
        }

        /// <summary>GET v1/content/{nid}/comments or v1/message/{nid}/comments?page=&amp;size=: oldest first.</summary>
        public static object AllComments(Req pReq)
        {
            Node lvNode = Store.NodeById(pReq.Seg[2]);
            if (lvNode == null)
            {
                return Api.Error("Post not found.");
            }
            var lvComments = Store.Comments.Where(c => c.NodeId == lvNode.Id).OrderBy(c => c.Created).ToList();
            return Api.Ok(new
            {
                rows = Api.Page(lvComments, pReq.Q("page"), pReq.Q("size"), 10).Select(c => new
                {
                    cid = c.Cid,
                    account_id = c.AuthorId,
                    account_nick = Store.UserById(c.AuthorId).Nick,
                    account_avatar = pReq.FileUrl(Store.UserById(c.AuthorId).Avatar),
                    content = c.Content,
                    created = c.Created.ToString(),
                    dlike_counts = c.Likes.Count.ToString(),
                    like = YN(c.Likes.Contains(pReq.User.Id))
                }),
                count = lvComments.Count.ToString()
            });
        }

        static Comment NewComment(Req pReq, Node pNode, string pContent)
        {
            var lvComment = new Comment { Cid = Store.NewId(), NodeId = pNode.Id, AuthorId = pReq.User.Id, Content = pContent, Created = Store.Now() };
            Store.Comments.Add(lvComment);
            return lvComment;
        }

        /// <summary>POST v1/content/{nid}/comment or v1/entity/{nid}/comment, form title=&amp;body=[&amp;type=].</summary>
        public static object AddComment(Req pReq)
        {
            Node lvNode = Store.NodeById(pReq.Seg[2]);
            if (lvNode == null)
            {
                return Api.Error("Post not found.");
            }
            if (pReq.F("body").Trim().Length == 0)
            {
                return Api.Error("Please write a comment.");
            }
            Comment lvComment = NewComment(pReq, lvNode, pReq.F("body"));
            Notify(pReq, lvNode, lvNode.OwnerId, "comment", lvComment.Content);
            return Api.Ok(new { cid = lvComment.Cid });
        }

        /// <summary>POST v1/comment/{cid}/reply: a comment on the same post, noticed by the comment's author.</summary>
        public static object Reply(Req pReq)
        {
            Comment lvParent = Store.Comments.FirstOrDefault(c => c.Cid == pReq.Seg[2]);
            if (lvParent == null || pReq.F("body").Trim().Length == 0)
            {
                return Api.Error("Please write a reply.");
            }
            Node lvNode = Store.NodeById(lvParent.NodeId);
            Comment lvComment = NewComment(pReq, lvNode, pReq.F("body"));
            Notify(pReq, lvNode, lvParent.AuthorId, "comment", lvComment.Content);
            return Api.Ok(new { cid = lvComment.Cid });
        }

        /// <summary>POST v1/content/, form type=&amp;body=&amp;title=.</summary>
        public static object SendPost(Req pReq)
        {
            if (pReq.F("body").Trim().Length == 0 && pReq.F("title").Trim().Length == 0)
            {
                return Api.Error("Please write something.");
            }
            var lvNode = new Node { Id = Store.NewId(), Kind = "node_posts", OwnerId = pReq.User.Id, Title = pReq.F("title"), Body = pReq.F("body"), Created = Store.Now() };
            Store.Nodes.Add(lvNode);
            return Api.Ok(new { nid = lvNode.Id });
        }

        /// <summary>POST v1/file/{nid}/attach/node, JSON [{"name":"field_posts_file","file":"&lt;Base64&gt;"}].</summary>
        public static object AttachFile(Req pReq)
        {
            Node lvNode = Store.NodeById(pReq.Seg[2]);
            if (lvNode == null || lvNode.OwnerId != pReq.User.Id)
            {
                return Api.Error("Post not found.");
            }
            try
            {
                foreach (JsonNode lvFile in JsonNode.Parse(pReq.Body).AsArray())
                {
                    lvNode.Attaches = "post_" + lvNode.Id + ".png";
                    Store.Files[lvNode.Attaches] = Convert.FromBase64String((string)lvFile["file"]);
                }
            }
            catch (Exception lvEx) when (lvEx is FormatException || lvEx is System.Text.Json.JsonException || lvEx is InvalidOperationException)
            {
                return Api.Error("The picture could not be read.");
            }
            return Api.Text("Uploaded");
        }

        public static object Report(Req pReq)
        {
            var lvReport = new Dictionary<string, string>(pReq.Form) { ["user"] = pReq.User.Id };
            Store.Reports.Add(lvReport);
            Console.WriteLine("REPORT " + Api.Serialize(lvReport));
            return Api.Text("Thank you, your report has been received.");
        }

        public static object SpamOptions(Req pReq)
        {
            return Api.List(Store.Data.SpamOptions.Select(o => new { id = o.Id, name = o.Name }));
        }

        public static object BulletinRow(User pUser, Bulletin pBulletin)
        {
            return new { id = pBulletin.Id, title = pBulletin.Title, body = pBulletin.Body, read = YN(pUser.BulletinsRead.Contains(pBulletin.Id)), timestamp = pBulletin.Timestamp.ToString() };
        }

        public static object Bulletins(Req pReq)
        {
            return Api.Ok(new { rows = Store.Data.Bulletins.OrderByDescending(b => b.Timestamp).Select(b => BulletinRow(pReq.User, b)) });
        }

        public static object BulletinRead(Req pReq)
        {
            if (pReq.F("read") == "Y")
            {
                pReq.User.BulletinsRead.Add(pReq.Seg[2]);
            }
            else
            {
                pReq.User.BulletinsRead.Remove(pReq.Seg[2]);
            }
            return Api.Text("OK");
        }

        /// <summary>GET v1/advertisement?display=Landing Banner: the banners of that placement.</summary>
        public static object Banners(Req pReq)
        {
            var lvBanners = Store.Data.Banners.Where(b => b.Placement == pReq.Q("display")).Select(b => new
            {
                id = b.Id, text = b.Text, title = b.Title, image = pReq.FileUrl(b.Image), flash = b.Flash, click_url = pReq.FileUrl(b.ClickUrl), display = b.Display
            }).ToList();
            return Api.Ok(new { rows = lvBanners, count = lvBanners.Count.ToString() });
        }

        static object UserRow(Req pReq, User pUser)
        {
            return new { id = pUser.Id, nick = pUser.Nick, desc = pUser.Desc, avatar = pReq.FileUrl(pUser.Avatar) };
        }

        public static object Fans(Req pReq)
        {
            var lvFans = FansOf(pReq.Seg[2]).ToList();
            return Api.Ok(new { rows = Api.Page(lvFans, pReq.Q("page"), pReq.Q("size")).Select(u => UserRow(pReq, u)), count = lvFans.Count.ToString() });
        }

        public static object Follows(Req pReq)
        {
            User lvUser = Store.UserById(pReq.Seg[2]);
            return Api.List(lvUser == null ? new object[0] : lvUser.Follows.Select(Store.UserById).Select(u => UserRow(pReq, u)));
        }

        /// <summary>
        /// POST v1/customer/{uid}/subscribe|unsubscribe/{type}, form follow_id=:
        /// client_main follows a user, client_trading_portfolio subscribes a sub-account. Replies
        /// with the new follower or subscriber count.
        /// </summary>
        public static object Subscribe(Req pReq)
        {
            bool lvOn = pReq.Seg[3] == "subscribe";
            string lvId = pReq.F("follow_id");
            if (pReq.Seg[4] == "client_main")
            {
                if (Store.UserById(lvId) == null || lvId == pReq.User.Id)
                {
                    return Api.Error("User not found.");
                }
                _ = lvOn ? pReq.User.Follows.Add(lvId) : pReq.User.Follows.Remove(lvId);
                return Api.Text(FansOf(lvId).Count().ToString());
            }
            if (pReq.Seg[4] == "client_trading_portfolio")
            {
                SubAccount lvAccount = Store.AccountById(lvId);
                if (lvAccount == null || lvAccount.OwnerId == pReq.User.Id)
                {
                    return Api.Error("Portfolio not found.");
                }
                _ = lvOn ? pReq.User.Subscriptions.Add(lvId) : pReq.User.Subscriptions.Remove(lvId);
                return Api.Text(Store.Users.Values.Count(u => u.Subscriptions.Contains(lvId)).ToString());
            }
            return Api.Error("Unknown subscription type.");
        }

        /// <summary>GET v1/portfolio/{uid}/follows?category=B: the portfolios the user subscribes to.</summary>
        public static object PortfolioSubscriptions(Req pReq)
        {
            User lvUser = Store.UserById(pReq.Seg[2]) ?? pReq.User;
            return Api.List(lvUser.Subscriptions.Select(Store.AccountById).Where(a => a != null).Select(a =>
            {
                User lvOwner = Store.UserById(a.OwnerId);
                return new { account_id = lvOwner.Id, nick = lvOwner.Nick, account_avatar = pReq.FileUrl(lvOwner.Avatar), sub_id = a.InternalId, sub_name = a.DisplayName };
            }));
        }

        /// <summary>GET search/system?keywords=&amp;page=&amp;size=&amp;realm=instrument|client_account|both.</summary>
        public static object Search(Req pReq)
        {
            string lvKey = pReq.Q("keywords").Trim();
            string[] lvRealms = pReq.Q("realm").Split(',');
            var lvResult = new Dictionary<string, object>();
            if (lvRealms.Contains("instrument"))
            {
                var lvFound = Store.Data.Instruments.Where(i => i.Id.Contains(lvKey) || i.Name.Contains(lvKey, StringComparison.OrdinalIgnoreCase) || i.NameZh.Contains(lvKey)).ToList();
                lvResult["instrument"] = new
                {
                    total = lvFound.Count.ToString(),
                    limit = pReq.Q("size"),
                    data = Api.Page(lvFound, pReq.Q("page"), pReq.Q("size")).Select(i => new { instrumentID = i.Id, instrumentName = i.Name, marketID = i.Market, productType = i.ProductType })
                };
            }
            if (lvRealms.Contains("client_account"))
            {
                var lvFound = Store.Users.Values.Where(u => lvKey.Length > 0 && u.Nick.Contains(lvKey, StringComparison.OrdinalIgnoreCase)).ToList();
                lvResult["client_account"] = new
                {
                    total = lvFound.Count.ToString(),
                    limit = pReq.Q("size"),
                    data = Api.Page(lvFound, pReq.Q("page"), pReq.Q("size")).Select(u => new { id = u.Id, nick_name = u.Nick, avatar = pReq.FileUrl(u.Avatar) })
                };
            }
            return Api.Ok(lvResult);
        }
    }
}
