// Stand-in for the cloud account service that RalbeRex.CloudBridge calls: a small HTTP server on
// 127.0.0.1 answering the api/... resources in the XML or JSON shapes CloudBridge parses. Accounts,
// sessions, settings, uploads, avatars and remote-control connect info live in memory. Billing
// always answers an unpaid (free) account; e-mails, reports and events are printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace CloudService
{
    public class CloudServer : IDisposable
    {
        const int FreeImageLimit = 5;
        const int FreeAvatarLimit = 3;
        static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGP4//8/AwAI/AL+p5qgoAAAAABJRU5ErkJggg==");

        class Account
        {
            public int Id;
            public string Email, Password, FirstName, LastName, AuthType, ActivationCode;
            public bool Activated;
            public int ImagesUsed;
            public Dictionary<string, int> Settings = new Dictionary<string, int>();
            public List<StoredAvatar> Avatars = new List<StoredAvatar>();
            public List<string> Metadata = new List<string>();
            public Dictionary<string, object> ConnectInfo;
        }

        class StoredAvatar
        {
            public int Id;
            public string HashId, Platform, ModelName, ThumbName, Password, PasswordIv, PasswordTag, ModelIv, ModelTag, Otp;
            public byte[] Model, Thumb;
            public bool Encrypted;
        }

        class Upload
        {
            public Account Owner;
            public bool Confirmed;
        }

        class Response
        {
            public int Status = 200;
            public string ContentType = "text/xml";
            public byte[] Body;
            public string Cookie;
        }

        readonly HttpListener m_listener = new HttpListener();
        readonly string m_base;
        readonly Version m_latestVersion;
        readonly object m_lock = new object();
        readonly List<Account> m_accounts = new List<Account>();
        readonly Dictionary<string, Account> m_sessions = new Dictionary<string, Account>();
        readonly Dictionary<string, Account> m_tokens = new Dictionary<string, Account>();
        readonly Dictionary<string, Upload> m_uploads = new Dictionary<string, Upload>();
        readonly List<string[]> m_cases = new List<string[]>();
        int m_nextId = 1;
        Thread m_thread;

        public CloudServer(int port, string latestVersion = "1.0.0")
        {
            m_base = "http://127.0.0.1:" + port + "/";
            m_latestVersion = new Version(latestVersion);
            m_listener.Prefixes.Add(m_base);
        }

        public string BaseUrl
        {
            get { return m_base; }
        }

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: CloudService.exe <port> [latest client version]");
                return;
            }
            CloudServer server = new CloudServer(int.Parse(args[0]), args.Length > 1 ? args[1] : "1.0.0");
            server.Start();
            Console.WriteLine("Cloud service stand-in listening on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            m_listener.Start();
            m_thread = new Thread(Serve) { IsBackground = true };
            m_thread.Start();
        }

        public void Dispose()
        {
            m_listener.Close();
        }

        void Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            Response resp;
            try
            {
                CloudRequest req = new CloudRequest(ctx.Request);
                Console.WriteLine(req.Method + " " + req.Route);
                lock (m_lock)
                {
                    resp = Route(req);
                }
            }
            catch (Exception ex)
            {
                resp = Xml(500, new XElement("message", ex.Message), new XElement("code", "SERVER_ERROR"));
            }
            try
            {
                ctx.Response.StatusCode = resp.Status;
                ctx.Response.ContentType = resp.ContentType;
                if (resp.Cookie != null)
                    ctx.Response.Headers.Add("Set-Cookie", "PHPSESSID=" + resp.Cookie + "; path=/");
                ctx.Response.ContentLength64 = resp.Body.Length;
                ctx.Response.OutputStream.Write(resp.Body, 0, resp.Body.Length);
                ctx.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        Response Route(CloudRequest req)
        {
            string route = req.Route;
            if (route.StartsWith("api/confirm/"))
                return Confirm(req, route.Substring(12));
            if (route.StartsWith("api/unsplash/"))
                return Printed("Unsplash photo used: " + route.Substring(13));
            if (route.StartsWith("images/"))
                return new Response { ContentType = "image/png", Body = BlankPng };
            if (route.StartsWith("files/"))
                return AvatarFile(req, route.Substring(6));
            switch (route)
            {
                case "activate": return Activate(req);
                case "api/login":
                case "api/login2": return Login(req);
                case "api/register": return req.Method == "GET" ? SignUpPage() : Register(req);
                case "api/checkEmailExisted": return EmailExists(req);
                case "api/AuthCheck": return AuthCheck(req);
                case "api/getTokenAndSub": return Subscription(req);
                case "api/heartbeat": return Heartbeat(req);
                case "api/upgradecheck": return UpgradeCheck(req);
                case "api/remote/heartbeat": return RemoteHeartbeat(req);
                case "api/remote/connect_info": return RemoteConnectInfo(req);
                case "api/getToken": return AutoLoginToken(req);
                case "api/getUserSetting": return GetUserSetting(req);
                case "api/setUserSetting": return SetUserSetting(req);
                case "api/upload": return UploadMetadata(req);
                case "api/unsplash": return Unsplash(req);
                case "api/openAIGenerateImage": return GenerateImage(req);
                case "api/sendMail": return Printed("E-mail to " + req["email"] + ": " + req["subject"] + "\n" + req["message"] + FileList(req));
                case "api/sendReport": return SendReport(req);
                case "api/listCaseSupport": return ListCases(req);
                case "api/log":
                case "api/log2":
                case "api/feedback": return Printed("Event " + route + ": " + (req.Body.Length > 0 ? req.Body : string.Join(", ", req.Form.AllKeys.Select(k => k + "=" + req[k]))));
                case "api/listAvatarCreator": return ListAvatars(req);
                case "api/getAvatarCreator": return GetAvatar(req);
                case "api/deleteAvatarCreator": return DeleteAvatar(req);
                case "api/uploadAvatarV2": return UploadAvatar(req);
                case "api/countAvatarCreator": return CountAvatars(req);
                case "api/setPasswordAvatar": return SetAvatarPassword(req);
                case "api/verifyPasswordAvatar": return VerifyAvatarPassword(req);
                case "api/removePasswordAvatar": return RemoveAvatarPassword(req);
                case "api/forgotAvatarPassword": return ForgotAvatarPassword(req);
            }
            return Xml(404, new XElement("status", "ERROR"), new XElement("message", "Unknown resource " + route));
        }

        static Response Text(int status, string contentType, string body)
        {
            return new Response { Status = status, ContentType = contentType, Body = Encoding.UTF8.GetBytes(body) };
        }

        static Response Xml(int status, params object[] content)
        {
            return Text(status, "text/xml", new XElement("resp", content).ToString(SaveOptions.DisableFormatting));
        }

        static Response Json(int status, object value)
        {
            return Text(status, "application/json", new JavaScriptSerializer().Serialize(value));
        }

        static Response Success(params object[] content)
        {
            return Xml(200, new object[] { new XElement("status", "SUCCESS") }.Concat(content).ToArray());
        }

        static Response NotLoggedIn()
        {
            return Xml(401, new XElement("status", "ERROR"), new XElement("message", "Login required."));
        }

        static Response Printed(string text)
        {
            Console.WriteLine(text);
            return Success();
        }

        static string FileList(CloudRequest req)
        {
            return string.Concat(req.Files.Values.Select(f => "\n  attachment " + f.Key + " (" + f.Value.Length + " bytes)"));
        }

        static string NewToken()
        {
            return Guid.NewGuid().ToString("N");
        }

        Account SessionAccount(CloudRequest req)
        {
            Account acc = null;
            if (req.Session != null)
                m_sessions.TryGetValue(req.Session, out acc);
            return acc;
        }

        Account FindByEmail(string email)
        {
            return m_accounts.FirstOrDefault(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        Account CheckPassword(string email, string password)
        {
            Account acc = FindByEmail(email);
            return acc != null && !string.IsNullOrEmpty(password) && acc.Password == password ? acc : null;
        }

        Response Login(CloudRequest req)
        {
            Account acc = null;
            string token = req["token"];
            if (!string.IsNullOrEmpty(token))
                m_tokens.TryGetValue(token, out acc);
            else if (req.BasicUser != null && req["oauth_type"] == "twitch")
                acc = TwitchAccount(req.BasicUser, req.BasicPass);
            else if (req.BasicUser != null)
                acc = CheckPassword(req.BasicUser, req.BasicPass);
            else
                acc = SessionAccount(req);

            if (acc == null)
                return Xml(401, new XElement("status", "ERROR"), new XElement("message", "Incorrect username or password."));
            if (!acc.Activated)
                return Xml(403, new XElement("activated", "0"), new XElement("message", "Please activate your account first."));

            string session = NewToken();
            string accessToken = NewToken();
            m_sessions[session] = acc;
            m_tokens[accessToken] = acc;
            Response resp = Success(
                new XElement("name", (acc.FirstName + " " + acc.LastName).Trim()),
                new XElement("username", acc.Email),
                new XElement("email", acc.Email),
                new XElement("user_id", acc.Id),
                new XElement("subscription", "PRODUCER_FREE"),
                new XElement("subscription_avatar_creator", "PRODUCER_FREE"),
                new XElement("access_token", accessToken),
                ImageQuotaXml(acc));
            resp.Cookie = session;
            return resp;
        }

        /// <summary>
        /// The first Twitch sign-in of an address creates its account; later ones must bring the
        /// same Twitch credential.
        /// </summary>
        Account TwitchAccount(string email, string credential)
        {
            Account acc = FindByEmail(email);
            if (acc == null && !string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(credential))
            {
                acc = new Account { Id = m_nextId++, Email = email, Password = credential, AuthType = "twitch", Activated = true };
                m_accounts.Add(acc);
                return acc;
            }
            return acc != null && acc.AuthType == "twitch" && acc.Password == credential ? acc : null;
        }

        XElement ImageQuotaXml(Account acc)
        {
            return new XElement("remain_generate_images",
                new XElement("number_remaining", FreeImageLimit - acc.ImagesUsed),
                new XElement("number_limited", FreeImageLimit));
        }

        /// <summary>
        /// The sign-up page the window opens in its web view (api/register?lang=...&amp;ui=v4); the
        /// form posts back to the same address.
        /// </summary>
        static Response SignUpPage()
        {
            return Text(200, "text/html; charset=utf-8", "<html><body><form method=\"post\">" +
                "<p><input id=\"User_first_name\" name=\"User[first_name]\" placeholder=\"First name\"></p>" +
                "<p><input id=\"User_last_name\" name=\"User[last_name]\" placeholder=\"Last name\"></p>" +
                "<p><input id=\"User_email\" name=\"User[email]\" type=\"email\" placeholder=\"E-mail\"></p>" +
                "<p><input id=\"User_password\" name=\"User[password]\" type=\"password\" placeholder=\"Password\"></p>" +
                "<p><button type=\"submit\">Sign up</button></p></form></body></html>");
        }

        /// <summary>
        /// Registers an account. A sign-up posted from the page (its address carries ui) is
        /// activated at once, as the window signs in with it straight away, and is answered with a
        /// page holding the status, a login_token for api/login and the email.
        /// </summary>
        Response Register(CloudRequest req)
        {
            bool page = req["ui"] != null;
            string email = req["User[email]"] ?? "";
            if (!email.Contains("@"))
                return Text(200, "text/plain", "error: Email is not a valid email address.");
            if (string.IsNullOrEmpty(req["User[password]"]))
                return Text(200, "text/plain", "error: Password cannot be blank.");
            if (FindByEmail(email) != null)
                return Text(200, "text/plain", "error: This email address has already been taken.");

            string authType = req["User[auth_type]"] ?? "personify";
            Account acc = new Account
            {
                Id = m_nextId++,
                Email = email,
                Password = req["User[password]"],
                FirstName = req["User[first_name]"],
                LastName = req["User[last_name]"],
                AuthType = authType,
                Activated = page || authType != "personify"
            };
            m_accounts.Add(acc);
            if (!acc.Activated)
            {
                acc.ActivationCode = NewToken();
                Console.WriteLine("E-mail to " + email + ": activate your account at " + m_base + "activate?code=" + acc.ActivationCode);
            }
            if (!page)
                return Success();
            string token = NewToken();
            m_tokens[token] = acc;
            return Text(200, "text/html; charset=utf-8", "<html><body>" + new XElement("status", "SUCCESS") + new XElement("login_token", token) + new XElement("email", email) + "</body></html>");
        }

        Response Activate(CloudRequest req)
        {
            Account acc = m_accounts.FirstOrDefault(a => a.ActivationCode != null && a.ActivationCode == req["code"]);
            if (acc == null)
                return Text(404, "text/plain", "Unknown activation code.");
            acc.Activated = true;
            acc.ActivationCode = null;
            return Text(200, "text/plain", "Account activated.");
        }

        Response EmailExists(CloudRequest req)
        {
            Account acc = FindByEmail(req["email"]);
            return Success(new XElement("account",
                new XElement("exists", acc != null ? "YES" : "NO"),
                new XElement("type", acc != null ? (acc.AuthType == "azure" ? "AZURE" : acc.AuthType.ToUpperInvariant()) : "")));
        }

        Response AuthCheck(CloudRequest req)
        {
            Account acc = CheckPassword(req.BasicUser, req.BasicPass);
            if (acc == null || !acc.Activated)
                return Xml(401, new XElement("status", "ERROR"));
            return Success();
        }

        Response Subscription(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            string token = NewToken();
            m_tokens[token] = acc;
            return Success(new XElement("subscription", "PRODUCER_FREE"), new XElement("token", token));
        }

        Response Heartbeat(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return Json(200, new Dictionary<string, object> { { "status", "ERROR" }, { "message", "Session expired." }, { "force_logout", 1 } });
            return Json(200, new Dictionary<string, object>
            {
                { "status", "SUCCESS" },
                { "message", "" },
                { "force_logout", 0 },
                { "subscription", "PRODUCER_FREE" },
                { "subscription_avatar_creator", "PRODUCER_FREE" },
                { "remain_generate_images", new Dictionary<string, object> { { "number_remaining", FreeImageLimit - acc.ImagesUsed }, { "number_limited", FreeImageLimit } } }
            });
        }

        Response UpgradeCheck(CloudRequest req)
        {
            Version client;
            if (Version.TryParse(req["version"] ?? "", out client) && client >= m_latestVersion)
                return Text(200, "text/plain", "Up-to-date");
            return Text(200, "text/plain", "Version " + m_latestVersion + " is available.");
        }

        Response AutoLoginToken(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            string token = NewToken();
            m_tokens[token] = acc;
            return Success(new XElement("token", token), new XElement("token_url", m_base + "myvideos?token=" + token));
        }

        Response GetUserSetting(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            int value;
            acc.Settings.TryGetValue(req["key"] ?? "", out value);
            return Json(200, new Dictionary<string, object> { { req["key"] ?? "", value } });
        }

        Response SetUserSetting(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            foreach (string key in req.Form.AllKeys.Where(k => k != null && k.StartsWith("User[") && k.EndsWith("]")))
            {
                int value;
                if (!int.TryParse(req[key], out value))
                    return Xml(400, new XElement("status", "ERROR"), new XElement("message", "Invalid value for " + key));
                acc.Settings[key.Substring(5, key.Length - 6)] = value;
            }
            return Success();
        }

        Response UploadMetadata(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            try
            {
                new XmlDocument().LoadXml(req.Body);
            }
            catch (XmlException ex)
            {
                return Xml(200, new XElement("status", "ERROR"), new XElement("message", "Invalid metadata: " + ex.Message));
            }
            acc.Metadata.Add(req.Body);
            string id = NewToken();
            m_uploads[id] = new Upload { Owner = acc };
            return Success(
                new XElement("message", "Metadata stored."),
                new XElement("key", acc.Id + "/" + id + "/720p.mp4"),
                new XElement("confirm", "api/confirm/" + id),
                new XElement("bucket", "cloud-standin"),
                new XElement("accessID", NewToken()),
                new XElement("secret", NewToken()));
        }

        Response Confirm(CloudRequest req, string id)
        {
            Upload upload;
            if (!m_uploads.TryGetValue(id, out upload) || upload.Owner != SessionAccount(req))
                return Xml(404, new XElement("status", "ERROR"), new XElement("message", "Unknown upload."));
            upload.Confirmed = true;
            Console.WriteLine("Upload " + id + " confirmed with perm " + req["perm"]);
            return Success(new XElement("url", m_base + "videos/" + id));
        }

        Response Unsplash(CloudRequest req)
        {
            int page, perPage;
            int.TryParse(req["page"], out page);
            int.TryParse(req["per_page"], out perPage);
            string query = req["query"] ?? "";
            var results = Enumerable.Range(1, Math.Max(0, Math.Min(perPage, 30))).Select(i =>
            {
                string id = Uri.EscapeDataString(query) + "-" + page + "-" + i;
                string url = m_base + "images/" + id + ".png";
                return new Dictionary<string, object>
                {
                    { "id", id },
                    { "urls", new Dictionary<string, object> { { "full", url }, { "regular", url }, { "thumb", url } } },
                    { "user", new Dictionary<string, object> { { "username", "standin" }, { "name", "Stand-in" }, { "links", new Dictionary<string, object> { { "html", m_base } } } } }
                };
            }).ToList();
            return Json(200, new Dictionary<string, object> { { "results", results } });
        }

        Response GenerateImage(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            Dictionary<string, object> body = new JavaScriptSerializer().DeserializeObject(req.Body) as Dictionary<string, object>;
            object n;
            int count = body != null && body.TryGetValue("n", out n) ? Convert.ToInt32(n) : 1;
            Dictionary<string, object> quota = new Dictionary<string, object>();
            if (count < 1 || count > FreeImageLimit - acc.ImagesUsed)
            {
                quota["number_remaining"] = FreeImageLimit - acc.ImagesUsed;
                quota["number_limited"] = FreeImageLimit;
                return Json(403, new Dictionary<string, object> { { "message", "Image generation limit reached." }, { "remain_generate_images", quota } });
            }
            acc.ImagesUsed += count;
            quota["number_remaining"] = FreeImageLimit - acc.ImagesUsed;
            quota["number_limited"] = FreeImageLimit;
            var data = Enumerable.Range(0, count).Select(i => new Dictionary<string, object> { { "url", m_base + "images/" + NewToken() + ".png" } }).ToList();
            return Json(200, new Dictionary<string, object>
            {
                { "result", new Dictionary<string, object> { { "created", DateTimeOffset.UtcNow.ToUnixTimeSeconds() }, { "data", data } } },
                { "remain_generate_images", quota }
            });
        }

        /// <summary>
        /// CloudBridge.ExecuteRequest reads each typed value under "data" from a JSON string.
        /// </summary>
        static Response JsonData(string key, object value)
        {
            return Json(200, new Dictionary<string, object> { { "data", new Dictionary<string, object> { { key, new JavaScriptSerializer().Serialize(value) } } } });
        }

        static Response JsonNotLoggedIn()
        {
            return Json(401, new Dictionary<string, object> { { "message", "Login required." } });
        }

        Response RemoteHeartbeat(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return JsonNotLoggedIn();
            return JsonData("heartbeat", new Dictionary<string, object> { { "connect_info_ips", acc.ConnectInfo?["ips"] } });
        }

        /// <summary>
        /// One published remote-control address set per account; the posted values are JSON.
        /// </summary>
        Response RemoteConnectInfo(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return JsonNotLoggedIn();
            if (req.Method == "DELETE")
            {
                acc.ConnectInfo = null;
                return Json(200, new Dictionary<string, object>());
            }
            JavaScriptSerializer json = new JavaScriptSerializer();
            if (req.Method == "POST")
                acc.ConnectInfo = new Dictionary<string, object>
                {
                    { "pc_id", json.Deserialize<string>(req["pc_id"]) },
                    { "ips", json.Deserialize<string[]>(req["ips"]) },
                    { "port", json.Deserialize<int>(req["port"]) }
                };
            if (acc.ConnectInfo == null)
                return Json(404, new Dictionary<string, object> { { "message", "No connect info published." } });
            return JsonData("connect_info", acc.ConnectInfo);
        }

        Response SendReport(CloudRequest req)
        {
            string caseNo = req["case_number"];
            if (string.IsNullOrEmpty(caseNo))
            {
                caseNo = "C" + (m_cases.Count + 1);
                m_cases.Add(new[] { caseNo, req["email"], req["subject"] });
            }
            Console.WriteLine("Report " + caseNo + " (" + req["topic"] + ", " + req["product"] + ", " + req["platform"] + ") from " + req["email"] + ": " + req["subject"] + "\n" + req["message"] + FileList(req));
            return Success(new XElement("case_no", caseNo));
        }

        Response ListCases(CloudRequest req)
        {
            var cases = m_cases.Where(c => string.Equals(c[1], req["email"], StringComparison.OrdinalIgnoreCase))
                .Select(c => new Dictionary<string, object> { { "case_no", c[0] }, { "subject", c[2] } }).ToList();
            return Json(200, cases);
        }

        XElement AvatarFilesXml(StoredAvatar a)
        {
            return new XElement("files",
                new XElement("item", new XElement("file_type", "model"), new XElement("url", m_base + "files/" + a.Id + "/model"), new XElement("name", a.ModelName), new XElement("hashid", a.HashId)),
                new XElement("item", new XElement("file_type", "image/png"), new XElement("url", m_base + "files/" + a.Id + "/thumb"), new XElement("name", a.ThumbName), new XElement("hashid", a.HashId)));
        }

        object[] AvatarXml(Account acc, StoredAvatar a)
        {
            return new object[]
            {
                new XElement("id", a.Id), new XElement("name", a.ModelName), new XElement("email", acc.Email), AvatarFilesXml(a),
                new XElement("encrypted", a.Encrypted ? "true" : "false"), new XElement("platform", a.Platform)
            };
        }

        StoredAvatar FindAvatar(Account acc, string hashId)
        {
            return acc.Avatars.FirstOrDefault(a => a.HashId == hashId);
        }

        static Response AvatarNotFound()
        {
            return Xml(404, new XElement("status", "ERROR"), new XElement("message", "Avatar not found."));
        }

        Response ListAvatars(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            return Xml(200, acc.Avatars.Select(a => new XElement("item", AvatarXml(acc, a))).ToArray());
        }

        Response GetAvatar(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            StoredAvatar a = FindAvatar(acc, req["hashID"]);
            return a == null ? AvatarNotFound() : Xml(200, AvatarXml(acc, a));
        }

        Response AvatarFile(CloudRequest req, string path)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            string[] parts = path.Split('/');
            StoredAvatar a = acc.Avatars.FirstOrDefault(x => parts.Length == 2 && x.Id.ToString() == parts[0]);
            if (a == null)
                return AvatarNotFound();
            return parts[1] == "thumb" ? new Response { ContentType = "image/png", Body = a.Thumb } : new Response { ContentType = "application/octet-stream", Body = a.Model };
        }

        Response CountAvatars(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            return Xml(200, new XElement("limit", FreeAvatarLimit), new XElement("count", acc.Avatars.Count));
        }

        Response UploadAvatar(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            if (!req.Files.ContainsKey("file[0]") || !req.Files.ContainsKey("file[1]") || string.IsNullOrEmpty(req["hashID"]))
                return Xml(500, new XElement("message", "Model, thumbnail and hashID are required."), new XElement("code", "INVALID_ARGUMENT"));
            if (acc.Avatars.Count >= FreeAvatarLimit)
                return Xml(500, new XElement("message", "Avatar limit reached."), new XElement("code", "avatar_out_of_limit"));
            StoredAvatar a = new StoredAvatar
            {
                Id = m_nextId++,
                HashId = req["hashID"],
                Platform = req["platform"],
                ModelName = req.Files["file[0]"].Key,
                Model = req.Files["file[0]"].Value,
                ThumbName = req.Files["file[1]"].Key,
                Thumb = req.Files["file[1]"].Value
            };
            acc.Avatars.Add(a);
            return Xml(200, new XElement("id", a.Id), AvatarFilesXml(a), new XElement("platform", a.Platform));
        }

        Response DeleteAvatar(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            string id = req["Avatar[id][0]"];
            StoredAvatar a = acc.Avatars.FirstOrDefault(x => x.Id.ToString() == id);
            if (a == null)
                return Xml(404, new XElement("failed", new XElement("item", new XElement("id", id), new XElement("message", "Avatar not found."))));
            acc.Avatars.Remove(a);
            return Xml(200, new XElement("success", new XElement("item", new XElement("id", id), new XElement("message", "Successfully delete avatar"))));
        }

        Response SetAvatarPassword(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            StoredAvatar a = acc.Avatars.FirstOrDefault(x => x.Id.ToString() == req["id"] && x.HashId == req["hashID"]);
            if (a == null)
                return AvatarNotFound();
            if (!req.Files.ContainsKey("encrypted_file") || string.IsNullOrEmpty(req["password"]))
                return Xml(500, new XElement("message", "Encrypted model and password are required."), new XElement("code", "INVALID_ARGUMENT"));
            a.Model = req.Files["encrypted_file"].Value;
            a.ModelIv = req["iv_model"];
            a.ModelTag = req["tag_model"];
            a.Password = req["password"];
            a.PasswordIv = req["iv_password"];
            a.PasswordTag = req["tag_password"];
            a.Encrypted = true;
            return Xml(200, new XElement("id", a.Id), AvatarFilesXml(a), new XElement("platform", a.Platform));
        }

        static bool PasswordMatches(StoredAvatar a, CloudRequest req)
        {
            return a.Encrypted && a.Password == req["password"] && a.PasswordIv == req["iv_password"] && a.PasswordTag == req["tag_password"];
        }

        static void ClearPassword(StoredAvatar a)
        {
            a.Encrypted = false;
            a.Password = a.PasswordIv = a.PasswordTag = a.Otp = null;
        }

        Response VerifyAvatarPassword(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            StoredAvatar a = FindAvatar(acc, req["hashID"]);
            if (a == null)
                return AvatarNotFound();
            bool valid = PasswordMatches(a, req);
            return Xml(200, new XElement("valid", valid ? "YES" : "NO"), new XElement("iv", valid ? a.ModelIv : ""), new XElement("tag", valid ? a.ModelTag : ""));
        }

        Response RemoveAvatarPassword(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            StoredAvatar a = FindAvatar(acc, req["hashID"]);
            if (a == null)
                return AvatarNotFound();
            if (!PasswordMatches(a, req))
                return Xml(200, new XElement("success", "NO"), new XElement("message", "Wrong password."));
            ClearPassword(a);
            return Xml(200, new XElement("success", "YES"), new XElement("message", "Password removed."));
        }

        Response ForgotAvatarPassword(CloudRequest req)
        {
            Account acc = SessionAccount(req);
            if (acc == null)
                return NotLoggedIn();
            StoredAvatar a = FindAvatar(acc, req["hashID"]);
            if (a == null || !a.Encrypted)
                return AvatarNotFound();
            if (req["request_otp"] == "1")
            {
                a.Otp = new Random().Next(100000, 1000000).ToString();
                Console.WriteLine("E-mail to " + acc.Email + ": your avatar password reset code is " + a.Otp);
                return Success(new XElement("action", "otp_sent"));
            }
            if (a.Otp == null || a.Otp != req["otp_code"])
                return Xml(400, new XElement("status", "FAILED"), new XElement("message", "Invalid code."));
            ClearPassword(a);
            return Success(new XElement("message", "Password reset."), new XElement("item", AvatarXml(acc, a)));
        }
    }
}
