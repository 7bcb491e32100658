// Stand-in for the DraveRix app's back-end: sign-in, registration, passwords, profile, e-mail
// binding, devices, promotions and static pages.
namespace TradingServer
{
    public static class AccountHandlers
    {
        /// <summary>
        /// Sign-in is a plain stand-in. The app sends userpwd encrypted with its built-in RSA
        /// public key, and no one has the private half, so the password cannot be read or
        /// compared: this checks only that the user exists and that a non-empty password was
        /// sent. On success it opens a session (one Set-Cookie) whose token the app returns as
        /// X-CSRF-Token, on the user's default sub-account.
        /// </summary>
        public static object Login(Req pReq)
        {
            User lvUser = Store.UserByEmail(pReq.F("username"));
            if (lvUser == null || pReq.F("userpwd").Length == 0)
            {
                return Api.Error("Incorrect e-mail address or password.");
            }
            var lvSession = new Session { Id = Store.NewSecret(), Token = Store.NewSecret(), UserId = lvUser.Id, SubId = lvUser.DefaultSubId };
            Store.Sessions[lvSession.Id] = lvSession;
            if (pReq.F("language").Length > 0)
            {
                lvUser.Language = pReq.F("language");
            }
            pReq.SetCookie = Api.CookieName + "=" + lvSession.Id + "; path=/; HttpOnly";
            pReq.Session = lvSession;
            pReq.User = lvUser;

            SubAccount lvAccount = pReq.Account;
            Broker lvBroker = Store.Data.Brokers.FirstOrDefault(b => b.Id == lvAccount.BrokerId) ?? Store.Data.Brokers.FirstOrDefault();
            Bulletin lvBulletin = Store.Data.Bulletins.Where(b => !lvUser.BulletinsRead.Contains(b.Id)).OrderByDescending(b => b.Timestamp).FirstOrDefault();
            return Api.Ok(new
            {
                id = lvUser.Id,
                sessid = lvSession.Id,
                session_name = Api.CookieName,
                token = lvSession.Token,
                ver_info = new { email_verified = lvUser.EmailVerified, sms_verified = "N" },
                default_sub_trading_acc = new
                {
                    client_id = lvAccount.ClientId,
                    category = lvAccount.Category,
                    internal_id = lvAccount.InternalId,
                    display_name = lvAccount.DisplayName,
                    state = lvAccount.State,
                    account_config = PortfolioHandlers.AccountConfig()
                },
                bulletin = lvBulletin == null ? null : CommunityHandlers.BulletinRow(lvUser, lvBulletin),
                default_broker = lvBroker == null ? null : new
                {
                    broker_id = lvBroker.Id,
                    account_opening = lvBroker.SupportAccountOpening,
                    account_state = lvUser.Brokers.TryGetValue(lvBroker.Id, out BrokerLink lvLink) ? lvLink.AccountState : "",
                    broker_config = new { trading = lvBroker.OrderTypes.Select(t => new { market = t.Key, order_type = t.Value }) }
                }
            });
        }

        public static object Logout(Req pReq)
        {
            if (pReq.Session != null)
            {
                Store.Sessions.Remove(pReq.Session.Id);
            }
            return Api.Text("Logged out");
        }

        /// <summary>The password is stored as sent (an RSA blob no one can decrypt).</summary>
        public static object Register(Req pReq)
        {
            string lvEmail = pReq.F("username").Trim();
            if (!lvEmail.Contains('@') || pReq.F("userpwd").Length == 0 || pReq.F("userpwd_confirm").Length == 0)
            {
                return Api.Error("Please enter an e-mail address and a password.");
            }
            if (Store.UserByEmail(lvEmail) != null)
            {
                return Api.Error("This e-mail address is already registered.");
            }
            var lvUser = new User { Id = Store.NewId(), Email = lvEmail, Password = pReq.F("userpwd"), Nick = lvEmail.Split('@')[0] };
            lvUser.Promotions["register"] = pReq.F("promotion");
            Store.AddMember(lvUser);
            return Api.Text("Registered");
        }

        /// <summary>
        /// Opens a cookie session that carries the reset code; the code is "mailed" by writing it
        /// to this server's stdout.
        /// </summary>
        public static object ForgetPassword(Req pReq)
        {
            User lvUser = Store.UserByEmail(pReq.F("email"));
            if (lvUser == null)
            {
                return Api.Error("No account uses this e-mail address.");
            }
            var lvSession = new Session { Id = Store.NewSecret(), Token = "", ResetUserId = lvUser.Id, ResetCode = Store.NewCode() };
            Store.Sessions[lvSession.Id] = lvSession;
            pReq.SetCookie = Api.CookieName + "=" + lvSession.Id + "; path=/; HttpOnly";
            Console.WriteLine($"MAIL to {lvUser.Email}: your DraveRix password reset code is {lvSession.ResetCode}");
            return Api.Text("A verification code has been sent to your e-mail address.");
        }

        public static object ResetPassword(Req pReq)
        {
            Session lvSession = pReq.Session;
            if (lvSession?.ResetCode == null || pReq.F("code").Trim() != lvSession.ResetCode)
            {
                return Api.Error("The verification code is not correct.");
            }
            if (pReq.F("new_password").Length == 0 || pReq.F("confirm_password").Length == 0)
            {
                return Api.Error("Please enter the new password.");
            }
            Store.UserById(lvSession.ResetUserId).Password = pReq.F("new_password");
            Store.Sessions.Remove(lvSession.Id);
            return Api.Text("Your password has been reset.");
        }

        public static object ChangePassword(Req pReq)
        {
            if (pReq.F("original").Length == 0 || pReq.F("userpwd").Length == 0 || pReq.F("userpwd_confirm").Length == 0)
            {
                return Api.Error("Please fill in every password field.");
            }
            pReq.User.Password = pReq.F("userpwd");
            return Api.Text("Your password has been changed.");
        }

        /// <summary>GET v1/customer/{id} (own profile) or v1/customer/{id}/info (anyone's).</summary>
        public static object UserInfo(Req pReq)
        {
            User lvUser = Store.UserById(pReq.Seg[2]);
            if (lvUser == null)
            {
                return Api.Error("User not found.");
            }
            bool lvSelf = lvUser == pReq.User;
            return Api.Ok(new
            {
                id = lvUser.Id,
                nick = lvUser.Nick,
                avatar = pReq.FileUrl(lvUser.Avatar),
                desc = lvUser.Desc,
                birth = lvUser.Birth,
                gender = lvUser.Gender,
                region = lvUser.Region,
                email = lvSelf ? lvUser.Email : "",
                follows_count = lvUser.Follows.Count.ToString(),
                fans_count = CommunityHandlers.FansOf(lvUser.Id).Count().ToString(),
                watchlist_count = lvUser.Watchlists.Count.ToString(),
                post_count = Store.Nodes.Count(n => n.OwnerId == lvUser.Id && n.Kind == "node_posts" && !n.IsForum).ToString(),
                subscribe = pReq.User != null && pReq.User.Follows.Contains(lvUser.Id) ? "Y" : "N"
            });
        }

        /// <summary>PUT v1/customer/{uid}: the avatar comes as URL-encoded Base64 PNG and is served under /files/.</summary>
        public static object UserAmend(Req pReq)
        {
            User lvUser = pReq.User;
            if (!new[] { "S", "M", "F" }.Contains(pReq.F("gender")) || !int.TryParse(pReq.F("region"), out _))
            {
                return Api.Error("Please check gender and region.");
            }
            if (pReq.F("avatar").Length > 0)
            {
                try
                {
                    byte[] lvImage = Convert.FromBase64String(pReq.F("avatar"));
                    Store.Files.Remove(lvUser.Avatar);
                    lvUser.Avatar = "avatar_" + lvUser.Id + "_" + Store.Now() + ".png";
                    Store.Files[lvUser.Avatar] = lvImage;
                }
                catch (FormatException)
                {
                    return Api.Error("The picture could not be read.");
                }
            }
            lvUser.Nick = pReq.F("nick");
            lvUser.Desc = pReq.F("desc");
            lvUser.Birth = pReq.F("birth");
            lvUser.Gender = pReq.F("gender");
            lvUser.Region = pReq.F("region");
            return Api.Text("Saved");
        }

        public static object Language(Req pReq)
        {
            pReq.User.Language = pReq.F("language");
            return Api.Text("Language changed");
        }

        public static object Regions(Req pReq)
        {
            return Api.List(Store.Data.Regions.Select(r => new { id = r.Id, name = r.Name }));
        }

        public static object RegisterDevice(Req pReq)
        {
            pReq.User.Devices[pReq.F("notification_token")] = pReq.F("notification_type") + " " + pReq.F("notification_model");
            return Api.Text("Device registered");
        }

        /// <summary>Issues an e-mail verification code ("mailed" to stdout) and the token to send back with it.</summary>
        public static object VerifyActivate(Req pReq)
        {
            if (pReq.F("type") != "email" || !pReq.F("value").Contains('@'))
            {
                return Api.Error("Please enter a valid e-mail address.");
            }
            var lvVerify = new VerifyRequest { Token = Store.NewSecret(), UserId = pReq.User.Id, Email = pReq.F("value").Trim(), Code = Store.NewCode() };
            Store.Verifies.Add(lvVerify);
            Console.WriteLine($"MAIL to {lvVerify.Email}: your DraveRix verification code is {lvVerify.Code}");
            return Api.Ok(new { token = lvVerify.Token });
        }

        public static object VerifyValidate(Req pReq)
        {
            VerifyRequest lvVerify = Store.Verifies.FirstOrDefault(v => v.Token == pReq.F("token") && v.UserId == pReq.User.Id);
            if (lvVerify == null || lvVerify.Code != pReq.F("vc").Trim())
            {
                return Api.Error("The verification code is not correct.");
            }
            Store.Verifies.Remove(lvVerify);
            pReq.User.Email = lvVerify.Email;
            pReq.User.EmailVerified = "Y";
            return Api.Text("Your e-mail address has been verified.");
        }

        /// <summary>GET v1/customer/{promotionId}/agreement: Y once the user signed that promotion.</summary>
        public static object QueryPromotion(Req pReq)
        {
            return Api.Text(pReq.User.Promotions.TryGetValue(pReq.Seg[2], out string lvAgree) && lvAgree == "Y" ? "Y" : "N");
        }

        public static object SignPromotion(Req pReq)
        {
            pReq.User.Promotions[pReq.F("id")] = pReq.F("agree");
            return Api.Text("Saved");
        }
    }
}
