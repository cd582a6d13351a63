/*
 * Wraps one RestSharp client that talks to the product's web API for login, subscription checks,
 * mail and support reports, recording uploads, live events, user settings, image generation and
 * avatar models. Each public method builds a RestRequest whose resource is
 * Properties.Resources.prefix plus an api path, executes it synchronously on the shared m_client,
 * and turns the status code and the XML or JSON body into result structs, ref or out parameters.
 * The client's cookie container carries the server session from a login to later calls, and
 * several methods refuse to run until LoginResponseHandler has set loggedIn. User and Pass, kept
 * by the password logins, feed the upload worker thread and the basic-auth helpers. Failures are
 * mostly reported through return values, status fields and the optional logger delegate rather
 * than by throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using RestSharp;
using RestSharp.Authenticators;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Web.Script.Serialization;

namespace RalbeRex
{
    /// <summary>
    /// Apart from the upload thread handling around m_lock, no member of this class is
    /// synchronized, so calls made from several threads on one instance share m_client, its
    /// cookies, User and loggedIn without coordination.
    /// </summary>
    public class CloudBridge : IRalbeRex
    {
        /// <summary>
        /// These upload target values are filled from a SUCCESS reply to UploadMetadata and reset
        /// to empty at the start of every HTTP 200 reply to it, so a 200 reply that is not SUCCESS
        /// leaves them empty instead of holding the previous upload's values. They are public, and
        /// UploadMedia hands this whole instance to UploadThread. m_date is filled only when the
        /// reply carries a date key.
        /// </summary>
        public string m_key = string.Empty;
        public string m_confirmId = string.Empty;
        public string m_bucket = string.Empty;
        public string m_accessKeyID = string.Empty;
        public string m_secretAccessKey = string.Empty;
        public string m_date = string.Empty;
        public string m_Url = string.Empty;
        /// <summary>
        /// Embed link from the last SUCCESS metadata upload, or empty when that reply had no
        /// embedUrl; it is read through SharedVideoURL.
        /// </summary>
        private string m_embedUrl = string.Empty;

        /// <summary>
        /// Static, so every CloudBridge instance shares this one lock object. UploadMedia passes it
        /// into each UploadThread it creates, and CancelUpload holds it while aborting the worker.
        /// </summary>
        private static readonly object m_lock = new object();

        /// <summary>
        /// Raised by UploadMedia just before the worker thread starts. In this class it is cleared
        /// only by CancelUpload after joining the worker; IsUploadingData looks at the thread
        /// itself rather than at this flag.
        /// </summary>
        public bool uploading;

        /// <summary>
        /// Credentials from the last Login, TwitchLogin or AzureLogin, stored even when that login
        /// failed. SetUser can overwrite User, LoginResponseHandler may replace it with the
        /// username the server returns, and Logout sets both to null. UploadMedia,
        /// IsAccountActivated and LoadHttpBasicAuthenticator reuse them.
        /// </summary>
        private string User;
        private string Pass;
        public RestSharp.RestClient m_client;
        private string prettyName;
        /// <summary>
        /// True once a login reply came back with HTTP 200, even when the handler then reports
        /// LOGIN_OFFLINE because the reply had no name; Logout clears it. The upload, event and
        /// vivu methods check it before sending anything.
        /// </summary>
        private bool loggedIn;
        /// <summary>
        /// Caches a successful api/AuthCheck so that IsAccountActivated skips the request on later
        /// calls; only Logout resets it.
        /// </summary>
        private bool mActivated;
        private string m_product = string.Empty;
        /// <summary>
        /// Sent as the language form field by most requests; SetLanguageName replaces the default.
        /// </summary>
        private string mLanguage = "en-US";
        public LogMethodType logger;
        /// <summary>
        /// Holds the last value given to SetApiPrefix, which also became m_client.BaseUrl; it stays
        /// null until that method is called.
        /// </summary>
        private string apiPrefix;
        private string flow_id;
        /// <summary>
        /// Target shape for JavaScriptSerializer in Heartbeat, so the field names must match the
        /// JSON keys exactly. Keys absent from the reply leave their defaults: null strings, zero
        /// force_logout and default(DateTime) for the expiration, which is why Heartbeat checks the
        /// raw text before trusting subscription_expiration.
        /// </summary>
        public struct HeartbeatResult
        {
            public string status;
            public string message;
            /// <summary>
            /// An integer rather than a bool; Heartbeat turns any nonzero value into a logout
            /// request.
            /// </summary>
            public int force_logout;
            public string subscription;
            public DateTime subscription_expiration;
            public string subscription_avatar_creator;
            public ImgGenInfo remain_generate_images;
        }

        /// <summary>
        /// Sets up the client that most requests go through: BaseUrl from the server resource
        /// string, the system default proxy with the process's default credentials, and an empty
        /// cookie container.
        /// </summary>
        public CloudBridge()
        {
            m_client = new RestSharp.RestClient();
            m_client.BaseUrl = new Uri(Properties.Resources.server);
            m_client.Proxy = System.Net.WebRequest.DefaultWebProxy;
            m_client.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
            // The container lives on the client, so session cookies set by a login reply go out
            // with every later request on m_client; CookieLogin adds to it and Logout swaps in a
            // new one to drop them.
            m_client.CookieContainer = new System.Net.CookieContainer();

            // bypass invalid CPanel SSL certificate
            ServicePointManager.ServerCertificateValidationCallback = delegate (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            {
                if (sslPolicyErrors == SslPolicyErrors.None)
                    return true;

                if (certificate.GetCertHashString() == "DF16B3D387B78DA368064AAA6A4C440CDFD9431C")
                    return true;

                return false;
            };
        }

        /// <summary>
        /// Relative API paths; each request prepends Properties.Resources.prefix, and RestSharp
        /// resolves the result against m_client.BaseUrl.
        /// </summary>
        static string mApiCheckSubs = "api/getTokenAndSub";
        static string mApiSendEmail = "api/sendMail";
        static string mApiSendReport = "api/sendReport";
        static string mApiGetListAvts = "api/listAvatarCreator";
        static string mApiDelAvt = "api/deleteAvatarCreator";
        static string mApiUploadAvt = "api/uploadAvatarV2";
        static string mApiVerifyModelPassAvt = "api/verifyPasswordAvatar";
        static string mApiRemoveModelPassAvt = "api/removePasswordAvatar";
        static string mApiSetPassAvt = "api/setPasswordAvatar";
        static string mApiResetModelPassAvt = "api/forgotAvatarPassword";
        static string mApiGetAvt = "api/getAvatarCreator";
        static string mApiGenImage = "api/openAIGenerateImage";
        /// <summary>
        /// Sends a multipart mail request with recipients, title, content and the current culture
        /// name as form fields. It returns false only when RestSharp reports a transport error;
        /// otherwise the HTTP status and body land in result for the caller to judge.
        /// </summary>
        public bool SendEmail(
            ref SendEmailResult result,
            string recipients,
            string emailTitle,
            string emailContent,
            Dictionary<string, string> attachments)
        {
            RestRequest request = new RestRequest(Method.POST);
            request.Resource = Properties.Resources.prefix + mApiSendEmail;
            request.AddParameter("email", recipients);
            request.AddParameter("subject", emailTitle);
            request.AddParameter("message", emailContent);
            // lang carries the current culture's name, separate from the language field that other
            // calls fill from mLanguage.
            request.AddParameter("lang", System.Globalization.CultureInfo.CurrentCulture.ToString());

            // Each entry maps the file name given to the server (key) to a local path (value);
            // entries with a blank key or path are skipped. Every remaining file is read whole
            // into memory, and a missing or unreadable path throws out of this method because
            // nothing here catches it. attachments itself must not be null.
            foreach (KeyValuePair<string, string> stIter in attachments)
            {
                if (!String.IsNullOrWhiteSpace(stIter.Key) && !String.IsNullOrWhiteSpace(stIter.Value))
                    request.AddFile("attach_files[]", File.ReadAllBytes(stIter.Value), stIter.Key);
            }
            request.AddHeader("Content-Type", "multipart/form-data");

            IRestResponse response = m_client.Execute(request);

            return this.SendEmailResponseHandler(response, ref result);
        }

        /// <summary>
        /// Convenience overload that passes an empty case number, so the case_number field is still
        /// sent, only empty.
        /// </summary>
        public bool SendReport(
            ref SendEmailResult result,
            string topic,
            string product,
            string platform,
            string recipients,
            string emailTitle,
            string emailContent,
            Dictionary<string, string> attachments)
        {
            return this.SendReport(ref result, topic, product, platform, recipients, emailTitle, emailContent, attachments, "");
        }

        /// <summary>
        /// Same flow as SendEmail but posts to the report endpoint with topic, product, platform
        /// and case number fields added; attachments follow the same skip and read rules, and the
        /// shared handler decides the return value.
        /// </summary>
        public bool SendReport(
            ref SendEmailResult result,
            string topic,
            string product,
            string platform,
            string recipients,
            string emailTitle,
            string emailContent,
            Dictionary<string, string> attachments,
            string case_support)
        {
            RestRequest request = new RestRequest(Method.POST);
            request.Resource = Properties.Resources.prefix + mApiSendReport;
            request.AddParameter("topic", topic);
            request.AddParameter("product", product);
            request.AddParameter("platform", platform);
            request.AddParameter("email", recipients);
            request.AddParameter("subject", emailTitle);
            request.AddParameter("message", emailContent);
            request.AddParameter("case_number", case_support);
            request.AddParameter("lang", System.Globalization.CultureInfo.CurrentCulture.ToString());

            foreach (KeyValuePair<string, string> stIter in attachments)
            {
                if (!String.IsNullOrWhiteSpace(stIter.Key) && !String.IsNullOrWhiteSpace(stIter.Value))
                    request.AddFile("attach_files[]", File.ReadAllBytes(stIter.Value), stIter.Key);
            }
            request.AddHeader("Content-Type", "multipart/form-data");

            IRestResponse response = m_client.Execute(request);

            return this.SendEmailResponseHandler(response, ref result);
        }

        /// <summary>
        /// Only ResponseStatus.Error counts as a failure; any other status, including TimedOut,
        /// reaches the copy below. A true result therefore means the request ran, not that the
        /// server accepted it, and callers read httpStatusCode and the raw body in result.resp.
        /// </summary>
        private bool SendEmailResponseHandler(IRestResponse response, ref SendEmailResult result)
        {
            if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
            {
                return false;
            }

            result.httpStatusCode = response.StatusCode;
            result.resp = response.Content.ToString();

            return true;
        }

        /// <summary>
        /// Asks the server, through the session cookie left by an earlier login, for a fresh token
        /// and the current subscription. CheckSubscriptionResponseHandler returns true in every
        /// path, so the real outcome is in result.loginStatus.
        /// </summary>
        public bool CheckSubscription(ref CheckSubscriptionResult result)
        {
            RestRequest request = new RestRequest(Method.POST);
            request.Resource = Properties.Resources.prefix + mApiCheckSubs;
            request.AddParameter("version", Properties.Resources.version);
            request.AddParameter("platform", Environment.OSVersion.VersionString);
            request.AddParameter("product", m_product);
            request.AddParameter("language", mLanguage);

            IRestResponse response = m_client.Execute(request);

            return this.CheckSubscriptionResponseHandler(response, ref result);
        }

        public void SetUser(string user)
        {
            User = user;
        }

        /// <summary>
        /// Maps the reply onto result: a transport error gives LOGIN_OFFLINE, 200 gives
        /// LOGIN_SUCCESS with subscription and token, 403 gives LOGIN_FAILURE with a subscription
        /// guessed from the body text, 401 gives LOGIN_FAILURE, and any other code
        /// LOGIN_FAILURE_OTHER with the code recorded. Fields a branch does not set keep whatever
        /// the caller had put in result.
        /// </summary>
        private bool CheckSubscriptionResponseHandler(
            IRestResponse response,
            ref CheckSubscriptionResult result)
        {
            if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
            {
                if (this.logger != null)
                    this.logger("error", "CheckSubscription() error");

                result.loginStatus = LoginStatus.LOGIN_OFFLINE;
            }
            else
            {
                switch (response.StatusCode)
                {
                    case System.Net.HttpStatusCode.OK:
                        {
                            if (this.logger != null)
                                this.logger("debug", "CheckSubscription() status OK, parsing response");

                            ResponseParser parser = new ResponseParser();
                            Dictionary<string, string> ret = parser.ProcessXML(response.Content.ToString());
                            Dictionary<string, bool> capabilities = parser.ProcessCapabilitiesXML(response.Content.ToString());

                            // A 200 reply without a subscription key counts as PRODUCER_PAID.
                            // Known values are mapped, PRODUCER_PRESENTER also becoming
                            // PRODUCER_PAID, and anything else gives UNKNOWN;
                            // "PRODUCER_PRESENTER_ULTIMATE", for example, has no case in this
                            // switch and becomes UNKNOWN here, while LoginResponseHandler and
                            // Heartbeat map it to its own status.
                            result.subscriptionStatus = SubscriptionStatus.PRODUCER_PAID;
                            if (ret.ContainsKey("subscription"))
                            {
                                switch (ret["subscription"])
                                {
                                    case "PRODUCER_CHROMACAM_LIFETIME":
                                        result.subscriptionStatus = SubscriptionStatus.PRODUCER_CHROMACAM_LIFETIME;
                                        break;
                                    case "PRODUCER_CHROMACAM":
                                        result.subscriptionStatus = SubscriptionStatus.PRODUCER_CHROMACAM;
                                        break;
                                    case "PRODUCER_PRESENTER":
                                        result.subscriptionStatus = SubscriptionStatus.PRODUCER_PAID;
                                        break;
                                    case "PRODUCER_FREE":
                                        result.subscriptionStatus = SubscriptionStatus.PRODUCER_FREE;
                                        break;
                                    default:
                                        result.subscriptionStatus = SubscriptionStatus.UNKNOWN;
                                        break;
                                }
                            }

                            // Without a token key the caller's previous accessToken stays in
                            // result.
                            if (ret.ContainsKey("token"))
                            {
                                result.accessToken = ret["token"];
                            }

                            result.loginStatus = LoginStatus.LOGIN_SUCCESS;
                            break;
                        }
                    // The 403 body is classified by plain substring tests in a fixed order:
                    // activated equal to "0" wins, then an "Expired" body is sorted by Domain,
                    // then Monthly or Annual, then Coupon or Trial. A body containing "Expired",
                    // "Domain" and "Monthly" gives PRODUCER_ENTERPRISE because Domain is tested
                    // first, and one with "Expired" and "Trial" gives PRODUCER_FREE.
                    case System.Net.HttpStatusCode.Forbidden:
                        {
                            if (this.logger != null)
                                this.logger("error", "CheckSubscription() response status forbidden!");

                            ResponseParser responseParser = new ResponseParser();
                            string response_content = response.Content.ToString();
                            Dictionary<string, string> ret = responseParser.ProcessXML(response_content);

                            if (ret.ContainsKey("activated") && ret["activated"] == "0")
                                result.subscriptionStatus = SubscriptionStatus.PRODUCER_INACTIVE;

                            else if (response_content.Contains("Expired"))
                            {
                                if (response_content.Contains("Domain"))
                                    result.subscriptionStatus = SubscriptionStatus.PRODUCER_ENTERPRISE;
                                else if (response_content.Contains("Monthly") || response_content.Contains("Annual"))
                                    result.subscriptionStatus = SubscriptionStatus.PRODUCER_PAID;
                                else if (response_content.Contains("Coupon") || response_content.Contains("Trial"))
                                    result.subscriptionStatus = SubscriptionStatus.PRODUCER_FREE;
                                else
                                    result.subscriptionStatus = SubscriptionStatus.UNKNOWN;

                            }
                            else
                                result.subscriptionStatus = SubscriptionStatus.UNKNOWN;

                            result.accessToken = "";
                            // TryGetValue writes null on a miss, so the empty string assigned just
                            // above does not survive: with neither token nor remote_auth in the
                            // reply, accessToken ends up null. remote_auth is consulted only when
                            // token is missing or empty.
                            ret.TryGetValue("token", out result.accessToken);
                            if (String.IsNullOrEmpty(result.accessToken))
                            {
                                ret.TryGetValue("remote_auth", out result.accessToken);
                            }

                            result.loginStatus = LoginStatus.LOGIN_FAILURE;
                            break;
                        }
                    // A 401 sets only the login status; subscription and token stay as the caller
                    // supplied them.
                    case System.Net.HttpStatusCode.Unauthorized:
                        {
                            result.loginStatus = LoginStatus.LOGIN_FAILURE;
                            break;
                        }
                    // Any other HTTP code, 5xx included, is copied into result.httpStatusCode so
                    // the caller can tell it apart from a refused login.
                    default:
                        {
                            if (this.logger != null)
                                this.logger("error", string.Format("CheckSubscription() failed with HttpStatusCode {0}", response.StatusCode));

                            result.loginStatus = LoginStatus.LOGIN_FAILURE_OTHER;
                            result.httpStatusCode = response.StatusCode;
                            break;
                        }
                }
            }

            // true comes back from every branch, including the transport error.
            return true;
        }

        /// <summary>
        /// Logs in with a previously issued token sent as a form field instead of basic
        /// authentication. mApiLogin, chosen by SetLoginApiVersion, selects the endpoint; the reply
        /// goes through the same LoginResponseHandler as the password logins, and User and Pass are
        /// left as they were.
        /// </summary>
        public bool TokenLogin(string uuid, string token, out LoginResult result, out string errMsg, out string accountErrorDesc)
        {
            result = new LoginResult();
            errMsg = null;
            accountErrorDesc = null;
            if (logger != null)
                logger("debug", "TokenLogin()");

            RestRequest request = new RestRequest(Method.POST);
            request.Resource = Properties.Resources.prefix + mApiLogin;
            request.AddParameter("token", token);
            request.AddParameter("version", Properties.Resources.version);
            request.AddParameter("uuid", uuid);
            request.AddParameter("platform", Environment.OSVersion.VersionString);
            request.AddParameter("product", m_product);
            request.AddParameter("language", mLanguage);

            if (logger != null)
                logger("debug", "TokenLogin() executing request");

            IRestResponse response = m_client.Execute(request);

            return this.LoginResponseHandler(response, ref result, ref errMsg, ref accountErrorDesc);
        }
        
        /// <summary>
        /// Restores a server session from a saved PHPSESSID value instead of credentials. The
        /// cookie is added to the shared container for the current BaseUrl with path "/", so it
        /// also goes out with every later request until Logout replaces the container; because the
        /// cookie is bound to that host, a later SetApiPrefix to another host leaves it behind.
        /// </summary>
        public bool CookieLogin(string uuid, string cookie, out LoginResult result, out string errMsg, out string accountErrorDesc)
        {
            result = new LoginResult();
            errMsg = null;
            accountErrorDesc = null;
            if (logger != null)
                logger("debug", "CookieLogin()");

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + mApiLogin;

            m_client.CookieContainer.Add(new Uri(m_client.BaseUrl.ToString()), new System.Net.Cookie("PHPSESSID", cookie, "/"));
            request.AddParameter("version", Properties.Resources.version);
            request.AddParameter("uuid", uuid);

            request.AddParameter("platform", Environment.OSVersion.VersionString);
            request.AddParameter("product", m_product);
            request.AddParameter("language", mLanguage);

            if (logger != null)
                logger("debug", "CookieLogin() executing request");

            RestSharp.IRestResponse response = m_client.Execute(request);

            return this.LoginResponseHandler(response, ref result, ref errMsg, ref accountErrorDesc);
        }

        /// <summary>
        /// Password login over HTTP basic authentication. The authenticator is attached to the
        /// shared client only around this one Execute and removed right after, so later requests
        /// carry no credentials unless LoadHttpBasicAuthenticator or IsAccountActivated attaches
        /// them again.
        /// </summary>
        public bool Login(string uuid, string username, string password, 
            out LoginResult result, out string errMsg, out string accountErrorDesc,
            string steamUserID, string steamAppID)
        {
            result = new LoginResult();
            errMsg = null;
            accountErrorDesc = null;
            if (logger != null)
                logger("debug", "Login()");

            m_client.Authenticator = new HttpBasicAuthenticator(username, password);

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + mApiLogin;

            request.AddParameter("version", Properties.Resources.version);
            request.AddParameter("uuid", uuid);
            request.AddParameter("platform", Environment.OSVersion.VersionString);
            request.AddParameter("product", m_product);
            request.AddParameter("language", mLanguage);
            // Steam identifiers are sent only when both differ from string.Empty; the comparison
            // is against the empty string, so a null value counts as present.
            if (steamAppID != string.Empty && steamUserID != string.Empty)
            {
                request.AddParameter("steamid", steamUserID);
                request.AddParameter("appid", steamAppID);
            }

            if (logger != null)
                logger("debug", "Login() executing request");

            IRestResponse response = m_client.Execute(request);
            m_client.Authenticator = null;

            // Credentials are stored whatever the outcome, before the handler runs. On a 200 reply
            // the handler may then replace User with the username the server returns, and on a 401
            // it copies User into result.username.
            User = username;
            Pass = password;

            return this.LoginResponseHandler(response, ref result, ref errMsg, ref accountErrorDesc);
        }

        /// <summary>
        /// Same request as Login plus oauth_type "twitch"; username and password still travel as
        /// basic-auth credentials and are kept in User and Pass in the same way.
        /// </summary>
        public bool TwitchLogin(string uuid, string username, string password, 
            out LoginResult result, out string errMsg, out string accountErrorDesc,
            string steamUserID, string steamAppID)
        {
            result = new LoginResult();
            errMsg = null;
            accountErrorDesc = null;
            if (logger != null)
                logger("debug", "Login()");

            m_client.Authenticator = new HttpBasicAuthenticator(username, password); ;

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + mApiLogin;

            request.AddParameter("version", Properties.Resources.version);
            request.AddParameter("uuid", uuid);
            request.AddParameter("platform", Environment.OSVersion.VersionString);
            request.AddParameter("product", m_product);
            request.AddParameter("language", mLanguage);
            request.AddParameter("oauth_type", "twitch");
            if (steamAppID != string.Empty && steamUserID != string.Empty)
            {
                request.AddParameter("steamid", steamUserID);
                request.AddParameter("appid", steamAppID);
            }

            if (logger != null)
                logger("debug", "Login() executing request");

            IRestResponse response = m_client.Execute(request);
            m_client.Authenticator = null;

            User = username;
            Pass = password;
            return this.LoginResponseHandler(response, ref result, ref errMsg, ref accountErrorDesc);
        }

        /// <summary>
        /// With an authToken the token goes as a form field and no basic authentication is
        /// attached; without one, username and password go as basic auth. oauth_type "azure" is
        /// sent in both cases, and username and password are stored either way.
        /// </summary>
        public bool AzureLogin(string uuid, string username, string password, string authToken, 
            out LoginResult result, out string errMsg, out string accountErrorDesc,
            string steamUserID, string steamAppID)
        {
            result = new LoginResult();
            errMsg = null;
            accountErrorDesc = null;
            if (logger != null)
                logger("debug", "AzureLogin()");

            if (string.IsNullOrEmpty(authToken))
            {
                m_client.Authenticator = new HttpBasicAuthenticator(username, password);
            }

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + mApiLogin;

            request.AddParameter("version", Properties.Resources.version);
            request.AddParameter("uuid", uuid);
            request.AddParameter("platform", Environment.OSVersion.VersionString);
            request.AddParameter("product", m_product);
            request.AddParameter("language", mLanguage);
            request.AddParameter("oauth_type", "azure");
            if (!string.IsNullOrEmpty(authToken))
            {
                request.AddParameter("token", authToken);
            }
            if (steamAppID != string.Empty && steamUserID != string.Empty)
            {
                request.AddParameter("steamid", steamUserID);
                request.AddParameter("appid", steamAppID);
            }

            if (logger != null)
                logger("debug", "Login() executing request");

            IRestResponse response = m_client.Execute(request);
            // Clearing is a no-op on the token path and, on the password path, keeps the basic
            // credentials off every later request.
            m_client.Authenticator = null;

            User = username;
            Pass = password;
            return this.LoginResponseHandler(response, ref result, ref errMsg, ref accountErrorDesc);
        }

        /// <summary>
        /// Turns a login reply into result and returns true in every path, so the caller reads
        /// result.loginStatus. A 200 marks the instance logged in and fills name, subscription,
        /// trial days, tokens, user details and capabilities; 403 sorts out why the account was
        /// refused; 401 and other codes report failure with errMsg set. Fields a branch does not
        /// touch keep the defaults of the LoginResult built by the caller.
        /// </summary>
        private bool LoginResponseHandler(RestSharp.IRestResponse response, ref LoginResult result, ref string errMsg, ref string accountErrorDesc)
        {
            if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
            {
                if (logger != null)
                    logger("error", "Login() error");
                errMsg = response.ErrorMessage;
                result.loginStatus = LoginStatus.LOGIN_OFFLINE;
            }
            else
            {
                switch (response.StatusCode)
                {
                    case System.Net.HttpStatusCode.OK:
                        {
                            if (logger != null)
                                logger("debug", "Login() status OK, parsing response");

                            // ProcessXML yields flat key to value pairs and ProcessCapabilitiesXML
                            // a separate map of boolean capabilities from the same body; both maps
                            // are read further down.
                            ResponseParser parser = new ResponseParser();
                            Dictionary<string, string> ret = parser.ProcessXML(response.Content.ToString());
                            Dictionary<string, bool> capabilities = parser.ProcessCapabilitiesXML(response.Content.ToString());
                            // Organisation settings are parsed only when the flat map has an
                            // org_setting entry with a value, and then replace result.orgSetting
                            // as a whole.
                            if (ret.ContainsKey("org_setting") && ret["org_setting"] != null)
                            {
                                OrgSetting org_setting = new OrgSetting();
                                org_setting = parser.ProcessOrgSettingXML(response.Content.ToString());
                                result.orgSetting = org_setting;
                            }

                            // The image quota is optional; a parse failure here is only logged, so
                            // it cannot abort an otherwise valid login.
                            try
                            {
                                if (ret.ContainsKey("remain_generate_images"))
                                {
                                    ImageGenInfo gen_image_info = parser.ProcessImageGenInfo(response.Content.ToString());
                                    result.generate_image_remaining = gen_image_info.remain;
                                    result.generate_image_max = gen_image_info.limit;
                                }
                            }
                            catch (Exception ex)
                            {
                                if (logger != null)
                                    logger("error", "Login() response error parsing exception image gen: " + ex.Message);
                            }

                            // loggedIn is raised before the name lookup, so a 200 reply without a
                            // name leaves the instance logged in while reporting LOGIN_OFFLINE,
                            // and that early return skips every field filled below it.
                            loggedIn = true;

                            try
                            {
                                prettyName = ret["name"];
                            }
                            catch (KeyNotFoundException e)
                            {
                                if (logger != null)
                                    logger("error", "Login() response parsing exception: " + e.Message);
                                errMsg = e.Message;
                                result.loginStatus = LoginStatus.LOGIN_OFFLINE;
                                return true;
                            }

                            try
                            {
                                // Subscription defaults to PRODUCER_PAID when no subscription key
                                // is present; PRODUCER_PRESENTER also maps to PAID and unknown
                                // strings to UNKNOWN. The trial block further down overrides this
                                // with PRODUCER_FREE whenever days-remaining is present.
                                result.subscriptionStatus = SubscriptionStatus.PRODUCER_PAID;
                                if (ret.ContainsKey("subscription"))
                                {
                                    switch (ret["subscription"])
                                    {
                                        case "PRODUCER_CHROMACAM_LIFETIME":
                                            result.subscriptionStatus = SubscriptionStatus.PRODUCER_CHROMACAM_LIFETIME;
                                            break;
                                        case "PRODUCER_CHROMACAM":
                                            result.subscriptionStatus = SubscriptionStatus.PRODUCER_CHROMACAM;
                                            break;
                                        case "PRODUCER_PRESENTER":
                                            result.subscriptionStatus = SubscriptionStatus.PRODUCER_PAID;
                                            break;
                                        case "PRODUCER_FREE":
                                            result.subscriptionStatus = SubscriptionStatus.PRODUCER_FREE;
                                            break;
                                        case "PRODUCER_PRESENTER_ULTIMATE":
                                            result.subscriptionStatus = SubscriptionStatus.PRODUCER_PRESENTER_ULTIMATE;
                                            break;
                                        default:
                                            result.subscriptionStatus = SubscriptionStatus.UNKNOWN;
                                            break;
                                    }
                                }

                                // The avatar creator subscription is tracked separately and set
                                // only when its key exists; otherwise it keeps the LoginResult
                                // default.
                                if (ret.ContainsKey("subscription_avatar_creator"))
                                {
                                    switch (ret["subscription_avatar_creator"])
                                    {
                                        case "PRODUCER_AVATARCREATOR":
                                            result.avatarCreatorSubscriptionStatus = SubscriptionStatus.PRODUCER_AVATARCREATOR;
                                            break;
                                        case "PRODUCER_FREE":
                                            result.avatarCreatorSubscriptionStatus = SubscriptionStatus.PRODUCER_FREE;
                                            break;
                                        default:
                                            result.avatarCreatorSubscriptionStatus = SubscriptionStatus.UNKNOWN;
                                            break;
                                    }
                                }
                            }
                            catch (KeyNotFoundException e)
                            {
                                if (logger != null)
                                    logger("error", "Login() response parsing exception: " + e.Message);
                            }

                            // HasSubscriptionExpiration follows the key's presence alone: a value
                            // that DateTime.TryParse cannot read under the current culture still
                            // sets the flag but leaves subscriptionExpiration at its default.
                            if (ret.ContainsKey("subscription_expiration"))
                            {
                                result.HasSubscriptionExpiration = true;
                                DateTime temp;
                                if (DateTime.TryParse(ret["subscription_expiration"], out temp))
                                {
                                    result.subscriptionExpiration = temp;
                                }
                            }
                            else
                            {
                                result.HasSubscriptionExpiration = false;
                            }

                            // The fallback server name is used only in the debug line at the end
                            // of this branch; neither it nor a returned value is copied into
                            // result.
                            string xmppServer = "chat.zorvane.example";
                            try
                            {
                                xmppServer = ret["xmpp-server"];
                            }
                            catch (KeyNotFoundException)
                            {
                                if (logger != null)
                                    logger("warning", "xmpp-server return parameter not present, using default of " + xmppServer);
                            }

                            // Kept aside as the fallback access token, applied after all other
                            // fields when access_token is absent or empty.
                            string remoteAuth = null;
                            try
                            {
                                remoteAuth = ret["remote_auth"];
                            }
                            catch (KeyNotFoundException)
                            {
                                if (logger != null)
                                    logger("warning", "remote_auth return parameter not present.");
                            }

                            // -1 means the reply had no trial information. When days-remaining is
                            // present it has to be an integer string, since only a missing key is
                            // caught; "12" gives trialDaysLeft 12 and forces subscriptionStatus to
                            // PRODUCER_FREE even when subscription said PRODUCER_PRESENTER.
                            result.trialDaysLeft = -1;
                            string trialDaysLeftStr = "0";
                            try
                            {
                                trialDaysLeftStr = ret["days-remaining"];
                                result.trialDaysLeft = Convert.ToInt32(trialDaysLeftStr);
                                result.subscriptionStatus = SubscriptionStatus.PRODUCER_FREE;
                            }
                            catch (KeyNotFoundException)
                            {
                                if (logger != null)
                                    logger("debug", "No trial days found, paid user.");
                            }

                            string email = null;
                            try
                            {
                                email = ret["email"];
                            }
                            catch (KeyNotFoundException)
                            {
                                if (logger != null)
                                    logger("warning", "email return parameter not present.");
                            }
                            result.email = email;

                            // access_token and refresh_token are optional; a missing one leaves
                            // the result field at its default and only logs a warning.
                            try
                            {
                                result.accessToken = ret["access_token"];
                            }
                            catch (KeyNotFoundException)
                            {
                                if (logger != null)
                                    logger("warning", "access_token return parameter not present.");
                            }

                            try
                            {
                                result.refreshToken = ret["refresh_token"];
                            }
                            catch (KeyNotFoundException)
                            {
                                if (logger != null)
                                    logger("warning", "refresh_token return parameter not present.");
                            }

                            // Starts from the stored User, so a reply without a username keeps the
                            // entered name. A returned name has each literal backslash-40 sequence
                            // replaced with the text &#64; before it overwrites User, and
                            // UploadMedia then passes that rewritten form to its worker.
                            String tempUser = User;
                            try
                            {
                                tempUser = ret["username"];
                                tempUser = tempUser.Replace("\\40", "&#64;");
                            }
                            catch (KeyNotFoundException)
                            {
                                if (logger != null)
                                    logger("debug", "No username returned from login, proceeding with entered username.");
                            }
                            User = tempUser;
                            result.username = tempUser;

                            string userId = null;
                            try
                            {
                                userId = ret["user_id"];
                            }
                            catch (KeyNotFoundException)
                            {
                                if (logger != null)
                                    logger("warning", "user_id return parameter not present.");
                            }
                            result.userId = userId;

                            // TryGetValue leaves result.name null when the reply has no name.
                            try
                            {
                                ret.TryGetValue("name", out result.name);
                            }
                            catch (KeyNotFoundException)
                            {
                                if (logger != null)
                                    logger("debug", "No name returned from login.");
                            }

                            // capabilities
                            result.userCapabilities.recordEnabled = true;
                            // Each capability starts from a default and is replaced only when the
                            // capabilities map has that key: recordEnabled, streamingEnabled,
                            // remoteEnabled and updateEnabled default to true, ueGlassEnabled
                            // defaults to false, and recordSaveEnabled is set to true with no
                            // lookup at all.
                            try
                            {
                                result.userCapabilities.recordEnabled = capabilities["recordEnabled"];
                            }
                            catch (KeyNotFoundException)
                            {
                                if (logger != null)
                                    logger("debug", "No recordEnabled capability in login response, using defaults.");
                            }

                            result.userCapabilities.recordSaveEnabled = true;

                            result.userCapabilities.streamingEnabled = true;
                            try
                            {
                                result.userCapabilities.streamingEnabled = capabilities["streamingEnabled"];
                            }
                            catch (KeyNotFoundException)
                            {
                                if (logger != null)
                                    logger("debug", "No streamingEnabled capability in login response, using defaults.");
                            }

                            result.userCapabilities.remoteEnabled = true;
                            try
                            {
                                result.userCapabilities.remoteEnabled = capabilities["remoteEnabled"];
                            }
                            catch (KeyNotFoundException)
                            {
                                if (logger != null)
                                    logger("debug", "No remoteEnabled capability in login response, using defaults.");
                            }

                            result.userCapabilities.updateEnabled = true;
                            try
                            {
                                result.userCapabilities.updateEnabled = capabilities["updateEnabled"];
                            }
                            catch (KeyNotFoundException)
                            {
                                if (logger != null)
                                    logger("debug", "No updateEnabled capability in login response, using defaults.");
                            }

                            result.userCapabilities.ueGlassEnabled = false;
                            try
                            {
                                result.userCapabilities.ueGlassEnabled = capabilities["ueGlassEnabled"];
                            }
                            catch (KeyNotFoundException)
                            {
                                if (logger != null)
                                    logger("debug", "No ueGlassEnabled capability in login response, using defaults.");
                            }

                            // Status becomes success before the token fallback: when access_token
                            // is missing or empty, remote_auth becomes the token, and with neither
                            // present the token ends up null.
                            result.loginStatus = LoginStatus.LOGIN_SUCCESS;
                            if (String.IsNullOrEmpty(result.accessToken))
                            {
                                result.accessToken = remoteAuth;
                            }

                            if (logger != null)
                                logger("debug", "Login() loginStatus: " + result.loginStatus + " subStatus: " + result.subscriptionStatus + " xmppServer: " + xmppServer);

                            break;
                        }
                    // A refused login uses the same substring classification as
                    // CheckSubscription's 403 branch. Only remote_auth is copied into the token,
                    // so it is null when absent; errMsg gets the HTTP status text and
                    // accountErrorDesc the whole body.
                    case System.Net.HttpStatusCode.Forbidden:
                        {
                            if (logger != null)
                                logger("error", "Login() response status forbidden!");

                            ResponseParser parser = new ResponseParser();
                            string response_content = response.Content.ToString();
                            Dictionary<string, string> ret = parser.ProcessXML(response_content);

                            if (ret.ContainsKey("activated") && ret["activated"] == "0")
                                result.subscriptionStatus = SubscriptionStatus.PRODUCER_INACTIVE;

                            else if (response_content.Contains("Expired"))
                            {
                                if (response_content.Contains("Domain"))
                                    result.subscriptionStatus = SubscriptionStatus.PRODUCER_ENTERPRISE;
                                else if (response_content.Contains("Monthly") || response_content.Contains("Annual"))
                                    result.subscriptionStatus = SubscriptionStatus.PRODUCER_PAID;
                                else if (response_content.Contains("Coupon") || response_content.Contains("Trial"))
                                    result.subscriptionStatus = SubscriptionStatus.PRODUCER_FREE;
                                else
                                    result.subscriptionStatus = SubscriptionStatus.UNKNOWN;

                            }
                            else
                                result.subscriptionStatus = SubscriptionStatus.UNKNOWN;

                            ret.TryGetValue("remote_auth", out result.accessToken);
                            errMsg = response.StatusDescription;
                            accountErrorDesc = response_content;
                            result.loginStatus = LoginStatus.LOGIN_FAILURE;
                            break;
                        }
                    // A 401 echoes the stored User, which the password logins have just set to the
                    // entered name.
                    case System.Net.HttpStatusCode.Unauthorized:
                        {
                            result.username = User;
                            errMsg = response.StatusDescription;
                            result.loginStatus = LoginStatus.LOGIN_FAILURE;
                            break;
                        }
                    // errMsg repeats the log text, for example "Login failed with HttpStatusCode
                    // InternalServerError" for a 500, and the code itself goes to
                    // result.httpStatusCode.
                    default:
                        {
                            if (logger != null)
                                logger("error", string.Format("Login failed with HttpStatusCode {0}", response.StatusCode));

                            errMsg = string.Format("Login failed with HttpStatusCode {0}", response.StatusCode);
                            result.loginStatus = LoginStatus.LOGIN_FAILURE_OTHER;
                            result.httpStatusCode = response.StatusCode;
                            break;
                        }
                }
            }

            return true;
        }

        /// <summary>
        /// Creates an account with form fields in the User[...] array style. User[auth_type] is
        /// sent only for the personify, google and azure account types, other values omit it, and
        /// psy-client is always "true". The call does not log in; RegisterResponseHandler judges
        /// the reply.
        /// </summary>
        public bool Register(
            string uuid,
            string firstName,
            string lastName,
            string username,
            string password,
            string passwordRepeat,
            AccountType accountType,
            out RegisterResult result,
            out string error)
        {
            result = new RegisterResult();
            error = null;
            if (logger != null)
                logger("debug", "Register()");

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + "api/register";

            request.AddParameter("uuid", uuid);
            request.AddParameter("User[first_name]", firstName);
            request.AddParameter("User[last_name]", lastName);
            request.AddParameter("User[email]", username);
            request.AddParameter("User[password]", password);
            request.AddParameter("User[password_repeat]", password);
            request.AddParameter("platform", Environment.OSVersion.VersionString);
            request.AddParameter("version", Properties.Resources.version);

            if (AccountType.ACCOUNT_PERSONIFY == accountType)
            {
                request.AddParameter("User[auth_type]", "personify");
            }
            else if (AccountType.ACCOUNT_GOOGLE == accountType)
            {
                request.AddParameter("User[auth_type]", "google");
            }
            else if (AccountType.ACCOUNT_AZURE == accountType)
            {
                request.AddParameter("User[auth_type]", "azure");
            }

            request.AddParameter("psy-client", "true");

            request.AddParameter("product", m_product);
            request.AddParameter("language", mLanguage);

            if (logger != null)
                logger("debug", "Register() executing request");

            IRestResponse response = m_client.Execute(request);
            // Clearing the authenticator drops any basic credentials left on the shared client by
            // IsAccountActivated or LoadHttpBasicAuthenticator, so requests after this one go
            // without them.
            m_client.Authenticator = null;

            return this.RegisterResponseHandler(response, ref result, ref error);
        }

        /// <summary>
        /// Success needs a parsable XML body whose first status element reads SUCCESS. Anything
        /// else ends as REGISTER_FAILURE, with error holding "Unexpected error !" or a message cut
        /// from a non-XML body; a transport error also gives REGISTER_FAILURE but leaves error
        /// null. The method returns true in every case.
        /// </summary>
        private bool RegisterResponseHandler(RestSharp.IRestResponse response, ref RegisterResult result, ref string error)
        {
            if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
            {
                if (logger != null)
                    logger("error", "Register() error");

                result.registerStatus = RegisterStatus.REGISTER_FAILURE;
            }
            else
            {
                if (logger != null)
                    logger("debug", "Register() status OK, parsing response");

                error = "Unexpected error !";
                string content = response.Content;
                if (content != null)
                {
                    //remove the later part of response xml, will fail parsing xml
                    if (content.Contains("<!-- start log messages"))
                    {
                        int index = content.IndexOf("<!-- start log messages");
                        content = content.Substring(0, index);
                    }

                    XmlDocument xml = new XmlDocument();

                    try
                    {
                        xml.LoadXml(content);
                        XmlNodeList nodes = xml.GetElementsByTagName("status");
                        if (nodes.Count > 0)
                        {
                            if (nodes.Item(0).InnerText == "SUCCESS")
                            {
                                error = "";
                                result.registerStatus = RegisterStatus.REGISTER_SUCCESS;
                                return true;
                            }
                        }
                    }
                    catch (XmlException)
                    {
                        // A non-XML body of the form "label: text" yields its trimmed text as the
                        // error: "Error: Email already used" splits into two parts and gives
                        // "Email already used". A body with no colon, or with more than one, keeps
                        // the generic message.
                        string[] errors = content.Split(':');
                        if (errors.Length == 2)
                        {
                            error = errors[1].Trim();
                        }
                    }
                }

                // The outcome rests on error alone here: an empty message counts as success, any
                // other text as failure, so a parsed XML body whose status is not SUCCESS keeps
                // the generic message and fails.
                if (String.IsNullOrEmpty(error))
                {
                    result.registerStatus = RegisterStatus.REGISTER_SUCCESS;
                }
                else
                {
                    result.registerStatus = RegisterStatus.REGISTER_FAILURE;
                }

                if (logger != null)
                    logger("debug", "Register() registerStatus: " + result.registerStatus);
            }

            return true;
        }

        /// <summary>
        /// A null logger is rejected and the previous one kept; an accepted logger is called once
        /// straight away with a "normal" level line.
        /// </summary>
        public bool RegisterLogger(LogMethodType logger)
        {
            if (logger != null)
            {
                this.logger = logger;
                logger("normal", "Registered logger.");
                return true;
            }

            return false;
        }

        /// <summary>
        /// First half of an upload: sends the job's metadata XML, stamped with this client's
        /// version, and keeps the returned target values in the public m_ fields. It returns true
        /// only for a SUCCESS reply and does not call cb in that case; each failure caught after
        /// the login check calls cb with false, an error code and a message, then returns false.
        /// </summary>
        public bool UploadMetadata(string metadataFilename,
                                      UploadCallbackType cb,
                                      UploadPerm perm)
        {
            bool ret = false;

            // Not being logged in returns false without calling cb.
            if (loggedIn == false)
            {
                if (logger != null)
                    logger("error", "UploadMetadata() called, but not logged in.");
                return ret;
            }

            XmlDocument doc = new XmlDocument();

            try
            {
                if (logger != null)
                    logger("debug", "UploadMetadata() loading metadata " + metadataFilename);

                // The version attribute is placed first among the root element's attributes. Only
                // a missing file or malformed XML is caught below; other load errors, such as a
                // missing directory, propagate to the caller.
                doc.Load(metadataFilename);
                XmlAttribute attr = doc.CreateAttribute("version");
                attr.Value = Properties.Resources.version;
                doc.DocumentElement.Attributes.Prepend(attr);
            }
            catch (FileNotFoundException)
            {
                if (logger != null)
                    logger("error", "UploadMetadata() Could not find metadata " + metadataFilename + "!");
                cb(false, (int)ErrorCode.INVALID_SOFTWINK_JOB_FILE, "Unable to locate vix metadata file!");
                return ret;
            }
            catch (XmlException x)
            {
                if (logger != null)
                    logger("error", "UploadMetadata() Could not parse metadata " + metadataFilename + " error: " + x.Message);
                cb(false, (int)ErrorCode.INVALID_SOFTWINK_JOB_FILE, "Error parsing vix metadata file!");
                return ret;
            }
            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + "api/upload";
            request.RequestFormat = RestSharp.DataFormat.Xml;
            // The whole document goes as the raw request body with content type text/xml rather
            // than as form fields.
            request.AddParameter("text/xml", doc.OuterXml, RestSharp.ParameterType.RequestBody);

            if (logger != null)
                logger("debug", "UploadMetadata() uploading metadata");

            RestSharp.IRestResponse response = m_client.Execute(request);
            // A status code of 0 means no HTTP response arrived at all, for example when the
            // server cannot be reached; it is reported with the username/password error code and a
            // connection message.
            if (0 == (int)response.StatusCode)
            {
                cb(false, (int)ErrorCode.ERROR_INVALID_USERNAME_PASSWORD,
                   "Can't connect to Zorvane. Check your network settings and try again.");
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                if (logger != null)
                    logger("debug", "UploadMetadata() upload response: OK");

                // Clearing the shared fields first means an OK reply without SUCCESS, or with
                // missing keys, never leaves the previous upload's values in place.
                string status = "";
                string message = "";
                m_confirmId = "";
                m_key = "";
                m_bucket = "";
                m_accessKeyID = "";
                m_secretAccessKey = "";
                m_date = "";
                m_embedUrl = string.Empty;

                ResponseParser parser = new ResponseParser();
                Dictionary<string, string> values = parser.ProcessXML(response.Content.ToString());
                // status and message are both required; a reply missing either falls to the
                // KeyNotFoundException handler. On SUCCESS, key, confirm, bucket, accessID and
                // secret are required too and are assigned in that order, so a missing later key
                // leaves the earlier ones filled; embedUrl and date are optional.
                try
                {
                    status = values["status"];
                    message = values["message"];
                    if (status == "SUCCESS")
                    {
                        m_key = values["key"];
                        m_confirmId = values["confirm"];
                        m_bucket = values["bucket"];
                        m_accessKeyID = values["accessID"];
                        m_secretAccessKey = values["secret"];
                        m_embedUrl = values.ContainsKey("embedUrl") ? values["embedUrl"] : string.Empty;

                        if (logger != null)
                        {
                            logger("debug", "UploadMetadata() metadata upload response key: " + m_key);
                            logger("debug", "UploadMetadata() metadata upload response confirm: " + m_confirmId);
                            logger("debug", "UploadMetadata() metadata upload response bucket: " + m_bucket);
                            logger("debug", "UploadMetadata() metadata upload response accessKeyID: " + m_accessKeyID);
                            logger("debug", "UploadMetadata() metadata upload response embedUrl: " + m_embedUrl);
                        }

                        if (values.ContainsKey("date"))
                        {
                            m_date = values["date"];
                        }
                        ret = true;
                    }
                    else
                    {
                        // With a non-SUCCESS status the server's message goes to cb when
                        // non-empty, otherwise a generic text.
                        if (logger != null)
                            logger("error", "UploadMetadata() metadata upload response status = " + status + " (!= SUCCESS)");
                        if (message != "")
                        {
                            cb(false, (int)ErrorCode.INVALID_SOFTWINK_JOB_FILE, message);
                        }
                        else
                        {
                            cb(false, (int)ErrorCode.INVALID_SOFTWINK_JOB_FILE,
                               "Invalid upload response.");
                        }
                    }
                }
                catch (KeyNotFoundException e)
                {
                    if (logger != null)
                        logger("error", "UploadMetadata() metadata upload response missing some keys " + e.Message);
                    cb(false, (int)ErrorCode.INVALID_SOFTWINK_JOB_FILE, "Invalid upload response.");
                }
            }
            else
            {//Unauthorized
                // Every other status, not only 401, is reported with the username/password error
                // code. The body is parsed for a message, and when none is found the raw body goes
                // to cb prefixed with "Failure message: ".
                if (logger != null)
                    logger("error", "UploadMetadata() metadata upload request not OK, status: " + response.StatusCode);

                ResponseParser parser = new ResponseParser();
                var values = parser.ProcessXML(response.Content.ToString());
                string status = "";
                string message = "";
                try
                {
                    status = values["status"];
                    message = values["message"];
                }
                catch (KeyNotFoundException e)
                {
                    if (logger != null)
                        logger("error", "UploadMetadata() metadata upload response missing some keys " + e.Message);
                }
                if (message != "")
                {
                    cb(false, (int)ErrorCode.ERROR_INVALID_USERNAME_PASSWORD, message);
                }
                else
                {
                    cb(false, (int)ErrorCode.ERROR_INVALID_USERNAME_PASSWORD,
                       "Failure message: " + response.Content);
                }
            }

            return ret;
        }

        /// <summary>
        /// Second half of an upload: starts a background thread running UploadThread.DoUpload with
        /// this instance, the stored credentials, cb, perm and the shared lock, then returns true
        /// at once, so the upload's outcome reaches the caller only through cb. A call while an
        /// earlier upload still runs replaces m_uploadObj and m_uploadThread, and CancelUpload and
        /// IsUploadingData then act only on the newest thread.
        /// </summary>
        public bool UploadMedia(string metadataFilename,
                                      UploadCallbackType cb,
                                      UploadPerm perm)
        {
            if (loggedIn == false)
            {
                if (logger != null)
                    logger("error", "UploadMedia() called, but not logged in.");
                return false;
            }

            if (logger != null)
                logger("debug", "UploadMedia() kicking off UploadThread");

            m_uploadObj = new UploadThread(metadataFilename, this, User, Pass, cb, perm, m_lock);
            m_uploadThread = new Thread(new ThreadStart(m_uploadObj.DoUpload));
            // The flag is raised before Start, so a CancelUpload issued right after this returns
            // already sees an upload in progress.
            uploading = true;
            m_uploadThread.Start();

            return true;
        }

        /// <summary>
        /// The product name is sent as the product field by most requests; the avatar calls send a
        /// fixed product value instead.
        /// </summary>
        public void SetProductName(string product)
        {
            if (logger != null)
                logger("debug", "SetProductName() setting product name to " + product);

            m_product = product;
        }

        public void SetLanguageName(string language)
        {
            if (logger != null)
                logger("debug", "SetLanguageName() setting language name to " + language);

            mLanguage = language;
        }

        /// <summary>
        /// Replaces the client's BaseUrl while resources keep their Properties.Resources.prefix, so
        /// the final address is this base joined with that prefix and the api path. The value must
        /// be an absolute URI or the Uri constructor throws, and cookies already in the container
        /// stay bound to the old host.
        /// </summary>
        public void SetApiPrefix(string prefix)
        {
            if (logger != null)
                logger("debug", "SetApiPrefix() setting API prefix to " + prefix);

            apiPrefix = prefix;
            m_client.BaseUrl = new Uri(prefix);
        }

        private string mApiLogin = "api/login";

        /// <summary>
        /// Only LOGIN_API_V1 keeps api/login; every other value switches TokenLogin, CookieLogin
        /// and the password logins to api/login2 until this is called again.
        /// </summary>
        public void SetLoginApiVersion(LoginApiVersion version)
        {
            if (version == LoginApiVersion.LOGIN_API_V1)
            {
                mApiLogin = "api/login";
            }
            else
            {
                mApiLogin = "api/login2";
            }
        }

        /// <summary>
        /// Posts the feedback form with one indexed field per product, so Products { "A", "B" }
        /// becomes FeedbackForm[products][0]=A and FeedbackForm[products][1]=B. Products must not
        /// be null. The outcome is only logged, and only when a logger is registered.
        /// </summary>
        public void FeedbackRequest(FeedbackStruct feedback)
        {
            if (logger != null)
                logger("debug", "FeedbackRequest()");

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + "api/feedback";

            request.AddParameter("version", Properties.Resources.version);
            request.AddParameter("FeedbackForm[experience]", feedback.Experience);

            for (int i = 0; i < feedback.Products.Length; i++)
            {
                request.AddParameter("FeedbackForm[products][" + i.ToString() + "]", feedback.Products[i]);
            }

            IRestResponse response = m_client.Execute(request);

            if (logger != null)
            {
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    logger("debug", "Feedback received successfully");
                }
                else
                {
                    logger("error", "Feedback send unsuccessful: " + response.StatusCode);
                }
            }
        }

        /// <summary>
        /// Returns null when the server reports the client as current or answers with a non-200
        /// status, and otherwise the body text itself. The comparison is exact, so a 200 body of
        /// "Up-to-date" gives null while "Up-to-date" followed by a newline would be returned as an
        /// upgrade notice.
        /// </summary>
        public string IsUpgradeAvailable()
        {
            if (logger != null)
                logger("debug", "IsUpgradeAvailable()");

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + "api/upgradecheck";

            request.AddParameter("version", Properties.Resources.version);

            IRestResponse response = m_client.Execute(request);

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                if (response.Content.ToString() == "Up-to-date")
                {
                    if (logger != null)
                        logger("debug", "IsUpgradeAvailable() up-to-date");
                    return null;
                }
                else
                {
                    if (logger != null)
                        logger("debug", "IsUpgradeAvailable() upgrade available: " + response.Content);
                    return response.Content;
                }
            }
            else
            {
                if (logger != null)
                    logger("error", "IsUpgradeAvailable() non OK response, status: " + response.StatusCode);
                return null;
            }
        }

        /// <summary>
        /// Logs a named client event with the uuid; returns false for any non-200 status, including
        /// a transport failure where the status is 0.
        /// </summary>
        public bool PostEvent(string eventName, string uuid)
        {
            if (logger != null)
                logger("debug", "PostEvent() name: " + eventName);

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + "api/log";

            request.AddParameter("version", Properties.Resources.version);
            request.AddParameter("event", eventName);
            request.AddParameter("uuid", uuid);
            request.AddParameter("product", m_product);
            request.AddParameter("language", mLanguage);

            IRestResponse response = m_client.Execute(request);

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                if (logger != null)
                    logger("error", "PostEvent() error: " + response.StatusCode + ", " + response.ErrorMessage);

                return false;
            }

            return true;
        }

        /// <summary>
        /// JSON variant that posts to "api/log2" directly under BaseUrl, without
        /// Properties.Resources.prefix as the other calls use. It adds id, event and agent to the
        /// dictionary it is given, so a caller's dictionary is modified, and Add throws if one of
        /// those keys is already there. The reply is not read.
        /// </summary>
        public void PostEvent(string EventName, Dictionary<string, string> EventProperties = null)
        {
            if (EventProperties == null)
            {
                EventProperties = new Dictionary<string, string>();
            }
            EventProperties.Add("id", User);
            EventProperties.Add("event", EventName);

            // GetCallingAssembly names the assembly whose code called this method, so agent reads
            // as that assembly's name, a space and its version.
            System.Reflection.Assembly gAssembly = System.Reflection.Assembly.GetCallingAssembly();
            EventProperties.Add("agent", gAssembly.GetName().Name + " " + gAssembly.GetName().Version.ToString());

            RestRequest request = new RestRequest("api/log2", Method.POST);
            request.RequestFormat = DataFormat.Json;
            request.AddBody(EventProperties);
            m_client.Execute(request);
        }

        /// <summary>
        /// Stops a running upload by aborting its thread. Without the uploading flag it logs and
        /// returns false; with the flag set but no thread it returns true and leaves the flag
        /// raised.
        /// </summary>
        public bool CancelUpload()
        {
            if (logger != null)
                logger("debug", "CancelUpload()");

            if (uploading)
            {
                // m_lock is the same object each UploadThread received, so the abort is issued
                // while this method holds it.
                lock (m_lock)
                {
                    if (m_uploadThread == null)
                    {
                        return true;
                    }

                    m_uploadThread.Abort();
                }
                // Join runs after the lock is released, so if the worker's own unwinding needs
                // m_lock it can take it instead of both threads waiting on each other; only after
                // the join is the flag lowered.
                m_uploadThread.Join();
                uploading = false;
                return true;
            }

            if (logger != null)
                logger("error", "CancelUpload() called, but not uploading");

            return false;
        }

        /// <summary>
        /// Returns the name from the last 200 login reply, or null when not logged in. After a 200
        /// reply that lacked a name, prettyName still holds whatever it held before.
        /// </summary>
        public string GetFriendlyUsername()
        {
            if (logger != null)
                logger("debug", "GetFriendlyUsername()");

            if (loggedIn)
            {
                return prettyName;
            }

            return null;
        }

        /// <summary>
        /// Based on thread liveness rather than the uploading flag, so a worker that has finished
        /// reports false even while the flag may still be set.
        /// </summary>
        public bool IsUploadingData()
        {
            return (m_uploadThread != null && m_uploadThread.IsAlive);
        }

        /// <summary>
        /// Purely local, with no request sent. Replacing the cookie container drops the server
        /// session and the credential, login and activation state is cleared, while prettyName, the
        /// upload fields and any authenticator on m_client stay as they were.
        /// </summary>
        public bool Logout()
        {
            if (logger != null)
                logger("debug", "Logout()");

            m_client.CookieContainer = new System.Net.CookieContainer();
            loggedIn = false;
            User = null;
            Pass = null;
            mActivated = false;
            return true;
        }

        private UploadThread m_uploadObj = null;
        private Thread m_uploadThread = null;

        /// <summary>
        /// Shorter form for callers that need neither the expiration nor the image quota: those
        /// values go to locals and are discarded, and the empty Steam identifiers keep steamid and
        /// appid out of the request.
        /// </summary>
        public void Heartbeat(string uuid, string username, string lang, ref bool force_logout, ref string message, ref SubscriptionStatus subscription, ref SubscriptionStatus avatarCreatorSubscription)
        {
            DateTime? dummy_subscriptionExpiration = null;
            int limit = 0, remaining = 0;
            Heartbeat(uuid, username, lang, ref force_logout, ref message, ref subscription, ref dummy_subscriptionExpiration, ref avatarCreatorSubscription, ref limit, ref remaining, string.Empty, string.Empty);
        }


        /// <summary>
        /// Status poll that sends identity and version data and reads a JSON reply. force_logout
        /// and message are reset first; every other ref value keeps what the caller passed unless
        /// the reply supplies it. Transport errors are only logged, and exceptions from the request
        /// or from parsing a malformed body are caught and logged too.
        /// </summary>
        public void Heartbeat(string uuid, 
            string username, 
            string lang, 
            ref bool force_logout, 
            ref string message, 
            ref SubscriptionStatus subscription,
            ref DateTime? subscriptionExpiration,
            ref SubscriptionStatus avatarCreatorSubscription,
            ref int imageGenLimit,
            ref int imageGenRemaining,
            string steamUserID,
            string steamAppID)
        {
            force_logout = false;
            message = "";

            if (logger != null)
                logger("debug", "Heartbeat()");

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + "api/heartbeat";
            request.AddParameter("username", username);
            request.AddParameter("version", Properties.Resources.version);
            request.AddParameter("uuid", uuid);
            request.AddParameter("platform", Environment.OSVersion.VersionString);
            request.AddParameter("product", m_product);
            request.AddParameter("language", mLanguage);
            request.AddParameter("lang", lang);
            // Same rule as Login: both identifiers must differ from string.Empty for steamid and
            // appid to be sent.
            if(steamAppID != string.Empty && steamUserID != string.Empty)
            {
                request.AddParameter("steamid", steamUserID);
                request.AddParameter("appid", steamAppID);
            }
            

            if (logger != null)
                logger("debug", "Heartbeat() executing request");

            try
            {
                RestSharp.IRestResponse response = m_client.Execute(request);

                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    if (logger != null)
                        logger("error", "Heartbeat() error");
                }
                else
                {
                    // Unlike the XML login replies, the heartbeat reply is JSON and maps straight
                    // onto HeartbeatResult.
                    var js = new JavaScriptSerializer();
                    HeartbeatResult obj = js.Deserialize<HeartbeatResult>(response.Content);
                    // Any nonzero force_logout becomes true, so 1 and 2 both ask for a logout.
                    force_logout = (obj.force_logout == 0) ? false : true;
                    message = obj.message;

                    // The raw text is searched because a missing key would deserialize as
                    // default(DateTime); only a reply that mentions the field updates
                    // subscriptionExpiration.
                    if (response.Content.Contains("subscription_expiration"))
                    {
                        subscriptionExpiration = obj.subscription_expiration;
                    }

                    // An empty or missing subscription leaves the caller's value. Otherwise the
                    // mapping matches LoginResponseHandler: PRODUCER_PRESENTER becomes
                    // PRODUCER_PAID and unrecognised strings UNKNOWN, and the PRODUCER_PAID
                    // assignment before the switch is always overwritten by one of its cases.
                    if (!string.IsNullOrEmpty(obj.subscription))
                    {
                        subscription = SubscriptionStatus.PRODUCER_PAID;
                        switch (obj.subscription)
                        {
                            case "PRODUCER_CHROMACAM_LIFETIME":
                                subscription = SubscriptionStatus.PRODUCER_CHROMACAM_LIFETIME;
                                break;
                            case "PRODUCER_CHROMACAM":
                                subscription = SubscriptionStatus.PRODUCER_CHROMACAM;
                                break;
                            case "PRODUCER_PRESENTER":
                                subscription = SubscriptionStatus.PRODUCER_PAID;
                                break;
                            case "PRODUCER_FREE":
                                subscription = SubscriptionStatus.PRODUCER_FREE;
                                break;
                            case "PRODUCER_PRESENTER_ULTIMATE":
                                subscription = SubscriptionStatus.PRODUCER_PRESENTER_ULTIMATE;
                                break;
                            default:
                                subscription = SubscriptionStatus.UNKNOWN;
                                break;
                        }
                    }

                    // Same rule for the avatar creator status: only a non-empty value changes it.
                    if (!string.IsNullOrEmpty(obj.subscription_avatar_creator))
                    {
                        switch (obj.subscription_avatar_creator)
                        {
                            case "PRODUCER_AVATARCREATOR":
                                avatarCreatorSubscription = SubscriptionStatus.PRODUCER_AVATARCREATOR;
                                break;
                            case "PRODUCER_FREE":
                                avatarCreatorSubscription = SubscriptionStatus.PRODUCER_FREE;
                                break;
                            default:
                                avatarCreatorSubscription = SubscriptionStatus.UNKNOWN;
                                break;
                        }
                    }
                    // The image quota is copied on every non-error reply, not only when the reply
                    // mentions it.
                    imageGenLimit = obj.remain_generate_images.number_limited;
                    imageGenRemaining = obj.remain_generate_images.number_remaining;

                    if (logger != null)
                        logger("debug", "Heartbeat() status OK");
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                    logger("error", ex.Message);
            }
        }

        /// <summary>
        /// Lists the account's events with a GET. It returns false with a message when not logged
        /// in or for a non-200 status; otherwise the reply's own message is passed back and events
        /// is filled only when its status is SUCCESS, so events stays null on every false return.
        /// </summary>
        public bool EnumerateEvents(ref string message, out EventStruct[] events)
        {
            events = null;
            if (logger != null)
                logger("debug", "EnumerateEvents()");

            if (!loggedIn)
            {
                if (logger != null)
                    logger("error", "EnumerateEvents() not logged in!");
                message = "Not logged in!";
                return false;
            }

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.GET);
            request.Resource = Properties.Resources.prefix + "api/enumerateevents";
            request.AddParameter("version", Properties.Resources.version);
            request.AddParameter("product", m_product);
            request.AddParameter("language", mLanguage);

            RestSharp.IRestResponse response = m_client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                message = "Unable to call EnumerateEvents, Status " + response.StatusCode;
                return false;
            }

            // The parser reads /resp/status and /resp/message in its constructor; a body that is
            // not XML or lacks either node throws out of this method, since nothing here catches
            // it.
            EnumEventResponseParser parser = new EnumEventResponseParser(response.Content.ToString());
            message = parser.m_message;

            if (parser.m_status != "SUCCESS")
            {
                return false;
            }
            else
            {
                events = parser.GetEvents();
                return true;
            }
        }

        /// <summary>
        /// Starts a live event in two steps: the API call returns the event's details and a
        /// streaming server name, then a load-balancer query on that server picks the host to
        /// stream to. The ref outputs other than message are written only on full success; every
        /// false return changes message alone.
        /// </summary>
        public bool StartEvent(string reqEventId, ref string message, ref string url, ref string retEventId, ref string chat, ref string streamServer, ref string streamApp)
        {
            if (logger != null)
                logger("debug", "StartEvent() reqEventId: " + reqEventId);

            if (!loggedIn)
            {
                if (logger != null)
                    logger("error", "StartEvent() not logged in!");
                message = "Not logged in!";
                return false;
            }

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + "api/StartEvent";
            request.AddParameter("version", Properties.Resources.version);
            request.AddParameter("product", m_product);
            request.AddParameter("language", mLanguage);
            request.AddParameter("id", reqEventId);

            RestSharp.IRestResponse response = m_client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                message = "Unable to call StartEvent, Status " + response.StatusCode;
                return false;
            }

            ResponseParser parser = new ResponseParser();
            var ret = parser.ProcessXML(response.Content.ToString());
            // message and status are read with the indexer, so a reply lacking either throws
            // KeyNotFoundException out of this method; the same holds below for streaming_server,
            // url, id, chat and streaming_app.
            message = ret["message"];

            if (ret["status"] != "SUCCESS")
            {
                return false;
            }
            else
            {
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    message = "Unable to call StartEvent, Status " + response.StatusCode;
                    return false;
                }

                // The load balancer gets its own short-lived client: plain http to the
                // streaming_server host, a 3000 ms timeout, the default proxy, and none of
                // m_client's cookies or authenticator.
                RestSharp.RestClient client = new RestSharp.RestClient();
                client.Timeout = 3000;
                client.BaseUrl = new Uri("http://" + ret["streaming_server"]);
                client.Proxy = System.Net.WebRequest.DefaultWebProxy;
                client.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                RestSharp.RestRequest reqLB = new RestSharp.RestRequest(RestSharp.Method.GET);
                reqLB.Resource = "loadbalancer";
                RestSharp.IRestResponse respLB = client.Execute(reqLB);

                string pi;
                // The body must contain "redirect="; every occurrence of it is removed and the
                // rest becomes streamServer, so "redirect=edge7" yields "edge7". A body without it
                // fails with the load balancer's status in message.
                if (respLB.Content.Contains("redirect="))
                {
                    pi = respLB.Content.Replace("redirect=", "");
                }
                else
                {
                    message = "Unable to call query LoadBalancer, Status " + respLB.StatusCode;
                    return false;
                }

                url = ret["url"];
                retEventId = ret["id"];
                chat = ret["chat"];
                streamServer = pi;
                streamApp = ret["streaming_app"];
                return true;
            }
        }

        /// <summary>
        /// Ends an event, sending perfMetadata as a form field; true only for a 200 reply whose
        /// status is SUCCESS. message and status are read with the indexer, so a reply without them
        /// throws.
        /// </summary>
        public bool StopEvent(string id, string perfMetadata, ref string message)
        {
            if (logger != null)
                logger("debug", "StopEvent() id: " + id);

            if (!loggedIn)
            {
                if (logger != null)
                    logger("error", "StopEvent() not logged in!");
                message = "Not logged in!";
                return false;
            }

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + "api/StopEvent";

            request.AddParameter("version", Properties.Resources.version);
            request.AddParameter("id", id);
            request.AddParameter("metadata", perfMetadata);
            request.AddParameter("product", m_product);
            request.AddParameter("language", mLanguage);

            RestSharp.IRestResponse response = m_client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                message = "Unable to call StopEvent, Status " + response.StatusCode;
                return false;
            }

            ResponseParser parser = new ResponseParser();
            var ret = parser.ProcessXML(response.Content.ToString());
            message = ret["message"];

            if (ret["status"] != "SUCCESS")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Fetches a cookie value for the vivu service through the logged-in session. The body is
        /// parsed before the status is checked, cookie is read only for a 200 reply, where a
        /// missing key throws, and any other status gives null.
        /// </summary>
        public string GetVivuCookie()
        {
            if (logger != null)
                logger("debug", "GetVivuCookie()");

            if (!loggedIn)
            {
                if (logger != null)
                    logger("error", "GetVivuCookie() not logged in!");
                return null;
            }

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + "api/vivulogin";

            request.AddParameter("version", Properties.Resources.version);

            RestSharp.IRestResponse response = m_client.Execute(request);

            ResponseParser parser = new ResponseParser();
            var ret = parser.ProcessXML(response.Content.ToString());

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return ret["cookie"];
            }

            return null;
        }

        /// <summary>
        /// Calls the same api/vivulogin endpoint as GetVivuCookie but copies user and pass from the
        /// reply into the ref strings, which change only on a 200 reply. The body is parsed before
        /// the status check here as well.
        /// </summary>
        public bool GetVivuCredentials(ref string userVivu, ref string passwordVivu, ref LiveResult result)
        {
            if (logger != null)
                logger("debug", "GetVivuCredentials() user: " + userVivu);

            if (!loggedIn)
            {
                if (logger != null)
                    logger("error", "GetVivuCredentials() not logged in!");
                return false;
            }

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + "api/vivulogin";

            request.AddParameter("version", Properties.Resources.version);

            RestSharp.IRestResponse response = m_client.Execute(request);

            ResponseParser parser = new ResponseParser();
            var ret = parser.ProcessXML(response.Content.ToString());

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                userVivu = ret["user"];
                passwordVivu = ret["pass"];
                return true;

            }

            return false;
        }

        /// <summary>
        /// Creates a live event and returns the whole XML reply on success, keeping the first id
        /// element's text in flow_id. A non-200 status, unparsable XML or a reply without an id
        /// element gives null.
        /// </summary>
        public string CreateLiveVivuEvent(string name, string description)
        {
            if (logger != null)
                logger("debug", "CreateLiveVivuEvent() name: " + name + " desc: " + description);

            if (!loggedIn)
            {
                if (logger != null)
                    logger("error", "CreateLiveVivuEvent() not logged in");
                return null;
            }

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + "api/createliveevent";

            request.AddParameter("version", Properties.Resources.version);
            request.AddParameter("content_name", name);
            request.AddParameter("content_desc", description);

            RestSharp.IRestResponse response = m_client.Execute(request);

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                XmlDocument xml = new XmlDocument();

                try
                {
                    xml.LoadXml(response.Content);
                }
                catch (XmlException)
                {
                    Console.WriteLine("Error loading live event response XML");
                    return null;
                }

                XmlNodeList nodes = xml.GetElementsByTagName("id");
                if (nodes.Item(0) == null)
                    return null;
                flow_id = nodes.Item(0).InnerText;
                return response.Content;
            }

            return null;
        }

        /// <summary>
        /// Embed URL from the last SUCCESS metadata upload; empty before one, or after a 200
        /// metadata reply that lacked it.
        /// </summary>
        public String SharedVideoURL
        {
            get { return m_embedUrl; }
        }

        public String Url
        {
            get { return m_Url; }
        }

        /// <summary>
        /// Returns true for a 200 reply unless it carries a status other than SUCCESS; a 200 reply
        /// with no status at all counts as success. A status of FAILED gives false, while a reply
        /// holding only a message gives true, and any exception gives false.
        /// </summary>
        public bool InviteUser(string email, string streamId)
        {
            if (m_client == null)
            {
                AddLog("debug", "RestClient cannot null.");
                return false;
            }

            AddLog("debug", String.Format("InviteUser() called with email:{0}, streamId:{1}", email, streamId));
            try
            {
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Resource = Properties.Resources.prefix + "api/InviteUser";

                request.AddParameter("email", email);
                request.AddParameter("streamId", streamId);
                request.AddParameter("product", m_product);
                request.AddParameter("language", mLanguage);

                // make request
                RestSharp.IRestResponse response = m_client.Execute(request);

                if (response == null)
                    return false;

                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    AddLog("debug", String.Format("Unable to call InviteUser, Status {0}", response.StatusCode));
                    return false;
                }

                ResponseParser parser = new ResponseParser();
                var ret = parser.ProcessXML(response.Content);

                if (ret.ContainsKey("message"))
                {
                    AddLog("debug", String.Format("InviteUser's message: {0}", ret["message"]));
                }

                if (ret.ContainsKey("status"))
                {
                    String retStr = ret["status"];

                    AddLog("debug", String.Format("InviteUser's status: {0}", retStr));

                    if (retStr != "SUCCESS")
                        return false;
                }

            }
            catch (Exception ex)
            {
                AddLog("debug", "InviteUser's exception:" + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The first success is cached in mActivated, so later calls return RESULT_SUCCESS without
        /// a request until Logout. The check sends basic authentication built from the stored User
        /// and Pass and leaves it attached to m_client, so later requests carry it until a method
        /// that clears the authenticator runs.
        /// </summary>
        public ApiResult IsAccountActivated()
        {
            if (mActivated == true)
                return ApiResult.RESULT_SUCCESS;

            if (m_client == null)
            {
                AddLog("debug", "RestClient cannot null.");
                return ApiResult.RESULT_FAILURE_OTHER;
            }

            AddLog("debug", String.Format("IsAccountActivated() called"));
            try
            {
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                m_client.Authenticator = new HttpBasicAuthenticator(User, Pass);
                request.Resource = Properties.Resources.prefix + "api/AuthCheck";

                request.AddParameter("product", m_product);
                request.AddParameter("language", mLanguage);

                // make request
                RestSharp.IRestResponse response = m_client.Execute(request);

                if (response == null)
                    return ApiResult.RESULT_FAILURE_OTHER;

                // A request that did not complete, such as a timeout or connection failure, counts
                // as a network problem; a completed one with any non-200 status is an ordinary
                // failure; an exception gives RESULT_FAILURE_OTHER.
                if (response.ResponseStatus != RestSharp.ResponseStatus.Completed)
                {
                    return ApiResult.RESULT_FAILURE_DUE_TO_NETWORK_ISSUES;
                }

                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    return ApiResult.RESULT_FAILURE;
                }
            }
            catch (Exception ex)
            {
                AddLog("debug", "IsAccountActivated's exception:" + ex.Message);
                return ApiResult.RESULT_FAILURE_OTHER;
            }

            mActivated = true;

            return ApiResult.RESULT_SUCCESS;
        }

        /// <summary>
        /// Asks whether an account exists for email and, if so, its type. It returns false for a
        /// transport error or a body that is not XML, and otherwise the parse outcome, with the
        /// answer in result.
        /// </summary>
        public bool CheckIfEmailAddressExists(
            string email,
            CallerAuthentication callerAuth,
            out EmailExistsResult result
            )
        {
            result = new EmailExistsResult();
            if (logger != null)
                logger("debug", "CheckIfEmailAddressExists()");

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + "api/checkEmailExisted";

            request.AddParameter("version", Properties.Resources.version);
            request.AddParameter("platform", Environment.OSVersion.VersionString);
            request.AddParameter("product", m_product);
            request.AddParameter("language", mLanguage);
            request.AddParameter("email", email);

            if (logger != null)
                logger("debug", "CheckIfEmailAddressExists() executing request");

            RestSharp.IRestResponse response = m_client.Execute(request);
            // As in Register, clearing the authenticator removes credentials left on the shared
            // client by IsAccountActivated or LoadHttpBasicAuthenticator.
            m_client.Authenticator = null;

            // parse the response
            if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
            {
                if (logger != null)
                    logger("error", "CheckIfEmailAddressExists() error");

                return false;
            }

            if (logger != null)
                logger("debug", "CheckIfEmailAddressExists() status OK, parsing response");

            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.LoadXml(response.Content.ToString());
            }
            catch (XmlException)
            {
                return false;
            }

            // exists starts false and turns true only for status SUCCESS with account/exists equal
            // to YES. Type PERSONIFY, GOOGLE or AZURE then sets accountType, and other types leave
            // it at its default. A body without a /resp root is not treated as an error: it
            // reports true with exists false.
            result.exists = false;
            bool parseOk = true;

            XmlNode xmlNodeResp = xmlDocument.SelectSingleNode("/resp");
            if (xmlNodeResp != null)
            {
                try
                {
                    // The status element is required here, and inside account so are exists and,
                    // when exists is YES, type; SelectSingleNode returns null for a missing child,
                    // and reading InnerText from it throws.
                    string statusString = xmlNodeResp.SelectSingleNode("status").InnerText;

                    if (statusString == "SUCCESS")
                    {
                        XmlNode xmlNodeAccount = xmlDocument.SelectSingleNode("/resp/account");
                        if (xmlNodeAccount != null)
                        {
                            if (xmlNodeAccount.SelectSingleNode("exists").InnerText == "YES")
                            {
                                result.exists = true;
                                string accountType = xmlNodeAccount.SelectSingleNode("type").InnerText;

                                if (accountType == "PERSONIFY")
                                {
                                    result.accountType = AccountType.ACCOUNT_PERSONIFY;

                                }
                                else if (accountType == "GOOGLE")
                                {
                                    result.accountType = AccountType.ACCOUNT_GOOGLE;
                                }
                                else if (accountType == "AZURE")
                                {
                                    result.accountType = AccountType.ACCOUNT_AZURE;
                                }
                                else
                                {
                                    parseOk = true;
                                }
                            }
                        }
                    }

                }
                catch (KeyNotFoundException)
                {
                    parseOk = false;
                }
            }

            if (logger != null)
                logger("debug", "CheckIfEmailAddressExists() - status: " + parseOk + ", exists: " + result.exists);

            return parseOk;
        }

        /// <summary>
        /// Shorthand used by the later methods: forwards to the registered logger, or does nothing
        /// when none is set.
        /// </summary>
        internal void AddLog(String type, String message)
        {
            if (logger == null) return;

            logger(type, message);
        }

        /// <summary>
        /// Asks api/getToken for a login token through the current session. Every failure, whether
        /// a transport error, a non-200 status, a missing token key or an exception, yields an
        /// empty string rather than null.
        /// </summary>
        public String GetAutoLoginToken()
        {
            if (m_client == null) return string.Empty;
            AddLog("debug", "GetAutoLoginToken() executing request");
            try
            {
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.GET);
                request.Resource = Properties.Resources.prefix + "api/getToken";
                RestSharp.IRestResponse response = m_client.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    AddLog("error", "GetAutoLoginToken() execution was error");
                    return string.Empty;
                }

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    AddLog("debug", "GetAutoLoginToken() status OK, parsing response");
                    try
                    {
                        ResponseParser parser = new ResponseParser();
                        var ret = parser.ProcessXML(response.Content);
                        return ret["token"];
                    }
                    catch (KeyNotFoundException)
                    {
                        AddLog("error", String.Format("GetAutoLoginToken() not found the key: {0}", "token"));
                    }
                    catch (Exception ex)
                    {
                        AddLog("error", String.Format("GetAutoLoginToken() response parsing exception: {0}", ex.Message));
                    }

                }
            }
            catch (Exception ex)
            {
                AddLog("error", String.Format("GetAutoLoginToken() execution failed exception: {0}", ex.Message));
            }
            return string.Empty;
        }

        /// <summary>
        /// Same request as GetAutoLoginToken but returns the token_url entry, so the two values
        /// come from separate calls to api/getToken.
        /// </summary>
        public String GetMyVideosUrlWithAutoLogin()
        {
            if (m_client == null) return string.Empty;
            AddLog("debug", "GetMyVideosUrlWithAutoLogin() executing request");
            try
            {
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.GET);
                request.Resource = Properties.Resources.prefix + "api/getToken";
                RestSharp.IRestResponse response = m_client.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    AddLog("error", "GetMyVideosUrlWithAutoLogin() execution was error");
                    return string.Empty;
                }

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    AddLog("debug", "GetMyVideosUrlWithAutoLogin() status OK, parsing response");
                    try
                    {
                        ResponseParser parser = new ResponseParser();
                        var ret = parser.ProcessXML(response.Content);
                        return ret["token_url"];
                    }
                    catch (KeyNotFoundException)
                    {
                        AddLog("error", String.Format("GetMyVideosUrlWithAutoLogin() not found the key: {0}", "token_url"));
                    }
                    catch (Exception ex)
                    {
                        AddLog("error", String.Format("GetMyVideosUrlWithAutoLogin() response parsing exception: {0}", ex.Message));
                    }

                }
            }
            catch (Exception ex)
            {
                AddLog("error", String.Format("GetMyVideosUrlWithAutoLogin() execution failed exception: {0}", ex.Message));
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads one boolean account setting. The reply must be a JSON object holding the property
        /// name as a key whose value converts to an integer: {"autoSave": 1} gives true and
        /// {"autoSave": "0"} gives false. A completed response is enough, whatever its HTTP code; a
        /// non-JSON body or missing key throws inside the try and yields false with value false.
        /// </summary>
        public Boolean GetUserSetting(String property, out bool value)
        {
            value = false;
            AddLog("debug", String.Format("GetUserSetting() for property: {0}", property));
            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.GET);
            request.Resource = Properties.Resources.prefix + "api/getUserSetting";
            request.AddParameter("key", property);

            AddLog("debug", "GetUserSetting() executing request");
            try
            {
                RestSharp.IRestResponse response = m_client.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Completed)
                {
                    JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                    Object retObj = jsonSerializer.DeserializeObject(response.Content);
                    System.Collections.Generic.Dictionary<string, Object> myDic = new System.Collections.Generic.Dictionary<string, Object>();
                    myDic = (System.Collections.Generic.Dictionary<string, Object>)retObj;
                    value = Convert.ToInt32(myDic[property]) != 0;
                    AddLog("debug", "GetUserSetting() status OK");
                    return true;
                }
                AddLog("debug", "GetUserSetting() error");
            }
            catch (Exception ex)
            {
                AddLog("error", ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Writes one boolean setting as a form field named User[property] holding 1 or 0, so
        /// ("autoSave", true) sends User[autoSave]=1. Returns true as soon as a response completes,
        /// whatever its HTTP status.
        /// </summary>
        public Boolean SetUserSetting(String property, bool newValue)
        {
            AddLog("debug", String.Format("SetUserSetting() for property: {0}", property));
            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + "api/setUserSetting";
            string propKey = String.Format("User[{0}]", property);
            request.AddParameter(propKey, Convert.ToInt32(newValue));

            AddLog("debug", "SetUserSetting() executing request");
            try
            {
                RestSharp.IRestResponse response = m_client.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Completed)
                {
                    AddLog("debug", "SetUserSetting() status OK");
                    return true;
                }
                AddLog("debug", "SetUserSetting() error");
            }
            catch (Exception ex)
            {
                AddLog("error", ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Image search: query, page and per_page go as query parameters on a GET, and on any
        /// completed response the raw body text is put into items for the caller to parse. items is
        /// left unchanged on failure.
        /// </summary>
        public Boolean QueryUnsplashImages(String query, int page, int per_page, ref Object items)
        {
            AddLog("debug", String.Format("GetUnsplashImage() for query string: {0}", query));
            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.GET);
            request.Resource = Properties.Resources.prefix + "api/unsplash";
            request.AddParameter("query", query);
            request.AddParameter("page", page);
            request.AddParameter("per_page", per_page);

            AddLog("debug", "GetUnsplashImage() executing request");
            try
            {
                RestSharp.IRestResponse response = m_client.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Completed)
                {
                    items = response.Content;
                    AddLog("debug", "GetUnsplashImage() status OK");
                    return true;
                }
                AddLog("debug", "GetUnsplashImage() error");
            }
            catch (Exception ex)
            {
                AddLog("error", ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Reports use of an image by appending photo_id straight onto the path, so the id becomes
        /// a path segment as given; true for any completed response.
        /// </summary>
        public Boolean NotifyUnsplashImageUsed(String photo_id)
        {
            AddLog("debug", String.Format("NotifyUnsplashImageUsed() for photo id: {0}", photo_id));
            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.GET);
            request.Resource = Properties.Resources.prefix + "api/unsplash/" + photo_id;

            AddLog("debug", "NotifyUnsplashImageUsed() executing request");
            try
            {
                RestSharp.IRestResponse response = m_client.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Completed)
                {
                    AddLog("debug", "NotifyUnsplashImageUsed() status OK");
                    return true;
                }
                AddLog("debug", "NotifyUnsplashImageUsed() error");
            }
            catch (Exception ex)
            {
                AddLog("error", ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Lists support cases for an email; on any completed response the raw body goes into
        /// items, otherwise items is unchanged and false is returned.
        /// </summary>
        public Boolean GetListCaseSupport(string email, ref Object items)
        {
            AddLog("debug", String.Format("GetListCaseSupport() for email: {0}", email));
            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.GET);
            request.Resource = Properties.Resources.prefix + "api/listCaseSupport";
            request.AddParameter("email", email);

            AddLog("debug", "GetListCaseSupport() executing request");
            try
            {
                RestSharp.IRestResponse response = m_client.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Completed)
                {
                    items = response.Content;
                    AddLog("debug", "GetListCaseSupport() status OK");
                    return true;
                }
                AddLog("debug", "GetListCaseSupport() error");
            }
            catch (Exception ex)
            {
                AddLog("error", ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Fetches LastVersionLink with a fresh client that has no base URL and none of this
        /// class's proxy settings, cookies or authenticator; returns the body for any completed
        /// response and an empty string otherwise.
        /// </summary>
        public String GetLastVersionYoutubedl(String LastVersionLink)
        {
            RestSharp.RestClient tempclient = new RestClient();
            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.GET);
            request.Resource = LastVersionLink;

            AddLog("debug", "GetLastVersionYoutubedl() executing request");
            try
            {
                RestSharp.IRestResponse response = tempclient.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Completed)
                {
                    AddLog("debug", "GetListCaseSupport() status OK");
                    return response.Content;
                }
                AddLog("debug", "GetListCaseSupport() error");
            }
            catch (Exception ex)
            {
                AddLog("error", ex.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Generic JSON call. methodName is parsed case-insensitively into a RestSharp method, so
        /// "post" and "POST" both work, and an unknown name returns false with the parse error
        /// under message. On a 200 reply the entries of the JSON data object are copied into
        /// responseData alongside any message and true is returned; every other outcome returns
        /// false with whatever message could be gathered.
        /// </summary>
        public bool ExecuteRequest(
            string methodName,
            string apiName,
            Dictionary<string, object> requestData,
            out Dictionary<string, object> responseData)
        {
            const string errorKey = "message";
            const string dataKey = "data";

            responseData = new Dictionary<string, object>();
            RestSharp.Method method;

            try
            {
                method = (RestSharp.Method)Enum.Parse(typeof(RestSharp.Method), methodName, true);
            }
            catch (Exception ex)
            {
                responseData.Add(errorKey, ex.Message);
                return false;
            }

            var request = new RestSharp.RestRequest(method);
            request.Resource = Properties.Resources.prefix + "api/" + apiName;

            if (this.logger != null)
                this.logger("debug", apiName + " executing request");

            var jsonSerializer = new JavaScriptSerializer();

            if (requestData != null)
            {
                foreach (var kvp in requestData)
                {
                    // A value that is itself a Type is not sent; it marks which entry of the
                    // reply's data object should be deserialized into that type. Other values go
                    // as JSON text, so 5 is sent as 5 and a string abc is sent with surrounding
                    // double quotes.
                    if (!(requestData[kvp.Key] is Type))
                    {
                        string strValue = jsonSerializer.Serialize(kvp.Value);
                        request.AddParameter(kvp.Key, strValue);
                    }
                }
            }

            try
            {
                var response = m_client.Execute(request);
                if (response.ResponseStatus == RestSharp.ResponseStatus.Completed)
                {
                    Dictionary<string, object> retObj = new Dictionary<string, object>();

                    try
                    {
                        retObj = (Dictionary<string, object>)jsonSerializer.DeserializeObject(response.Content);
                    }
                    catch
                    {
                        // A body that is not a JSON object is rethrown with the body as the
                        // exception message, so the outer handler stores that body text under
                        // message.
                        throw new Exception(response.Content);
                    }

                    // The server's message is passed on for every completed reply that parsed,
                    // successful or not.
                    if (retObj.ContainsKey(errorKey))
                    {
                        responseData.Add(errorKey, retObj[errorKey]);
                    }

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (retObj.ContainsKey(dataKey))
                        {
                            foreach (var kvp in (Dictionary<string, object>)retObj[dataKey])
                            {
                                Object data = kvp.Value;
                                // For a key mapped to a Type in requestData, the data value's
                                // string form is deserialized as JSON into that type, so that text
                                // must be valid JSON for the type; other values are copied as the
                                // serializer produced them.
                                if (requestData != null
                                    && requestData.ContainsKey(kvp.Key)
                                    && requestData[kvp.Key] is Type)
                                {
                                    data = jsonSerializer.Deserialize(kvp.Value.ToString(), requestData[kvp.Key] as Type);
                                }

                                responseData.Add(kvp.Key, data);
                            }
                        }

                        if (this.logger != null)
                            this.logger("debug", apiName + " status OK");

                        return true;
                    }
                    else
                    {
                        if (this.logger != null)
                            this.logger("debug", apiName + " error");
                    }
                }
                else
                {
                    if (this.logger != null)
                        this.logger("debug", apiName + " error");

                    // An incomplete request reports RestSharp's error message under message.
                    responseData.Add(errorKey, response.ErrorMessage);
                }

            }
            catch (Exception ex)
            {
                // When a message is already present the exception text is appended after "; ", so
                // a server message X and exception text Y end up as "X; Y".
                if (!responseData.ContainsKey(errorKey))
                {
                    responseData.Add(errorKey, ex.Message);
                }
                else
                {
                    responseData[errorKey] = responseData[errorKey] + "; " + ex.Message;
                }

                if (this.logger != null)
                    this.logger("error", ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Variant of ExecuteRequest for replies without a data envelope: on 200 the top-level JSON
        /// entries go straight into responseData, or, with getRawData, the whole body goes in as a
        /// string under data. Logging uses the logger parameter, not the registered field, so a
        /// null argument leaves this call silent.
        /// </summary>
        public bool ExecuteRequestNoDataKeyLocal(
            string methodName,
            string apiName,
            Dictionary<string, object> requestData,
            out Dictionary<string, object> responseData,
            bool getRawData = false,
            LogMethodType logger = null,
            bool useRequestBody = false,
            int timeOutMs = -1)
        {
            const string errorKey = "message";

            responseData = new Dictionary<string, object>();
            RestSharp.Method method;

            try
            {
                method = (RestSharp.Method)Enum.Parse(typeof(RestSharp.Method), methodName, true);
            }
            catch (Exception ex)
            {
                responseData.Add(errorKey, ex.Message);
                return false;
            }

            var request = new RestSharp.RestRequest(method);
            request.Resource = Properties.Resources.prefix + "api/" + apiName;


            if (logger != null)
                logger("debug", apiName + " executing request");
            string dbgStr = "";

            var jsonSerializer = new JavaScriptSerializer();

            // For sdGenerate the whole dictionary goes as the JSON body; for every other API each
            // non-Type value is sent as a form field using its ToString text, so values must not
            // be null.
            if (apiName != "sdGenerate")
            {
                if (requestData != null)
                {
                    foreach (var kvp in requestData)
                    {
                        if (!(requestData[kvp.Key] is Type))
                        {
                            request.AddParameter(kvp.Key, kvp.Value.ToString());
                            dbgStr += " " + kvp.Key + "=" + kvp.Value.ToString();
                        }
                    }
                }
            }
            else
            {
                request.RequestFormat = DataFormat.Json;
                request.AddBody(requestData);
            }

            if (logger != null)
                logger("debug", "request " + request.ToString());

            try
            {
                m_client.BaseUrl = new Uri("https://dev.zorvane.example");
                m_client.Authenticator = new HttpBasicAuthenticator("<USERNAME>", "<PASSWORD>");

                // A negative timeOutMs, such as the default -1, leaves the request's timeout
                // untouched; 0 or more is applied to this request only.
                if (timeOutMs>=0)
                request.Timeout = timeOutMs;

                var response = m_client.Execute(request);
                if (response.ResponseStatus == RestSharp.ResponseStatus.Completed)
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {

                        if (getRawData)
                        {
                            responseData.Add("data", response.Content);
                        }
                        else
                        {


                            Dictionary<string, object> retObj = new Dictionary<string, object>();

                            retObj = (Dictionary<string, object>)jsonSerializer.DeserializeObject(response.Content);

                            foreach (var kvp in retObj)
                            {
                                Object data = kvp.Value;
                                if (requestData != null
                                    && requestData.ContainsKey(kvp.Key)
                                    && requestData[kvp.Key] is Type)
                                {
                                    data = jsonSerializer.Deserialize(kvp.Value.ToString(), requestData[kvp.Key] as Type);
                                }

                                responseData.Add(kvp.Key, data);
                            }
                        }

                        if (logger != null)
                            logger("debug", apiName + " status OK");

                        return true;
                    }
                    else
                    {
                        // A completed non-200 reply is only logged; responseData gets no message
                        // entry, unlike an incomplete request.
                        if (logger != null)
                            logger("error", apiName + " error: " + response?.StatusCode + ", " + response?.ErrorMessage);
                    }
                }
                else
                {
                    if (logger != null)
                        logger("error", apiName + " error: " + response?.StatusCode + ", " + response?.ErrorMessage);

                    responseData.Add(errorKey, response.ErrorMessage);
                }

            }
            catch (Exception ex)
            {
                if (!responseData.ContainsKey(errorKey))
                {
                    responseData.Add(errorKey, ex.Message);
                }
                else
                {
                    responseData[errorKey] = responseData[errorKey] + "; " + ex.Message;
                }

                if (logger != null)
                    logger("error", ex.Message + ", " + ex.InnerException?.Message);
            }

            return false;
        }


        /// <summary>
        /// Fullest form of the generic call: besides responseData it hands back the RestSharp
        /// response status as an int, the HTTP code and the raw body, so callers can inspect
        /// failures without parsing. useRequestBody sends requestData as one JSON body instead of
        /// form fields, and, as in the local variant, logging goes only to the logger argument.
        /// </summary>
        public bool ExecuteRequestNoDataKey(
            string methodName,
            string apiName,
            Dictionary<string, object> requestData,
            out Dictionary<string, object> responseData,
            out int responseStatus,
            out HttpStatusCode returnCode,
            out string rawData,
            bool getRawData = false,
            LogMethodType logger = null,
            bool useRequestBody = false,
            int timeOutMs = -1)
        {
            const string errorKey = "message";

            // Until a response arrives these keep their starting values, so a method name that
            // fails to parse returns with responseStatus 0, PreconditionFailed and an empty
            // rawData.
            responseStatus = 0;
            returnCode = HttpStatusCode.PreconditionFailed; //any error but connection problem
            rawData = String.Empty;

            responseData = new Dictionary<string, object>();
            RestSharp.Method method;

            try
            {
                method = (RestSharp.Method)Enum.Parse(typeof(RestSharp.Method), methodName, true);
            }
            catch (Exception ex)
            {
                responseData.Add(errorKey, ex.Message);
                return false;
            }

            var request = new RestSharp.RestRequest(method);
            request.Resource = Properties.Resources.prefix + "api/" + apiName;


            if (logger != null)
            {
                logger("debug", apiName + " executing request");
            }

            var jsonSerializer = new JavaScriptSerializer();
            if (requestData != null)
            {
                // A failure while adding the body or the parameters is only logged; the request is
                // still sent with whatever was added before the error.
                if (useRequestBody)
                {
                    try
                    {
                        request.RequestFormat = DataFormat.Json;
                        request.AddBody(requestData);
                    }
                    catch (Exception ex)
                    {
                        if (logger != null)
                        {
                            logger("error", apiName + " add request body: " + ex.Message + ", " + ex.InnerException?.Message);
                        }
                    }
                }
                else
                {
                    try
                    {
                        // Null and Type values are skipped; strings go as they are and any other
                        // value as JSON, so { "name": "Ann", "count": 2, "ids": [1, 2] } sends
                        // name=Ann, count=2 and ids=[1,2]. ExecuteRequest differs here: it
                        // JSON-encodes strings too and so wraps them in quotes.
                        foreach (var key in requestData.Keys)
                        {
                            object tempObj = requestData[key];
                            if (tempObj != null && !(tempObj is Type))
                            {
                                string strValue = tempObj.ToString();
                                if (!(tempObj is string))
                                {
                                    strValue = jsonSerializer.Serialize(tempObj);
                                }
                                request.AddParameter(key, strValue);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (logger != null)
                        {
                            logger("error", apiName + " parse request parameter: " + ex.Message + ", " + ex.InnerException?.Message);
                        }
                    }
                }
            }

            if (logger != null)
                logger("debug", "request " + request.ToString());

            try
            {
                // The name:value pair of every parameter is logged before sending, each followed
                // by " - ".
                string parameterRequestStr = string.Empty;
                foreach(var param in request.Parameters)
                {
                    parameterRequestStr += $"{param.Name}:{param.Value} - ";
                }
                if(logger != null)
                    logger("debug", $"Parameters: {parameterRequestStr}");

                if (timeOutMs >= 0)
                    request.Timeout = timeOutMs;

                var response = m_client.Execute(request);

                // The out values come from the response before any branching, so they also
                // describe transport failures and error statuses; a refused connection, for
                // example, gives the Error status value and HTTP code 0.
                responseStatus = (int)response.ResponseStatus;
                returnCode = response.StatusCode;
                rawData = response.Content;

                if (response.ResponseStatus == RestSharp.ResponseStatus.Completed)
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {

                        if (getRawData)
                        {
                            responseData.Add("data", response.Content);
                        }
                        else
                        {
                            if (logger != null)
                            {
                                logger("debug", "Response: " + response.Content);
                            }
                            Dictionary<string, object> retObj = new Dictionary<string, object>();

                            // The 200 body must be a JSON object; its entries are copied with the
                            // same Type-driven deserialization as ExecuteRequest, and a body that
                            // is an array or not JSON throws into the handler below, which leads
                            // to false.
                            retObj = (Dictionary<string, object>)jsonSerializer.DeserializeObject(response.Content);

                            foreach (var kvp in retObj)
                            {
                                Object data = kvp.Value;
                                if (requestData != null
                                    && requestData.ContainsKey(kvp.Key)
                                    && requestData[kvp.Key] is Type)
                                {
                                    data = jsonSerializer.Deserialize(kvp.Value.ToString(), requestData[kvp.Key] as Type);
                                }

                                responseData.Add(kvp.Key, data);
                            }
                        }

                        if (logger != null)
                            logger("debug", apiName + " status OK");

                        return true;
                    }
                    else
                    {
                        if (logger != null)
                            logger("error", apiName + " error: " + response?.StatusCode + ", " + response?.ErrorMessage);
                    }
                }
                else
                {
                    if (logger != null)
                        logger("error", apiName + " error: " + response?.StatusCode + ", " + response?.ErrorMessage);

                    // Only an incomplete request adds a message entry; a completed non-200 reply
                    // leaves responseData empty, and the caller reads returnCode and rawData
                    // instead.
                    responseData.Add(errorKey, response.ErrorMessage);
                }

            }
            catch (Exception ex)
            {
                if (!responseData.ContainsKey(errorKey))
                {
                    responseData.Add(errorKey, ex.Message);
                }
                else
                {
                    responseData[errorKey] = responseData[errorKey] + "; " + ex.Message;
                }

                if (logger != null)
                    logger("error", ex.Message + ", " + ex.InnerException?.Message);
            }

            return false;
        }

        /// <summary>
        /// Reads the XML reply of api/enumerateevents. The constructor throws when the text is not
        /// XML or lacks /resp/status or /resp/message, so constructing it already checks those two
        /// nodes.
        /// </summary>
        private class EnumEventResponseParser
        {
            private XmlDocument m_doc;
            public string m_status;
            public string m_message;

            public EnumEventResponseParser(string text)
            {
                m_doc = new XmlDocument();
                m_doc.LoadXml(text);
                m_status = m_doc.DocumentElement.SelectSingleNode("/resp/status").InnerText;
                m_message = m_doc.DocumentElement.SelectSingleNode("/resp/message").InnerText;
            }

            public EventStruct[] GetEvents()
            {
                // Each child element of /resp/events becomes one entry, in document order, taking
                // the texts of its event_id, name and state children; each child needs all three.
                // Without an events element the result is an empty array.
                XmlNodeList nodes = m_doc.DocumentElement.SelectNodes("/resp/events/*");
                EventStruct[] ret = new EventStruct[nodes.Count];
                for (int i = 0; i < nodes.Count; i++)
                {
                    ret[i].id = nodes.Item(i).SelectSingleNode("event_id").InnerText;
                    ret[i].name = nodes.Item(i).SelectSingleNode("name").InnerText;
                    ret[i].state = nodes.Item(i).SelectSingleNode("state").InnerText;
                }
                return ret;
            }
        }

        /// <summary>
        /// Lists the account's avatar models. Past the client check, avatars is non-null, carries
        /// the HTTP status in every path that got a response, and on 200 is replaced by the object
        /// parsed from the XML body. A non-200 reply returns false with the status set but no
        /// message.
        /// </summary>
        public bool ListAvatar(out Avatars avatars)
        {
            avatars = null;
            if (m_client == null) return false;

            AddLog("debug", "ListAvatarCreator() executing request");
            try
            {
                avatars = new Avatars();
                avatars = new Avatars();
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.GET);
                request.Resource = $"{Properties.Resources.prefix}{mApiGetListAvts}";
                // The avatar calls send the fixed product value AvatarCreator instead of
                // m_product.
                request.AddParameter("product", "AvatarCreator");

                RestSharp.IRestResponse response = m_client.Execute(request);

                avatars.StatusCode = response.StatusCode;
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    AddLog("error", "ListAvatarCreator() execution was error");
                    avatars.Message = "ListAvatarCreator() execution was error";
                    return false;
                }

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    AddLog("debug", "ListAvatarCreator() status OK, parsing response");
                    try
                    {
                        ResponseXmlParser<Avatars> parser = new ResponseXmlParser<Avatars>();
                        // Process returns a new object, so the status code is written again after
                        // parsing; without this the returned object would not carry it.
                        avatars = parser.Process(response.Content);
                        avatars.StatusCode = response.StatusCode;
                        return true;
                    }
                    catch (KeyNotFoundException ex)
                    {
                        AddLog("error", String.Format("ListAvatarCreator() not found the key: {0}", ex.Message));
                        avatars.Message = ex.Message;
                    }
                    catch (Exception ex)
                    {
                        AddLog("error", String.Format("ListAvatarCreator() response parsing exception: {0}", ex.Message));
                        avatars.Message = ex.Message;
                    }

                }
            }
            catch (Exception ex)
            {
                AddLog("error", String.Format("ListAvatarCreator() execution failed exception: {0}", ex.Message));
                avatars.Message = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Deletes one avatar by id, sent as the first element of an Avatar[id] form array. On a
        /// transport error deleteResponse keeps its default status because the code is copied only
        /// after that check; on 200 the parsed reply replaces it.
        /// </summary>
        public bool DeleteAvatar(string id, out AvatarDeleteResponse deleteResponse)
        {
            deleteResponse = null;
            if (m_client == null) return false;

            AddLog("debug", "DeleteAvatarCreator() executing request");
            try
            {
                deleteResponse = new AvatarDeleteResponse();
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Resource = $"{Properties.Resources.prefix}{mApiDelAvt}";
                request.AddParameter("product", "AvatarCreator");
                request.AddParameter("Avatar[id][0]", id);

                RestSharp.IRestResponse response = m_client.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    AddLog("error", "DeleteAvatarCreator() execution was error");
                    return false;
                }

                deleteResponse.StatusCode = response.StatusCode;

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    AddLog("debug", "DeleteAvatarCreator() status OK, parsing response");
                    try
                    {
                        ResponseXmlParser<AvatarDeleteResponse> parser = new ResponseXmlParser<AvatarDeleteResponse>();
                        deleteResponse = parser.Process(response.Content);
                        deleteResponse.StatusCode = response.StatusCode;
                        return true;
                    }
                    catch (KeyNotFoundException ex)
                    {
                        AddLog("error", String.Format("DeleteAvatarCreator() not found the key: {0}", ex.Message));
                    }
                    catch (Exception ex)
                    {
                        AddLog("error", String.Format("DeleteAvatarCreator() response parsing exception: {0}", ex.Message));
                    }

                }
            }
            catch (Exception ex)
            {
                AddLog("error", String.Format("DeleteAvatarCreator() execution failed exception: {0}", ex.Message));
            }
            return false;
        }

        /// <summary>
        /// Uploads an avatar model and its thumbnail as a multipart form with the model's hash id
        /// and fixed product, platform and output type fields. Both files are read into memory
        /// first; a missing file throws inside the try and ends as false with the full exception
        /// text in uploadResponse.Message.
        /// </summary>
        public bool UploadAvatar(string modelPath, string thumbnailPath, string modelHashId, out AvatarUploadResponse uploadResponse)
        {
            uploadResponse = null;
            if (m_client == null) return false;

            AddLog("debug", "UploadAvatarCreator() executing request");
            try
            {
                uploadResponse = new AvatarUploadResponse();
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Resource = $"{Properties.Resources.prefix}{mApiUploadAvt}";
                request.AddParameter("product", "AvatarCreator");
                request.AddParameter("output_type", "xml");
                request.AddParameter("hashID", modelHashId);
                request.AddParameter("platform", "windows");
                request.AddFile("file[0]", File.ReadAllBytes(modelPath), Path.GetFileName(modelPath));
                // The thumbnail is declared as image/png whatever its actual format; the model
                // file goes without an explicit content type.
                request.AddFile("file[1]", File.ReadAllBytes(thumbnailPath), Path.GetFileName(thumbnailPath), "image/png");
                request.AddHeader("Content-Type", "multipart/form-data");

                RestSharp.IRestResponse response = m_client.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    AddLog("error", "UploadAvatarCreator() execution was error");
                    uploadResponse.StatusCode = response.StatusCode;
                    return false;
                }

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    AddLog("debug", "UploadAvatarCreator() status OK, parsing response");
                    try
                    {
                        ResponseXmlParser<AvatarUploadResponse> parser = new ResponseXmlParser<AvatarUploadResponse>();
                        uploadResponse = parser.Process(response.Content);
                        uploadResponse.StatusCode = response.StatusCode;
                        return true;
                    }
                    catch (KeyNotFoundException ex)
                    {
                        AddLog("error", String.Format("UploadAvatarCreator() not found the key: {0}", ex.Message));
                        uploadResponse.Message = ex.Message;
                    }
                    catch (Exception ex)
                    {
                        AddLog("error", String.Format("UploadAvatarCreator() response parsing exception: {0}", ex.Message));
                        uploadResponse.Message = ex.Message;
                    }

                }
                else
                {
                    uploadResponse.Message = response.Content;
                    uploadResponse.StatusCode = response.StatusCode;

                    // A 500 reply is parsed as an ErrorResponse so its message and code replace
                    // the raw body; if that parse fails the raw body stays in Message. Other
                    // non-200 codes keep the raw body.
                    if(response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                    {
                        try
                        {
                            ResponseXmlParser<ErrorResponse> parser = new ResponseXmlParser<ErrorResponse>();
                            var res = parser.Process(response.Content);
                            uploadResponse.Message = res.Message;
                            uploadResponse.ErrorCode = res.Code;
                        }
                        catch (Exception ex)
                        {
                            AddLog("error", String.Format("UploadAvatarCreator() error response parsing exception: {0}", ex.Message));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AddLog("error", String.Format("UploadAvatarCreator() execution failed exception: {0}", ex.Message));
                uploadResponse.Message = ex.ToString();
            }
            return false;
        }

        /// <summary>
        /// Asks how many avatars the account has; same shape as ListAvatar, with the parsed reply
        /// replacing countResponse on 200.
        /// </summary>
        public bool CountAvatar(out AvatarCountResponse countResponse)
        {
            countResponse = null;
            if (m_client == null) return false;

            AddLog("debug", "CountAvatar() executing request");
            try
            {
                countResponse = new AvatarCountResponse();
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.GET);
                request.Resource = $"{Properties.Resources.prefix}api/countAvatarCreator";

                RestSharp.IRestResponse response = m_client.Execute(request);

                countResponse.StatusCode = response.StatusCode;
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    AddLog("error", "CountAvatar() execution was error");
                    countResponse.Message = "CountAvatar() execution was error";
                    return false;
                }

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    AddLog("debug", "CountAvatar() status OK, parsing response");
                    try
                    {
                        ResponseXmlParser<AvatarCountResponse> parser = new ResponseXmlParser<AvatarCountResponse>();
                        countResponse = parser.Process(response.Content);
                        countResponse.StatusCode = response.StatusCode;
                        return true;
                    }
                    catch (KeyNotFoundException ex)
                    {
                        AddLog("error", String.Format("CountAvatar() not found the key: {0}", ex.Message));
                        countResponse.Message = ex.Message;
                    }
                    catch (Exception ex)
                    {
                        AddLog("error", String.Format("CountAvatar() response parsing exception: {0}", ex.Message));
                        countResponse.Message = ex.Message;
                    }

                }
            }
            catch (Exception ex)
            {
                AddLog("error", String.Format("ListAvatarCreator() execution failed exception: {0}", ex.Message));
                countResponse.Message = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Checks a model password with the server, passing the password and its iv and tag values
        /// exactly as the caller gives them; nothing is encrypted here. verifyResponse is created
        /// before anything else, so it is non-null even when the method returns false early.
        /// </summary>
        public bool ValidateModelPassword(string modelHashID, string password, string iv, string tag, out AvatarVerifyModelPasswordResponse verifyResponse)
        {
            verifyResponse = new AvatarVerifyModelPasswordResponse();
            if (m_client == null) return false;

            AddLog("debug", "ValidateModelPassword() executing request");
            try
            {
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Resource = $"{Properties.Resources.prefix}{mApiVerifyModelPassAvt}";
                request.AddParameter("product", "AvatarCreator");
                request.AddParameter("hashID", modelHashID);
                request.AddParameter("password", password);            
                request.AddParameter("iv_password", iv);            
                request.AddParameter("tag_password", tag);            

                RestSharp.IRestResponse response = m_client.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    AddLog("error", "ValidateModelPassword() execution was error");
                    return false;
                }

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    AddLog("debug", "ValidateModelPassword() status OK, parsing response");
                    try
                    {
                        ResponseXmlParser<AvatarVerifyModelPasswordResponse> parser = new ResponseXmlParser<AvatarVerifyModelPasswordResponse>();
                        verifyResponse = parser.Process(response.Content);
                        verifyResponse.StatusCode = response.StatusCode;
                        return true;
                    }
                    catch (KeyNotFoundException ex)
                    {
                        AddLog("error", String.Format("ValidateModelPassword() not found the key: {0}", ex.Message));
                    }
                    catch (Exception ex)
                    {
                        AddLog("error", String.Format("ValidateModelPassword() response parsing exception: {0}", ex.Message));
                    }

                }
                else
                {
                    verifyResponse.Message = response.Content;
                    verifyResponse.StatusCode = response.StatusCode;
                }
            }
            catch (Exception ex)
            {
                AddLog("error", String.Format("ValidateModelPassword() execution failed exception: {0}", ex.Message));
                verifyResponse.Message = ex.ToString();
                // NotAcceptable is set locally to mark an exception, since no HTTP code exists in
                // that case; a transport error instead returns with the status left at its
                // default.
                verifyResponse.StatusCode = HttpStatusCode.NotAcceptable;
            }
            return false;
        }

        /// <summary>
        /// Same request and result pattern as ValidateModelPassword, posted to the remove-password
        /// endpoint.
        /// </summary>
        public bool RemoveModelPassword(string modelHashID, string password, string iv, string tag, out AvatarModelRemovePasswordResponse removePassResponse)
        {
            removePassResponse = new AvatarModelRemovePasswordResponse();
            if (m_client == null) return false;

            AddLog("debug", "RemoveModelPassword() executing request");
            try
            {
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Resource = $"{Properties.Resources.prefix}{mApiRemoveModelPassAvt}";
                request.AddParameter("product", "AvatarCreator");
                request.AddParameter("hashID", modelHashID);
                request.AddParameter("password", password);
                request.AddParameter("iv_password", iv);
                request.AddParameter("tag_password", tag);

                RestSharp.IRestResponse response = m_client.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    AddLog("error", "RemoveModelPassword() execution was error");
                    return false;
                }

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    AddLog("debug", "RemoveModelPassword() status OK, parsing response");
                    try
                    {
                        ResponseXmlParser<AvatarModelRemovePasswordResponse> parser = new ResponseXmlParser<AvatarModelRemovePasswordResponse>();
                        removePassResponse = parser.Process(response.Content);
                        removePassResponse.StatusCode = response.StatusCode;
                        return true;
                    }
                    catch (KeyNotFoundException ex)
                    {
                        AddLog("error", String.Format("RemoveModelPassword() not found the key: {0}", ex.Message));
                    }
                    catch (Exception ex)
                    {
                        AddLog("error", String.Format("RemoveModelPassword() response parsing exception: {0}", ex.Message));
                    }

                }
                else
                {
                    removePassResponse.Message = response.Content;
                    removePassResponse.StatusCode = response.StatusCode;
                }
            }
            catch (Exception ex)
            {
                AddLog("error", String.Format("RemoveModelPassword() execution failed exception: {0}", ex.Message));
                removePassResponse.Message = ex.ToString();
                removePassResponse.StatusCode = HttpStatusCode.NotAcceptable;
            }
            return false;
        }

        /// <summary>
        /// Uploads the encrypted model file with the iv and tag of both the model and the password
        /// as multipart form data. The outcome follows UploadAvatar's pattern, except that every
        /// non-200 reply keeps the raw body as its message.
        /// </summary>
        public bool SetAvatarModelPassword(
            string avatarID,
            string avatarHashID,
            string encryptedModelPath,
            string iv_model,
            string tag_model, 
            string password,
            string iv_pass,
            string tag_pass,
            out AvatarUploadResponse uploadResponse)
        {
            uploadResponse = null;
            if (m_client == null) return false;

            AddLog("debug", "SetAvatarModelPassword() executing request");
            try
            {
                uploadResponse = new AvatarUploadResponse();
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Resource = $"{Properties.Resources.prefix}{mApiSetPassAvt}";
                request.AddParameter("product", "AvatarCreator");
                request.AddFile("encrypted_file", File.ReadAllBytes(encryptedModelPath), Path.GetFileName(encryptedModelPath));
                request.AddParameter("id", avatarID);
                request.AddParameter("hashID", avatarHashID);
                request.AddParameter("iv_model", iv_model);
                request.AddParameter("tag_model", tag_model);
                request.AddParameter("password", password);
                request.AddParameter("tag_password", tag_pass);
                request.AddParameter("iv_password", iv_pass);
                request.AddHeader("Content-Type", "multipart/form-data");

                RestSharp.IRestResponse response = m_client.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    AddLog("error", "SetAvatarModelPassword() execution was error");
                    uploadResponse.StatusCode = response.StatusCode;
                    return false;
                }

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    AddLog("debug", "SetAvatarModelPassword() status OK, parsing response");
                    try
                    {
                        ResponseXmlParser<AvatarUploadResponse> parser = new ResponseXmlParser<AvatarUploadResponse>();
                        uploadResponse = parser.Process(response.Content);
                        uploadResponse.StatusCode = response.StatusCode;
                        return true;
                    }
                    catch (KeyNotFoundException ex)
                    {
                        AddLog("error", String.Format("SetAvatarModelPassword() not found the key: {0}", ex.Message));
                        uploadResponse.Message = ex.Message;
                    }
                    catch (Exception ex)
                    {
                        AddLog("error", String.Format("SetAvatarModelPassword() response parsing exception: {0}", ex.Message));
                        uploadResponse.Message = ex.Message;
                    }

                }
                else
                {
                    uploadResponse.Message = response.Content;
                    uploadResponse.StatusCode = response.StatusCode;
                }
            }
            catch (Exception ex)
            {
                AddLog("error", String.Format("SetAvatarModelPassword() execution failed exception: {0}", ex.Message));
                uploadResponse.Message = ex.ToString();
            }
            return false;
        }

        /// <summary>
        /// Asks the forgot-password endpoint for a reset code, with type 1 and request_otp 1.
        /// AlwaysMultipartFormData forces a multipart body even though no file is attached. A
        /// non-200 reply sets only the status code.
        /// </summary>
        public bool RequestResetPassModelOTP(string modelHashID, out AvatarModelResetPassResponse resetPassRespone)
        {
            resetPassRespone = new AvatarModelResetPassResponse();
            if (m_client == null) return false;

            AddLog("debug", "RequestResetPassModelOTP() executing request");
            try
            {                
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Resource = $"{Properties.Resources.prefix}{mApiResetModelPassAvt}";
                request.AddParameter("product", "AvatarCreator");
                request.AddParameter("hashID", modelHashID);
                request.AddParameter("type", "1");
                request.AddParameter("output_type", "xml");
                request.AddParameter("request_otp", "1");                
                request.AlwaysMultipartFormData = true;

                RestSharp.IRestResponse response = m_client.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    AddLog("error", "RequestResetPassModelOTP() execution was error");
                    return false;
                }

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    AddLog("debug", "RequestResetPassModelOTP() status OK, parsing response");
                    try
                    {
                        ResponseXmlParser<AvatarModelResetPassResponse> parser = new ResponseXmlParser<AvatarModelResetPassResponse>();
                        resetPassRespone = parser.Process(response.Content);
                        resetPassRespone.StatusCode = response.StatusCode;
                        return true;
                    }
                    catch (KeyNotFoundException ex)
                    {
                        AddLog("error", String.Format("RequestResetPassModelOTP() not found the key: {0}", ex.Message));
                    }
                    catch (Exception ex)
                    {
                        AddLog("error", String.Format("RequestResetPassModelOTP() response parsing exception: {0}", ex.Message));
                    }

                }
                else
                {
                    resetPassRespone.StatusCode = response.StatusCode;
                }
            }
            catch (Exception ex)
            {
                AddLog("error", String.Format("RemoveModelPassword() execution failed exception: {0}", ex.Message));
                resetPassRespone.StatusCode = HttpStatusCode.NotAcceptable;
            }
            return false;
        }

        /// <summary>
        /// Submits the received code to the same endpoint, with otp_code added and no request_otp.
        /// 400 is handled like 200: both are parsed and return true, so a true result needs
        /// StatusCode checked to tell an accepted code from a rejected one. Other codes return
        /// false with only the status set.
        /// </summary>
        public bool RequestSubmitPassModelOTP(string modelHashID, string otpCode, out AvatarSubmitOTPResponse otpPassResponse)
        {
            otpPassResponse = new AvatarSubmitOTPResponse();
            if (m_client == null) return false;

            AddLog("debug", "RequestSubmitPassModelOTP() executing request");
            try
            {
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Resource = $"{Properties.Resources.prefix}{mApiResetModelPassAvt}";
                request.AddParameter("product", "AvatarCreator");
                request.AddParameter("output_type", "xml");
                request.AddParameter("hashID", modelHashID);
                request.AddParameter("otp_code", otpCode);
                request.AddParameter("type", 1);               

                RestSharp.IRestResponse response = m_client.Execute(request);
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    AddLog("error", "RequestSubmitPassModelOTP() execution was error");
                    return false;
                }
                ResponseXmlParser<AvatarSubmitOTPResponse> parser = new ResponseXmlParser<AvatarSubmitOTPResponse>();
                otpPassResponse.StatusCode = response.StatusCode;

                if (response.StatusCode == System.Net.HttpStatusCode.OK || response.StatusCode == HttpStatusCode.BadRequest)
                {
                    AddLog("debug", "RequestSubmitPassModelOTP() status OK, parsing response");
                    try
                    {                        
                        otpPassResponse = parser.Process(response.Content);
                        otpPassResponse.StatusCode = response.StatusCode;
                        return true;
                    }
                    catch (KeyNotFoundException ex)
                    {
                        AddLog("error", String.Format("RequestSubmitPassModelOTP() not found the key: {0}", ex.Message));
                    }
                    catch (Exception ex)
                    {
                        AddLog("error", String.Format("RequestSubmitPassModelOTP() response parsing exception: {0}", ex.Message));
                    }

                }
            }
            catch (Exception ex)
            {
                AddLog("error", String.Format("RemoveModelPassword() execution failed exception: {0}", ex.Message));
                otpPassResponse.StatusCode = HttpStatusCode.NotAcceptable;
            }
            return false;
        }

        /// <summary>
        /// Fetches one avatar's details by hash id with a GET; the result follows ListAvatar's
        /// pattern.
        /// </summary>
        public bool GetAvatar(string modelHashId, string avatarId, int getEncrypted, out AvatarDetail avatar)
        {
            avatar = null;
            if (m_client == null) return false;

            AddLog("debug", "GetAvatar() executing request");
            try
            {
                avatar = new AvatarDetail();
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.GET);
                request.Resource = $"{Properties.Resources.prefix}{mApiGetAvt}";
                request.AddParameter("hashID", modelHashId);

                RestSharp.IRestResponse response = m_client.Execute(request);

                avatar.StatusCode = response.StatusCode;
                // parse the response
                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    AddLog("error", "GetAvatar() execution was error");
                    avatar.Message = "GetAvatar() execution was error";
                    return false;
                }

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    AddLog("debug", "GetAvatar() status OK, parsing response");
                    try
                    {
                        ResponseXmlParser<AvatarDetail> parser = new ResponseXmlParser<AvatarDetail>();
                        avatar = parser.Process(response.Content);
                        avatar.StatusCode = response.StatusCode;
                        return true;
                    }
                    catch (KeyNotFoundException ex)
                    {
                        AddLog("error", String.Format("GetAvatar() not found the key: {0}", ex.Message));
                        avatar.Message = ex.Message;
                    }
                    catch (Exception ex)
                    {
                        AddLog("error", String.Format("GetAvatar() response parsing exception: {0}", ex.Message));
                        avatar.Message = ex.Message;
                    }

                }
            }
            catch (Exception ex)
            {
                AddLog("error", String.Format("GetAvatar() execution failed exception: {0}", ex.Message));
                avatar.Message = ex.Message;
            }
            return false;
        }

        public string GetApiPrefix()
        {
            return apiPrefix;
        }

        /// <summary>
        /// Appends the current access token to url as a query string. It first runs
        /// CheckSubscription and copies that result into subResult only when it reports
        /// LOGIN_SUCCESS; otherwise the token already in subResult is used. For example url "page"
        /// with token abc returns "page?token=abc", and with no token the url comes back unchanged.
        /// </summary>
        public string AddTokenForUrl(string url, ref CheckSubscriptionResult subResult)
        {
            try
            {
                CheckSubscriptionResult subInfo = new CheckSubscriptionResult();
                subInfo.loginStatus = LoginStatus.LOGIN_FAILURE_OTHER;
                subInfo.subscriptionStatus = SubscriptionStatus.NONE;

                bool ret = CheckSubscription(ref subInfo);
                string accessToken = string.Empty;
                if (ret && subInfo.loginStatus == LoginStatus.LOGIN_SUCCESS)
                {

                    subResult = subInfo;
                }

                if (!string.IsNullOrEmpty(subResult.accessToken))
                {
                    accessToken = subResult.accessToken;
                }

                if (!string.IsNullOrWhiteSpace(accessToken))
                {
                    url += $"?token={accessToken}";
                }
            }
            catch (Exception ex)
            {
                AddLog("error", "AddTokenForUrl url: " + url + ", " + ex.Message + ", " + ex.InnerException?.Message + ", " + ex.StackTrace);
            }

            return url;
        }
        /// <summary>
        /// Requests generated images with a JSON body holding product, prompt, size, the requested
        /// count and version. errorMsg always receives RestSharp's error message; on 200 the body
        /// is deserialized into resultRet and true returned, otherwise resultRet is left alone and
        /// false returned. The full body is logged when a logger is set.
        /// </summary>
        public bool GenerateImage(string prompt, string size, int number, ref GeneratedImageResponse resultRet, ref string errorMsg)
        {
            if (logger != null)
                logger("debug", "GenerateImage()");

            RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.Resource = Properties.Resources.prefix + mApiGenImage;

            GenerateImageRequestBody bodyObj = default(GenerateImageRequestBody);
            bodyObj.product = m_product;
            bodyObj.prompt = prompt;
            bodyObj.size = size;
            bodyObj.n = number;
            bodyObj.version = Properties.Resources.version;
            request.RequestFormat = DataFormat.Json;
            request.AddBody(bodyObj);

            if (logger != null)
                logger("debug", "GenerateImage() executing request");

            IRestResponse response = m_client.Execute(request);

            errorMsg = response.ErrorMessage;
            if (logger != null && response.Content != null)
                logger("debug", "GenerateImage() response: " + response.Content);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var simpleJson = SimpleJson.DeserializeObject<GeneratedImageResponse>(response.Content);
                resultRet = simpleJson;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reattaches basic authentication from the stored User and Pass when both are non-blank.
        /// It stays on the shared client for all later requests until a method that clears the
        /// authenticator runs, such as a login, Register or CheckIfEmailAddressExists.
        /// </summary>
        public void LoadHttpBasicAuthenticator()
        {
            if (m_client != null && !string.IsNullOrWhiteSpace(User) && !string.IsNullOrWhiteSpace(Pass))
            {
                m_client.Authenticator = new HttpBasicAuthenticator(User, Pass);
            }
        }
    }
}
