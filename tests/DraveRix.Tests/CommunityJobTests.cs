/*
 * Drives the app's community screens end to end through a scripted Phone. Each test seeds posts,
 * trade instructions, comments and notices straight into the shared Store, then asserts on the
 * rendered screen text and on the Store's own records. Seeding happens under Store.Gate, so
 * creating an id, stamping Store.Now and adding the row stay together. Creation times are offsets
 * from Now, which lets a test steer which items land on a feed's first page and which need a
 * scroll. Tests reach the feed by logging in and opening Community from tab 5, or by starting a
 * page by its code. They find rows with Row and pick menu entries with Sheet. Many checks read a
 * row's trailing pair, likes first and then comments, so "| 1 | 0" means one like and no comments.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DraveRix.Enums;
using DraveRix.Models;
using DraveRix.Pages;
using TradingServer;
using Xamarin.Forms;
using Xunit;

using static DraveRix.Tests.Phone;

namespace DraveRix.Tests
{
    /// <summary>
    /// The community jobs: the feeds, likes, bookmarks, reports, posts and comments, messages and
    /// bulletins.
    /// </summary>
    public class CommunityJobTests
    {
        #region Helpers


        /// <summary>
        /// Adds a post owned by pOwner and returns it. The body is always the title plus " body",
        /// which is the text tests later search for on screen. A pCreated of zero or less falls
        /// back to Store.Now, so passing Now plus an offset orders posts as the feed tests expect.
        /// </summary>
        static Node NewPost(User pOwner, string pTitle, long pCreated = 0, string pAttaches = "")
        {
            lock (Store.Gate)
            {
                // Example: pCreated = Now()+3 keeps that stamp, while the default 0 takes the
                // current Now(); Attaches carries a Store.Files key when a picture is wanted.
                var lvNode = new Node { Id = Store.NewId(), Kind = "node_posts", OwnerId = pOwner.Id, Title = pTitle, Body = pTitle + " body", Attaches = pAttaches, Created = pCreated > 0 ? pCreated : Store.Now() };
                Store.Nodes.Add(lvNode);
                return lvNode;
            }
        }

        /// <summary>
        /// A buy or sell instruction, as the server records one for an order.
        /// </summary>
        static Node NewInstruction(User pOwner, string pBS, string pInstrumentId, string pText)
        {
            lock (Store.Gate)
            {
                // SubId comes from the owner's first account, so the owner needs at least one
                // account or Accounts[0] fails; BS carries the side letter callers pass, B or S.
                var lvNode = new Node { Id = Store.NewId(), Kind = "trading_bs_instructions", OwnerId = pOwner.Id, SubId = pOwner.Accounts[0].InternalId, BS = pBS, InstrumentId = pInstrumentId, Body = pText, Created = Store.Now() };
                Store.Nodes.Add(lvNode);
                return lvNode;
            }
        }

        /// <summary>
        /// Logs pUser in by email, switches to tab 5 and taps Community, the common starting point
        /// of the feed tests.
        /// </summary>
        static void OpenCommunity(Phone pPhone, User pUser)
        {
            LogIn(pPhone, pUser.Email);
            pPhone.Do("tab 5");
            pPhone.Tap("Community");
        }

        /// <summary>
        /// Chooses the entry of the open action sheet.
        /// </summary>
        static string Sheet(Phone pPhone, string pEntry)
        {
            // The screen lists sheet entries as sheet N "text"; the entry is escaped so characters
            // such as parentheses match literally, and N is captured, e.g. a line sheet 2 "Report"
            // makes this send "sheet 2".
            Match lvMatch = Regex.Match(pPhone.Screen, @"sheet (\d+) """ + Regex.Escape(pEntry) + @"""");
            // An absent entry fails here with the whole screen in the message, instead of sending
            // a command with no index.
            Assert.True(lvMatch.Success, "\"" + pEntry + "\" is not in a sheet:\n" + pPhone.Screen);
            return pPhone.Do("sheet " + lvMatch.Groups[1].Value);
        }

        /// <summary>
        /// Opens a page by its code from the page on top of the current tab, as its callers do.
        /// </summary>
        static void Open(Phone pPhone, string pCode)
        {
            // The casts expect a TabbedPage main page whose current tab is a NavigationPage topped
            // by an AbsPage; any other layout throws InvalidCastException.
            var lvTab = (NavigationPage)((TabbedPage)Application.Current.MainPage).CurrentPage;
            // The task OnPageStart returns is discarded rather than awaited; the show command that
            // follows produces the screen text the next assertions read.
            _ = ((AbsPage)lvTab.CurrentPage).OnPageStart(pCode, new ArgumentInfo(), PagePushMode.PushAsync);
            pPhone.Do("show");
        }

        /// <summary>
        /// The screen line of the row that holds the text.
        /// </summary>
        static string Row(Phone pPhone, string pText)
        {
            // Takes the first matching line, so when two rows share the text the upper one is
            // returned.
            string lvLine = pPhone.Screen.Split('\n').FirstOrDefault(l => l.Contains(pText));
            // A null line fails here with the screen dump, before callers run string assertions on
            // it.
            Assert.True(lvLine != null, "\"" + pText + "\" is not on the screen:\n" + pPhone.Screen);
            return lvLine;
        }

        #endregion

        [Fact]
        public void TheCommunityFeedsShowLatestFollowingAndTradesWithLivePricesAndLoadOlderItems()
        {
            var lvPhone = Phone.Start();
            var lvAuthor = NewUser("Author");
            var lvReader = NewUser("Reader");
            lvReader.Follows.Add(lvAuthor.Id);
            // Eleven notes stamped Now+1 to Now+11 make Note 11 the newest; with 10 records on the
            // first page, Note 1 shows only after the scroll.
            for (int i = 1; i <= 11; i++)
            {
                NewPost(lvAuthor, "Note " + i, Store.Now() + i);
            }
            NewInstruction(lvAuthor, "B", "00700", "Buy 100 TENCENT at 350.000");

            OpenCommunity(lvPhone, lvReader);
            Assert.Contains("Note 11 | Note 11 body | Author", lvPhone.Screen);
            // The trailing " |" keeps this from matching Note 10 or Note 11.
            Assert.DoesNotContain("Note 1 |", lvPhone.Screen);
            Assert.Contains("10 records", lvPhone.Screen);
            lvPhone.Do("scroll");
            Assert.Contains("Note 1 | Note 1 body | Author", lvPhone.Screen);

            lvPhone.Tap("Following");
            Assert.Contains("Note 11 |", lvPhone.Screen);
            // This title is never created in this test, and it must not turn up in the Following
            // feed.
            Assert.DoesNotContain("Why I hold HSBC", lvPhone.Screen);

            lvPhone.Tap("Trades");
            // The expected price is the store's nominal with thousands separators and three
            // decimals, e.g. 1234.5 becomes 1,234.500.
            string lvPrice = Store.InstrumentById("00700").Nominal.ToString("#,##0.000");
            Assert.Contains("Author | Today", Row(lvPhone, "Buy 100 TENCENT at 350.000"));
            Assert.Contains("TENCENT | 00700 | " + lvPrice, Row(lvPhone, "Buy 100 TENCENT at 350.000"));
            Assert.Contains("button \"Copy Buy\"", lvPhone.Screen);
        }

        [Fact]
        public void TheFriendFeedListsFollowedAndOwnItemsAndLoadsOlderOnes()
        {
            var lvPhone = Phone.Start();
            var lvAuthor = NewUser("Friend");
            var lvUser = NewUser("Feeder");
            lvUser.Follows.Add(lvAuthor.Id);
            // The user's own post is dated 1000 before Now and the ten friend notes after it, so
            // it falls just past the first page of 10 and appears only after the scroll.
            NewPost(lvUser, "Own words", Store.Now() - 1000);
            for (int i = 1; i <= 10; i++)
            {
                NewPost(lvAuthor, "Friend note " + i, Store.Now() + i);
            }
            LogIn(lvPhone, lvUser.Email);

            // Page code 400001 is started from the current tab, and the screen is expected to name
            // FriendFeedPage.
            Open(lvPhone, "400001");
            Assert.Contains("(FriendFeedPage)", lvPhone.Screen);
            Assert.Contains("Friend | ", Row(lvPhone, "Friend note 10 body"));
            Assert.Contains("10 records", lvPhone.Screen);
            Assert.DoesNotContain("Own words", lvPhone.Screen);
            lvPhone.Do("scroll");
            Assert.Contains("Feeder | ", Row(lvPhone, "Own words body"));
            Assert.DoesNotContain("Why I hold HSBC", lvPhone.Screen);
        }

        [Fact]
        public void AHeartLikesAndUnlikesAPostOrATradeInstructionAndTheCountFollows()
        {
            var lvPhone = Phone.Start();
            var lvAuthor = NewUser("Hearted");
            var lvUser = NewUser("Liker");
            lvUser.Follows.Add(lvAuthor.Id);
            var lvPost = NewPost(lvAuthor, "Like me");
            var lvTrade = NewInstruction(lvAuthor, "S", "00005", "Sell 400 HSBC at 60.000");
            OpenCommunity(lvPhone, lvUser);

            // TapBelow aims at the like image under the post's body; the row then ends in "| 1 |
            // 0", one like and no comments.
            lvPhone.TapBelow("Like me body", "image like_");
            Assert.EndsWith("| 1 | 0", Row(lvPhone, "Like me body").TrimEnd());
            Assert.Contains(lvUser.Id, lvPost.Likes);
            // A like also records a notice addressed to the post's author with action "like".
            Assert.Contains(lvAuthor.Id, Store.Notices.Where(n => n.TargetId == lvPost.Id && n.Action == "like").Select(n => n.ToUserId));
            // The same heart tapped again takes the like back and the count returns to zero.
            lvPhone.TapBelow("Like me body", "image like_");
            Assert.EndsWith("| 0 | 0", Row(lvPhone, "Like me body").TrimEnd());
            Assert.DoesNotContain(lvUser.Id, lvPost.Likes);

            lvPhone.Tap("Trades");
            // Trade instructions take likes through the same heart and count.
            lvPhone.TapBelow("Sell 400 HSBC", "image like_");
            Assert.EndsWith("| 1 | 0", Row(lvPhone, "Sell 400 HSBC").TrimEnd());
            Assert.Contains(lvUser.Id, lvTrade.Likes);

            // The post page's heart, and its count back on the feed.
            lvPhone.Tap("Latest");
            // The comment icon opens the post's page; its heart is tapped there, and after going
            // back the feed row shows the same count.
            lvPhone.TapBelow("Like me body", "image comment_icon");
            lvPhone.Tap("image like_icon");
            Assert.Contains("Comment | 0 | Like | 1", lvPhone.Screen);
            lvPhone.Do("back");
            Assert.EndsWith("| 1 | 0", Row(lvPhone, "Like me body").TrimEnd());
            Assert.Contains(lvUser.Id, lvPost.Likes);
        }

        [Fact]
        public void APostIsBookmarkedAndUnbookmarked()
        {
            var lvPhone = Phone.Start();
            var lvAuthor = NewUser("Marked");
            var lvUser = NewUser("Marker");
            lvUser.Follows.Add(lvAuthor.Id);
            var lvPost = NewPost(lvAuthor, "Worth keeping");
            OpenCommunity(lvPhone, lvUser);

            // On the post's page, the star.
            lvPhone.TapBelow("Worth keeping body", "image comment_icon");
            // Once bookmarked, the star's image becomes the _hit variant, so the second tap finds
            // the filled star and removes the bookmark.
            lvPhone.Tap("image feed_post_fav.png");
            Assert.Contains(lvUser.Id, lvPost.Favorites);
            lvPhone.Tap("image feed_post_fav_hit.png");
            Assert.DoesNotContain(lvUser.Id, lvPost.Favorites);

            // On the friend feed, the post's menu.
            lvPhone.Do("back");
            Open(lvPhone, "400001");
            // moments_fold opens the post's action sheet; its entry reads Favourite or Remove
            // Favourite according to the current state.
            lvPhone.TapBelow("Worth keeping body", "image moments_fold");
            Sheet(lvPhone, "Favourite");
            Assert.Contains(lvUser.Id, lvPost.Favorites);
            lvPhone.TapBelow("Worth keeping body", "image moments_fold");
            Sheet(lvPhone, "Remove Favourite");
            Assert.DoesNotContain(lvUser.Id, lvPost.Favorites);
        }

        [Fact]
        public void APostIsReportedWithOneOfTheServersReasons()
        {
            var lvPhone = Phone.Start();
            var lvAuthor = NewUser("Spammer");
            var lvUser = NewUser("Reporter");
            lvUser.Follows.Add(lvAuthor.Id);
            var lvPost = NewPost(lvAuthor, "Buy my course");
            LogIn(lvPhone, lvUser.Email);
            Open(lvPhone, "400001");

            lvPhone.TapBelow("Buy my course body", "image moments_fold");
            Sheet(lvPhone, "Report");
            // Every reason in the store's SpamOptions must be offered as a sheet entry.
            foreach (Option lvOption in Store.Data.SpamOptions)
            {
                Assert.Contains("\"" + lvOption.Name + "\"", lvPhone.Screen);
            }
            Sheet(lvPhone, "Spam or advertising");
            // Single also proves this user filed exactly one report.
            var lvReport = Store.Reports.Single(r => r["user"] == lvUser.Id);
            Assert.Equal(lvPost.Id, lvReport["id"]);
            // spam_value holds the chosen option's Id, not its display name.
            Assert.Equal(Store.Data.SpamOptions.Single(o => o.Name == "Spam or advertising").Id, lvReport["spam_value"]);
        }

        [Fact]
        public void APostIsReadWithItsCommentsAndCommented()
        {
            var lvPhone = Phone.Start();
            var lvAuthor = NewUser("Opinion");
            var lvOther = NewUser("Early");
            var lvUser = NewUser("Commenter");
            var lvPost = NewPost(lvAuthor, "Rates and banks");
            lock (Store.Gate)
            {
                // A comment by another user is seeded before the page opens, so the page must show
                // it from the start.
                Store.Comments.Add(new Comment { Cid = Store.NewId(), NodeId = lvPost.Id, AuthorId = lvOther.Id, Content = "First!", Created = Store.Now() });
            }
            OpenCommunity(lvPhone, lvUser);

            lvPhone.TapBelow("Rates and banks body", "image comment_icon");
            Assert.Contains("(PostDetailPage)", lvPhone.Screen);
            Assert.Contains("Opinion | ", lvPhone.Screen);
            Assert.Contains("Rates and banks body", lvPhone.Screen);
            Assert.Contains("Early | ", Row(lvPhone, "First!"));

            // The text holds &, =, + and %, and the store check below confirms they reach it
            // unchanged; enter goes to the entry located by its typed text.
            lvPhone.Type("Write a comment", "P&L=+12% this week");
            lvPhone.Do("enter " + lvPhone.Find("entry \"P&L"));
            Assert.Contains("Commenter | ", Row(lvPhone, "| P&L=+12% this week"));
            // Two comments: the seeded one plus the new one.
            Assert.Contains("Comment | 2 | Like | 0", lvPhone.Screen);
            Assert.Contains("P&L=+12% this week", Store.Comments.Where(c => c.NodeId == lvPost.Id && c.AuthorId == lvUser.Id).Select(c => c.Content));

            lvPhone.Do("back");
            // Back on the feed the row reads no likes and two comments.
            Assert.EndsWith("| 0 | 2", Row(lvPhone, "Rates and banks body").TrimEnd());
        }

        [Fact]
        public void APostWithAPhotoShowsInTheFeedWithItsPicture()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Poster");
            string lvImage = Path.Combine(Directory.CreateTempSubdirectory("draverix").FullName, "photo.png");
            // These fixed bytes go to a temp file that the device image path points at, so picking
            // Photo uses that file; the test compares the stored upload against the same bytes.
            byte[] lvBytes = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGOQizoBAAHaAUGizqgqAAAAAElFTkSuQmCC");
            File.WriteAllBytes(lvImage, lvBytes);
            Android.Provider.MediaStore.DeviceImagePath = lvImage;
            OpenCommunity(lvPhone, lvUser);

            lvPhone.Tap("comment_posting");
            lvPhone.Type("editor", "My P&L=+3% today, chart below");
            lvPhone.Tap("moment_post_pic_icon");
            Sheet(lvPhone, "Photo");
            Android.Provider.MediaStore.DeviceImagePath = null;
            lvPhone.Tap("Post");

            // Single proves the user owns exactly one node; Attaches holds the Store.Files key of
            // the uploaded bytes, and the feed's image URL ends in /files/ plus that key.
            Node lvPost = Store.Nodes.Single(n => n.OwnerId == lvUser.Id);
            Assert.Equal("My P&L=+3% today, chart below", lvPost.Body);
            Assert.Equal(lvBytes, Store.Files[lvPost.Attaches]);
            Assert.Contains("(CommunityPage)", lvPhone.Screen);
            Assert.Contains("Poster | Today", Row(lvPhone, "My P&L=+3% today, chart below"));
            Assert.Contains("image http://127.0.0.1:", lvPhone.Screen);
            Assert.Contains("/files/" + lvPost.Attaches, lvPhone.Screen);
        }

        [Fact]
        public void ACommentWrittenFromABookmarkCountsOnTheBookmark()
        {
            var lvPhone = Phone.Start();
            var lvAuthor = NewUser("Bookish");
            var lvUser = NewUser("Reader");
            var lvPost = NewPost(lvAuthor, "Saved thought");
            // The bookmark is seeded by adding the reader straight to the post's Favorites.
            lvPost.Favorites.Add(lvUser.Id);
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Tap("Bookmarks");

            // From the bookmark list the comment icon opens WriteCommentPage, while the feed's
            // opens the post page.
            lvPhone.TapBelow("Saved thought body", "image comment_icon");
            Assert.Contains("(WriteCommentPage)", lvPhone.Screen);
            lvPhone.Type("editor", "Still true");
            lvPhone.Tap("Send");
            Assert.Contains("(BookMarkPage)", lvPhone.Screen);
            // After Send the list is back and the row shows no likes and one comment.
            Assert.EndsWith("| 0 | 1", Row(lvPhone, "Saved thought body").TrimEnd());
            Assert.Equal("Still true", Store.Comments.Single(c => c.NodeId == lvPost.Id).Content);
        }

        [Fact]
        public void APostImageOpensZoomedAndATapClosesIt()
        {
            var lvPhone = Phone.Start();
            var lvAuthor = NewUser("Painter");
            var lvUser = NewUser("Viewer");
            lock (Store.Gate)
            {
                // The new key reuses the bytes stored under banner1.png, so the post carries a
                // picture without writing a new file.
                Store.Files["zoom_test.png"] = Store.Files["banner1.png"];
            }
            NewPost(lvAuthor, "Look at this", 0, "zoom_test.png");
            OpenCommunity(lvPhone, lvUser);

            lvPhone.TapBelow("Look at this body", "image http://");
            Assert.Contains("(ImageZoomAndMovePage)", lvPhone.Screen);
            // The picture sits in the pinch-and-pan container, which the screen shows as a tap.
            var lvPage = (ContentPage)((NavigationPage)((TabbedPage)Application.Current.MainPage).CurrentPage).CurrentPage;
            // Reads the Forms tree directly: the page content is a Grid whose first child is a
            // ContentView wrapping the Image; another layout makes these casts throw.
            var lvImage = (Image)((ContentView)((Grid)lvPage.Content).Children[0]).Content;
            Assert.EndsWith("/files/zoom_test.png", ((UriImageSource)lvImage.Source).Uri.ToString());
            // A tap on the container closes the zoom page and returns to Community.
            lvPhone.Tap("tap:");
            Assert.Contains("(CommunityPage)", lvPhone.Screen);
        }

        [Fact]
        public void MyMessagesListCommentsLikesAndBulletinsAndLoadMore()
        {
            var lvPhone = Phone.Start();
            var lvFan = NewUser("Fan");
            var lvUser = NewUser("Star");
            var lvPost = NewPost(lvUser, "My view");
            lock (Store.Gate)
            {
                // 21 comment notices at Now+1 to Now+21 plus one like notice; the comments list
                // shows 20 first, so Reply 1 appears and the count reaches 21 only after the
                // scroll.
                for (int i = 1; i <= 21; i++)
                {
                    Store.Notices.Add(new Notice { ToUserId = lvUser.Id, FromUserId = lvFan.Id, Type = "node_posts", Action = "comment", TargetId = lvPost.Id, TargetDisplay = "My view", Msg = "Reply " + i, Datetime = Store.Now() + i });
                }
                Store.Notices.Add(new Notice { ToUserId = lvUser.Id, FromUserId = lvFan.Id, Type = "node_posts", Action = "like", TargetId = lvPost.Id, TargetDisplay = "My view", Msg = "liked your post", Datetime = Store.Now() });
            }
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Tap("comment_information");

            Assert.Contains("(CommentLikeMessagesPage)", lvPhone.Screen);
            Assert.Contains("Fan | commented on Your posts | Reply 21 | My view", lvPhone.Screen);
            Assert.Contains("20 records", lvPhone.Screen);
            lvPhone.Do("scroll");
            Assert.Contains("Fan | commented on Your posts | Reply 1 | My view", lvPhone.Screen);
            Assert.Contains("21 records", lvPhone.Screen);

            lvPhone.Tap("Likes");
            Assert.Contains("Fan | liked Your posts | My view", lvPhone.Screen);
            lvPhone.Tap("Bulletins");
            // The first bulletin in the store's data must be listed with its title.
            Assert.Contains(Store.Data.Bulletins[0].Title + " | ", lvPhone.Screen);
        }

        [Fact]
        public void ABulletinOpensWithItsTitleTimeAndBody()
        {
            var lvPhone = Phone.Start();
            LogIn(lvPhone, NewUser("Bulletin").Email);
            lvPhone.Tap("comment_information");
            lvPhone.Tap("Bulletins");

            Bulletin lvBulletin = Store.Data.Bulletins[0];
            lvPhone.Tap(lvBulletin.Title);
            Assert.Contains("(BulletinDetailsPage)", lvPhone.Screen);
            Assert.Contains(lvBulletin.Title, lvPhone.Screen);
            // The expected date converts the Unix-millisecond timestamp to local time before
            // formatting yyyy-MM-dd, matching the day the page shows in the machine's zone.
            Assert.Contains(DateTimeOffset.FromUnixTimeMilliseconds(lvBulletin.Timestamp).ToLocalTime().ToString("yyyy-MM-dd"), lvPhone.Screen);
            Assert.Contains(lvBulletin.Body, lvPhone.Screen);
        }

        [Fact]
        public void BookmarksAreListedLikedAndRemoved()
        {
            var lvPhone = Phone.Start();
            var lvAuthor = NewUser("Keeper");
            var lvUser = NewUser("Collector");
            var lvPost = NewPost(lvAuthor, "Keep this");
            var lvTrade = NewInstruction(lvAuthor, "B", "00941", "Buy 500 CHINA MOBILE");
            lvPost.Favorites.Add(lvUser.Id);
            lvTrade.Favorites.Add(lvUser.Id);
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Tap("Bookmarks");

            Assert.Contains("Keeper | ", Row(lvPhone, "Keep this body"));
            Assert.Contains("Keeper | ", Row(lvPhone, "Buy 500 CHINA MOBILE"));
            // The post and the trade instruction are both listed, two records.
            Assert.Contains("2 records", lvPhone.Screen);
            // A like given from the bookmark list counts the same way as one from the feed.
            lvPhone.TapBelow("Keep this body", "image like_");
            Assert.EndsWith("| 1 | 0", Row(lvPhone, "Keep this body").TrimEnd());
            Assert.Contains(lvUser.Id, lvPost.Likes);

            lvPhone.TapBelow("Keep this body", "image moments_fold");
            Sheet(lvPhone, "Remove Favourite");
            // Removing the post's bookmark drops it from the list while the trade instruction
            // stays bookmarked.
            Assert.DoesNotContain("Keep this body", lvPhone.Screen);
            Assert.Contains("1 record", lvPhone.Screen);
            Assert.DoesNotContain(lvUser.Id, lvPost.Favorites);
            Assert.Contains(lvUser.Id, lvTrade.Favorites);
        }

        [Fact]
        public void TheFeedsWaitForALoginAndEmptyTextIsNeverSent()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Quiet");
            NewPost(NewUser("Loud"), "Fresh news");
                        // No login yet, so opening Community shows no feed rows.
                        lvPhone.Do("tab 5");
            lvPhone.Tap("Community");
            Assert.DoesNotContain("row:", lvPhone.Screen);

            // Writing asks for a login; once logged in, the feed comes.
            lvPhone.Tap("comment_posting");
            // Writing without a login raises an alert, and accepting it leads to the email and
            // password fields.
            lvPhone.Do("alert accept");
            lvPhone.Type("(Email)", lvUser.Email);
            lvPhone.Type("(Password)", "pw");
            lvPhone.Tap("Confirm");
            // Another alert may follow the login; it is dismissed only when present.
            if (lvPhone.Screen.Contains("(alert)"))
            {
                lvPhone.Do("alert cancel");
            }
            Assert.Contains("Fresh news body", lvPhone.Screen);

            // Counts taken before the empty attempts, so the checks below prove nothing was
            // stored.
            int lvNodes = Store.Nodes.Count;
            int lvComments = Store.Comments.Count;
            lvPhone.Tap("comment_posting");
            // Whitespace-only text counts as empty: a toast appears and the posting page stays
            // open.
            lvPhone.Type("editor", "   ");
            lvPhone.Tap("Post");
            Assert.Contains("(toast) Please enter some content.", lvPhone.Screen);
            Assert.Contains("(PostingPage)", lvPhone.Screen);
            lvPhone.Do("back");
            lvPhone.TapBelow("Fresh news body", "image comment_icon");
            // Enter on the still-empty comment box must not add a comment.
            lvPhone.Do("enter " + lvPhone.Find("Write a comment"));
            Assert.Equal(lvNodes, Store.Nodes.Count);
            Assert.Equal(lvComments, Store.Comments.Count);
        }

        [Fact]
        public void ALikeTheServerRefusesChangesNothing()
        {
            var lvPhone = Phone.Start();
            var lvAuthor = NewUser("Gone");
            var lvUser = NewUser("Late");
            var lvPost = NewPost(lvAuthor, "Soon deleted");
            OpenCommunity(lvPhone, lvUser);
            lock (Store.Gate)
            {
                // The post is removed after the feed has loaded, so the app still shows it while
                // the store no longer has it.
                Store.Nodes.Remove(lvPost);
            }

            lvPhone.TapBelow("Soon deleted body", "image like_");
            Assert.EndsWith("| 0 | 0", Row(lvPhone, "Soon deleted body").TrimEnd());
            // The line two below the body line must still carry the like_icon image, not a liked
            // state.
            Assert.Contains("like_icon", lvPhone.Screen.Split('\n').SkipWhile(l => !l.Contains("Soon deleted body")).Skip(2).First());
            Assert.Empty(lvPost.Likes);
        }
    }
}
