/*
 * Implements IRalbeRex without any network traffic, returning fixed answers so the rest of the
 * program can run offline. A login with the fixed test credentials sets m_loggedIn, and that flag
 * gates the upload and cancel calls and the friendly user name. UploadMedia stores the caller's
 * callback in a static field and starts a background thread running
 * UploadThreadExample.ThreadProc. That thread reports progress in ten one-second steps and hands
 * over a result URL at the end. CancelUpload aborts and joins the thread, IsUploadingData reads
 * whether it is still alive, and most other members leave their outputs empty and return false or
 * do nothing.
 */
using System;
using System.Threading;
using RestSharp;
using System.Windows;
using System.Net;
using Amazon.S3;
using Amazon.S3.Model;
using System.Collections.Generic;

namespace RalbeRex
{
    /// <summary>
    /// Background routine for the simulated upload.
    /// </summary>
    public class UploadThreadExample
    {
        /// <summary>
        /// Static, so every CloudMock instance shares it; starting a second upload replaces the
        /// callback that an already running thread will call.
        /// </summary>
        public static UploadCallbackType uploadCallback;

        /// <summary>
        /// Runs ten rounds of one second each, reporting 10, 20 and so on up to 100, always with
        /// the success flag true. The third argument stays null until the tenth round, which passes
        /// a fixed URL as the finished result. uploadCallback must be set before the thread starts.
        /// </summary>
        public static void ThreadProc()
        {
            for (int i = 1; i <= 10; i++) 
            {
                Thread.Sleep(1000);
                Console.Write("CloudMock: Upload progress " + (i * 10) + "/100\n");
                if (i == 10) {
                    string theUrl = "http://www.asdf.com/";
                    uploadCallback.Invoke(true, i*10, theUrl);
                } else {
                    // arg 3 is "null" for not-completed uploads
                    uploadCallback.Invoke(true, i*10, null);
                }
            }
        }
    }

    public class CloudMock : IRalbeRex
    {
        /// <summary>
        /// True from a successful login until Logout; only the login methods set it.
        /// </summary>
        bool m_loggedIn;
        /// <summary>
        /// The last upload thread started. It is kept after the thread ends, so IsUploadingData
        /// tests IsAlive and not just null.
        /// </summary>
        Thread m_uploadThread;

        public CloudMock()
        {
            m_loggedIn = false;
            m_uploadThread = null;
        }

        public void SetProductName(string product)
        {
        }

        public void SetLanguageName(string language)
        {
            // not implemented
        }

        public void SetApiPrefix(string prefix)
        {
            // not implemented
        }

        public void SetLoginApiVersion(LoginApiVersion version)
        {
            // not implemented
        }

        public void FeedbackRequest(FeedbackStruct feedback)
        {
            // not implemented
        }

        /// <summary>
        /// Always reports an upgrade, as a fixed HTML fragment containing a link.
        /// </summary>
        public string IsUpgradeAvailable()
        {
            return "Upgrade available <a href=\"http://vendor.example/\">here</a>";
        }

        /// <summary>
        /// Accepts every event and sends nothing.
        /// </summary>
        public bool PostEvent(string eventName, string uuid)
        {
            return true;
        }

        public void PostEvent(string EventName, Dictionary<string, string> EventProperties = null)
        {
            
        }

        /// <summary>
        /// Reports failure and leaves result unchanged.
        /// </summary>
        public bool CheckSubscription(ref CheckSubscriptionResult result)
        {
            return false;
        }

        /// <summary>
        /// Token and cookie logins never succeed. They return false with a fresh LoginResult and
        /// null messages, and leave m_loggedIn untouched.
        /// </summary>
        public bool TokenLogin(string uuid, string token, out LoginResult result, out string errMsg, out string accountErrorDesc)
        {
            result = new LoginResult();
            errMsg = null;
            accountErrorDesc = null;
            return false;
        }

        public bool CookieLogin(string uuid, string cookie, out LoginResult result, out string errMsg, out string accountErrorDesc)
        {
            result = new LoginResult();
            errMsg = null;
            accountErrorDesc = null;
            return false;
        }

        /// <summary>
        /// Only the username test with the password password logs in, and that account gets a paid
        /// producer subscription; any other pair yields a failure status with an Unauthorized
        /// message. The return value is always true, meaning only that the call completed, so
        /// callers must read result.loginStatus for the outcome. A null username throws, as does a
        /// null password when the username is test.
        /// </summary>
        public bool Login(string uuid, string username, string password, out LoginResult result, out string errMsg, out string accountErrorDesc, string steamUserID, string steamAppID)
        {
            result = new LoginResult();
            errMsg = null;
            accountErrorDesc = null;
            if(username.Equals("test") && password.Equals("password")) {
                m_loggedIn = true;
                result.loginStatus = LoginStatus.LOGIN_SUCCESS;
                result.subscriptionStatus = SubscriptionStatus.PRODUCER_PAID;
            } else {
                result.loginStatus = LoginStatus.LOGIN_FAILURE;
                errMsg = "Unauthorized";
            }
            return true;
        }

        /// <summary>
        /// Applies the same fixed check and results as Login.
        /// </summary>
        public bool TwitchLogin(string uuid, string username, string password, out LoginResult result, out string errMsg, out string accountErrorDesc, string steamUserID, string steamAppID)
        {
            result = new LoginResult();
            errMsg = null;
            accountErrorDesc = null;
            if (username.Equals("test") && password.Equals("password"))
            {
                m_loggedIn = true;
                result.loginStatus = LoginStatus.LOGIN_SUCCESS;
                result.subscriptionStatus = SubscriptionStatus.PRODUCER_PAID;
            }
            else
            {
                result.loginStatus = LoginStatus.LOGIN_FAILURE;
                errMsg = "Unauthorized";
            }
            return true;
        }
        /// <summary>
        /// Applies the same fixed check as Login and ignores authToken.
        /// </summary>
        public bool AzureLogin(string uuid, string username, string password, string authToken, out LoginResult result, out string errMsg, out string accountErrorDesc, string steamUserID, string steamAppID)
        {
            result = new LoginResult();
            errMsg = null;
            accountErrorDesc = null;
            if(username.Equals("test") && password.Equals("password")) {
                m_loggedIn = true;
                result.loginStatus = LoginStatus.LOGIN_SUCCESS;
                result.subscriptionStatus = SubscriptionStatus.PRODUCER_PAID;
            } else {
                result.loginStatus = LoginStatus.LOGIN_FAILURE;
                errMsg = "Unauthorized";
            }
            return true;
        }

        public void SetUser(string user)
        {
            // not implemented
        }

        /// <summary>
        /// Reports a completed registration with an empty result and no error, and stores nothing.
        /// </summary>
        public bool Register(string uuid, string firstName, string lastName, string username, string password, string passwordRepeat, AccountType accountType, out RegisterResult result, out string error)
        {
            result = new RegisterResult();
            error = null;
            return true;
        }

        /// <summary>
        /// Clears the login flag and always returns true, even when no one was logged in.
        /// </summary>
        public bool Logout()
        {
            if (m_loggedIn) {
                m_loggedIn = false;
            }
            return true;
        }

        /// <summary>
        /// Does nothing, so every ref argument keeps the value the caller passed in.
        /// </summary>
        public void Heartbeat(string uuid, string username, string lang, ref bool force_logout, ref string message, ref SubscriptionStatus subscription, ref DateTime? subscriptionExpiration, ref SubscriptionStatus avatarCreatorSubscription, ref int imageGenLimit, ref int imageGenRemaining, string steamUserID, string steamAppID) { }

        /// <summary>
        /// Returns a fixed display name while logged in and null otherwise.
        /// </summary>
        public string GetFriendlyUsername()
        {
            if(m_loggedIn) {
                return "Test User";
            }
            return null;
        }
        
        /// <summary>
        /// True while the fake upload thread is running.
        /// </summary>
        public bool IsUploadingData( )
        {
            return m_uploadThread != null && m_uploadThread.IsAlive;
        }

        /// <summary>
        /// Accepts no loggers and always returns false.
        /// </summary>
        public bool RegisterLogger(LogMethodType logger)
        {
            return false;
        }

        /// <summary>
        /// Succeeds only while logged in; it never reads the file or invokes the callback.
        /// </summary>
        public bool UploadMetadata(string metadataFilename, UploadCallbackType cb, UploadPerm perm)
        {
            if (!m_loggedIn) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fails without a login. Otherwise it starts the simulated upload and returns at once, and
        /// progress arrives later on the background thread through cb.
        /// </summary>
        public bool UploadMedia(string metadataFilename, UploadCallbackType cb, UploadPerm perm)
        {
            if (!m_loggedIn) {
                return false;
            }
            // Must be assigned before Start, because ThreadProc reads this static field on its
            // first callback.
            UploadThreadExample.uploadCallback = cb;
            m_uploadThread = new Thread(new ThreadStart(UploadThreadExample.ThreadProc));
            m_uploadThread.Start();
            return true;
        }

        /// <summary>
        /// Returns false without a login, and true if no upload was ever started. Otherwise Abort
        /// raises ThreadAbortException in the upload thread and Join waits until that thread has
        /// ended, so no further callbacks come from it once this returns.
        /// </summary>
        public bool CancelUpload()
        {
            if (!m_loggedIn) {
                return false;
            }
            if(m_uploadThread == null) {
                return true;
            }
            m_uploadThread.Abort();
            m_uploadThread.Join();
            return true;
        }

        /// <summary>
        /// Always succeeds with two fixed events, one pending and one in progress.
        /// </summary>
        public bool EnumerateEvents(ref string message, out EventStruct[] events) 
        {
            message = "Mock return true";
            events = new EventStruct[2];
            events[0] = new EventStruct
            {
                id = "EventId1",
                name = "Event Name 1",
                state = "pending"
            }; 
            events[1] = new EventStruct
            {
                id = "EventId2",
                name = "Event Name 2",
                state = "in_progress"
            };
            return true;
        }

        /// <summary>
        /// Echoes the requested event id back and fills the stream fields with fixed values.
        /// </summary>
        public bool StartEvent(string reqEventId, ref string message, ref string url, ref string retEventId, ref string chat, ref string streamServer, ref string streamApp)
        {
            message = "Mock return true";
            url = "rtmp://192.168.50.134/mock_url";
            retEventId = reqEventId;
            chat = "chat.vendor.example";
            streamServer = "live.vendor.example";
            streamApp = "partyline";
            return true;
        }

        /// <summary>
        /// Accepts any stop request.
        /// </summary>
        public bool StopEvent(string id, string perfMetadata, ref string message)
        {
            message = "Mock return true";
            return true;
        }

        public string GetVivuCookie()
        {
            return null;
        }

        /// <summary>
        /// Returns true but leaves every ref argument as it was passed.
        /// </summary>
        public bool GetVivuCredentials(ref string user, ref string password, ref LiveResult result)
        {
            return true;
        }

        public string CreateLiveVivuEvent(string name, string description)
        {
            return null;
        }

        /// <summary>
        /// Both URL properties always read as empty strings.
        /// </summary>
        public string SharedVideoURL {
            get { return String.Empty; }
        }

        public string Url { 
            get { return String.Empty; }
        }

        public bool InviteUser(string email, string streamId)
        {
            return false;
        }

        /// <summary>
        /// Always returns RESULT_FAILURE.
        /// </summary>
        public ApiResult IsAccountActivated()
        {
            return ApiResult.RESULT_FAILURE;
        }

        /// <summary>
        /// Reports that the check failed, with an empty result.
        /// </summary>
        public bool CheckIfEmailAddressExists(string email, CallerAuthentication auth, out EmailExistsResult result)
        {
            result = new EmailExistsResult();
            return false;
        }
        public string GetAutoLoginToken()
        {
            return String.Empty;
        }

        public string GetMyVideosUrlWithAutoLogin()
        {
            return String.Empty;
        }
        /// <summary>
        /// The send and report calls all return false without sending anything.
        /// </summary>
        public bool SendEmail(ref SendEmailResult result, string recipients, string emailTitle, string emailContent, Dictionary<string, string> attachments)
        {
            return false;
        }

        public bool SendReport(ref SendEmailResult result, String topic, String product, String platform, String recipients, String emailTitle, String emailContent, Dictionary<String, String> attachments)
        {
            return false;
        }

        public bool SendReport(ref SendEmailResult result, String topic, String product, String platform, String recipients, String emailTitle, String emailContent, Dictionary<String, String> attachments, string case_support)
        {
            return false;
        }

        /// <summary>
        /// No settings are stored. A read returns false with value false, and a write returns
        /// false.
        /// </summary>
        public bool GetUserSetting(string property, out bool value)
        {
            value = false;
            return false;
        }

        public bool SetUserSetting(string property, bool newValue)
        {
            return false;
        }

        /// <summary>
        /// Unsplash queries and usage notices fail without making any request.
        /// </summary>
        public bool QueryUnsplashImages(string query, int page, int per_page, ref object items)
        {
            return false;
        }

        public bool NotifyUnsplashImageUsed(string photo_id)
        {
            return false;
        }

        public bool GetListCaseSupport(string email, ref object items)
        {
            return false;
        }
        
        public string GetLastVersionYoutubedl(string LastVersionLink)
        {
            return string.Empty;
        }
        /// <summary>
        /// The generic request helpers all fail with null response data. ExecuteRequestNoDataKey
        /// also returns status 0, PreconditionFailed as the HTTP code and empty raw data, so
        /// callers that branch on the code see a non-OK reply.
        /// </summary>
        public bool ExecuteRequest(string methodName, string apiName, Dictionary<string, object> requestData, out Dictionary<string, object> responseData)
        {
            responseData = null;
            return false;
        }

        public bool ExecuteRequestNoDataKey(string methodName, string apiName, Dictionary<string, object> requestData, out Dictionary<string, object> responseData, out int responseStatus, out HttpStatusCode returnCode, out string rawData, bool getRawData = false, LogMethodType logger = null, bool useRequestBody = false, int timeOutMs = -1)
        {
            responseStatus = 0;
            returnCode = HttpStatusCode.PreconditionFailed;
            rawData = String.Empty;
            responseData = null;
            return false;
        }

        public bool ExecuteRequestNoDataKeyLocal(string methodName, string apiName, Dictionary<string, object> requestData, out Dictionary<string, object> responseData, bool getRawData = false, LogMethodType logger = null, bool useRequestBody = false, int timeOutMs = -1)
        {
            responseData = null;
            return false;
        }

        /// <summary>
        /// The avatar calls here all return false and set their reply object to null, so callers
        /// must check the return value before reading the reply.
        /// </summary>
        public bool ListAvatar(out Avatars avatars)
        {
            avatars = null;
            return false;
        }

        public bool DeleteAvatar(String id, out AvatarDeleteResponse response)
        {
            response = null;
            return false;
        }

        /// <summary>
        /// Shorter overload that passes a null expiry, zero image counts and empty Steam ids to the
        /// full overload. Because that overload does nothing, the caller's ref values are left as
        /// they were.
        /// </summary>
        public void Heartbeat(string uuid, string username, string lang, ref bool force_logout, ref string message, ref SubscriptionStatus subscription, ref SubscriptionStatus avatarCreatorSubscription)
        {
            DateTime? subscriptionExpiration = null;
            int imageGenLimit = 0, imageGenRemaining = 0;
            Heartbeat(uuid, username, lang, ref force_logout, ref message, ref subscription, ref subscriptionExpiration, ref avatarCreatorSubscription, ref imageGenLimit, ref imageGenRemaining, string.Empty, string.Empty);
        }

        public bool UploadAvatar(String modelPath, string thumbnailPath, string modelHashId, out AvatarUploadResponse response)
        {
            response = null;
            return false;
        }

        public bool CountAvatar(out AvatarCountResponse response)
        {
            response = null;
            return false;
        }

        public bool ValidateModelPassword(string modelHashID, string password, string iv, string tag, out AvatarVerifyModelPasswordResponse verifyResponse)
        {
            verifyResponse = null;
            return false;
        }
        public bool RemoveModelPassword(string modelHashID, string password, string iv, string tag, out AvatarModelRemovePasswordResponse removePassResponse)
        {
            removePassResponse = null;
            return false;
        }

        public bool SetAvatarModelPassword(string avatarID, string avatarHashID, string encryptedModelPath, string iv_model, string tag_model, string password, string iv_pass, string tag_pass, out AvatarUploadResponse uploadResponse)
        {
            uploadResponse = null;
            return false;
        }

        public bool RequestResetPassModelOTP(string modelHashID, out AvatarModelResetPassResponse resetPassRespone)
        {
            resetPassRespone = null;
            return false;
        }

        public bool RequestSubmitPassModelOTP(string modelHashID, string otpCode, out AvatarSubmitOTPResponse otpPassResponse)
        {
            otpPassResponse = null;
            return false;
        }

        public bool GetAvatar(string modelHashId, string avatarId, int getEncrypted, out AvatarDetail avatar)
        {
            avatar = null;
            return false;
        }
        public string GetApiPrefix()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns the URL unchanged, without adding a token.
        /// </summary>
        public string AddTokenForUrl(string url, ref CheckSubscriptionResult subResult)
        {
            return url;
        }

        /// <summary>
        /// Returns true without generating anything, leaving result and errorMsg as they were
        /// passed.
        /// </summary>
        public bool GenerateImage(string prompt, string size, int number, ref GeneratedImageResponse result, ref string errorMsg)
        {
            return true;
        }

        public void LoadHttpBasicAuthenticator()
        {
        }
    }
}
