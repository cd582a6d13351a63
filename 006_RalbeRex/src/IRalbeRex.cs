/*
 * Declares the client contract for a remote service: configuration setters, several login
 * variants, registration, heartbeat, event posting, uploads, live events, email and report
 * sending, user settings, generic request execution and avatar model management. Most operations
 * return bool and hand data back through out or ref parameters, filling the structs and enums
 * declared beside it, such as LoginResult, CheckSubscriptionResult, SendEmailResult and
 * LiveResult. A few calls return String, void or ApiResult instead. The interface holds no state
 * itself; any state shared between calls lives in the implementing class.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace RalbeRex
{
    public interface IRalbeRex
    {
        /// Set the product name configured when creating this instance.
        void SetProductName(String product);

         // Set the language name configured when creating this instance.
        void SetLanguageName(String language);

        /// Set the api prefix configured when creating this instance
        void SetApiPrefix(String prefix);

        /// Set the api version configured when creating this instance
        void SetLoginApiVersion(LoginApiVersion version);

        /// <summary>
        /// The struct is copied on the call, but its Products array is still shared with the caller
        /// by reference.
        /// </summary>
        void FeedbackRequest(FeedbackStruct feedback);

        /// <summary>
        /// Answers with a string rather than a bool; the interface fixes no format for it.
        /// </summary>
        string IsUpgradeAvailable();

        /// <summary>
        /// A bare null as the second argument matches both this overload and the dictionary one, so
        /// callers cast the null to pick one.
        /// </summary>
        bool PostEvent(String eventName, String uuid);
        
        /// <summary>
        /// Upload a custom event to all the services integrated, this functions receives a Dictionary as a param.
        /// by default all requests will include the product name and operating system
        /// so if it is not specified it will not be included since it's already included.
        /// </summary>
        /// <param name="EventName">Event to track, can be empty</param>
        /// <param name="EventProperties">Properties to track, can be empty</param>
        void PostEvent(String EventName, Dictionary<String, String> EventProperties = null);

        /// <summary>
        /// Passed by ref, so the caller supplies an initialised struct and reads the fields back;
        /// AddTokenForUrl takes the same struct the same way.
        /// </summary>
        bool CheckSubscription(
            ref CheckSubscriptionResult result
        );

        /// <summary>
        /// C# requires every out value to be assigned before a normal return, even on failure, so
        /// errMsg and accountErrorDesc can be read whichever bool comes back.
        /// </summary>
        bool Login(
            String uuid,
            String username,
            String password,
            out LoginResult result,
            out String errMsg,
            out String accountErrorDesc,
            String steamUserID = "",
            String steamAppID = ""
        );

        /// <summary>
        /// Takes exactly the same parameter list as Login.
        /// </summary>
        bool TwitchLogin(
            String uuid,
            String username,
            String password,
            out LoginResult result,
            out String errMsg,
            out String accountErrorDesc,
            String steamUserID = "",
            String steamAppID = ""
            );

        /// <summary>
        /// Like Login, with an extra authToken placed before the out parameters.
        /// </summary>
        bool AzureLogin(
            String uuid,
            String username,
            String password,
            String authToken,
            out LoginResult result,
            out String errMsg,
            out String accountErrorDesc,
            String steamUserID = "",
            String steamAppID = ""
        );

        void SetUser(String user);

        /// <summary>
        /// Takes a token in place of username and password, and has no steam parameters.
        /// </summary>
        bool TokenLogin(
        String uuid,
        String token,
        out LoginResult result,
        out String errMsg,
        out String accountErrorDesc
        );

        /// <summary>
        /// Same shape as TokenLogin, with a cookie string in place of the token.
        /// </summary>
        bool CookieLogin(
            String uuid,
            String cookie,
            out LoginResult result,
            out String errMsg,
            out String accountErrorDesc
            );

        /// <summary>
        /// AccountType aliases such as Google and ACCOUNT_GOOGLE share one value, so either
        /// spelling passes the same number.
        /// </summary>
        bool Register(
            String uuid,
            String firstName,
            String lastName,
            String username,
            String password,
            String passwordRepeat,
            AccountType accountType,
            out RegisterResult result,
            out String error
        );

        bool Logout();

        /// <summary>
        /// Every state argument is ref, so each variable must be initialised before the call and
        /// holds the updated value afterwards; subscriptionExpiration is nullable and can carry no
        /// date.
        /// </summary>
        void Heartbeat(
            String uuid,
            String username,
            String lang,
            ref bool force_logout,
            ref String message,
            ref SubscriptionStatus subscription,
            ref DateTime? subscriptionExpiration,
            ref SubscriptionStatus avatarCreatorSubscription,
            ref Int32 imageGenLimit,
            ref Int32 imageGenRemaining,
            String steamUserID = "",
            String steamAppID = ""
        );

        String GetFriendlyUsername();

        /// <summary>
        /// Get-only through the interface: callers can read these two URLs but cannot assign them.
        /// </summary>
        String SharedVideoURL { get; }
        String Url { get; }

        bool IsUploadingData();
        /// <summary>
        /// Takes a LogMethodType delegate, which receives a severity string and a message.
        /// </summary>
        bool RegisterLogger(LogMethodType logger);
        /// <summary>
        /// Both upload calls take a filename, an UploadCallbackType callback that receives success,
        /// an integer progress and error text, and an UploadPerm visibility.
        /// </summary>
        bool UploadMetadata(String metadataFilename, UploadCallbackType cb, UploadPerm perm);
        bool UploadMedia(String metadataFilename, UploadCallbackType cb, UploadPerm perm);
        bool CancelUpload();
        /// <summary>
        /// events is out and is therefore assigned on return; message is ref and so starts from the
        /// caller's value.
        /// </summary>
        bool EnumerateEvents(ref String message, out EventStruct[] events);
        /// <summary>
        /// reqEventId goes in; url, retEventId, chat, streamServer and streamApp come back through
        /// ref strings that the caller must initialise.
        /// </summary>
        bool StartEvent(String reqEventId,
                        ref String message,
                        ref String url,
                        ref String retEventId,
                        ref String chat,
                        ref String streamServer,
                        ref String streamApp);
        bool StopEvent(String id,
                       String perfMetadata,
                       ref String message);
        bool InviteUser(String email, String streamId);
        /// <summary>
        /// Returns ApiResult, so a network failure can be told apart from other failures.
        /// </summary>
        ApiResult IsAccountActivated();

        /// <summary>
        /// Caller credentials travel in CallerAuthentication; the answer comes back in an out
        /// EmailExistsResult.
        /// </summary>
        bool CheckIfEmailAddressExists(String email, CallerAuthentication auth, out EmailExistsResult result);
        /* Gets a token to auto login to the web services */
        String GetAutoLoginToken();

        String GetVivuCookie();
        /* This method retrieves the credentials to connect to the multicast server */
        bool GetVivuCredentials(ref String user, ref String password, ref LiveResult result);

        String CreateLiveVivuEvent(String name, String description);
        /* Gets a token to auto login to the web services and open the myvideos page */
        String GetMyVideosUrlWithAutoLogin();
        /// <summary>
        /// Attachments are passed as a string-to-string dictionary; the status and response text
        /// come back in the ref SendEmailResult.
        /// </summary>
        bool SendEmail(ref SendEmailResult result,
           String recipients,
           String emailTitle,
           String emailContent,
           Dictionary<String, String> attachments);
        /// <summary>
        /// Boolean settings are keyed by a property name; the read hands its value back through
        /// out.
        /// </summary>
        bool GetUserSetting(String property, out Boolean value);
        bool SetUserSetting(String property, Boolean newValue);
        /// <summary>
        /// Both SendReport overloads share this list; the second one adds case_support after
        /// attachments.
        /// </summary>
        bool SendReport(ref SendEmailResult result,
           String topic,
           String product,
           String platform,
           String recipients,
           String emailTitle,
           String emailContent,
           Dictionary<String, String> attachments);

        bool SendReport(ref SendEmailResult result,
           String topic,
           String product,
           String platform,
           String recipients,
           String emailTitle,
           String emailContent,
           Dictionary<String, String> attachments,
           String case_support);

        /// <summary>
        /// items is a ref Object, so the caller casts whatever comes back; page and per_page select
        /// which slice of results is returned.
        /// </summary>
        bool QueryUnsplashImages(String query, int page, int per_page, ref Object items);

        bool NotifyUnsplashImageUsed(String photo_id);

        bool GetListCaseSupport(String email, ref Object items);
        String GetLastVersionYoutubedl(string LastVersionLink);
        /// <summary>
        /// Generic request named by method and API, with request and response data held in
        /// string-to-object dictionaries.
        /// </summary>
        bool ExecuteRequest(
            String methodName,
            String apiName,
            Dictionary<String, Object> requestData,
            out Dictionary<String, Object> responseData);
        /// <summary>
        /// Extends ExecuteRequest with a status integer, an HttpStatusCode and raw text; getRawData
        /// and useRequestBody default to false and logger to null.
        /// </summary>
        bool ExecuteRequestNoDataKey(
            String methodName,
            String apiName,
            Dictionary<String, Object> requestData,
            out Dictionary<String, Object> responseData,
            out int responseStatus,
            out System.Net.HttpStatusCode returnCode,
            out String rawData,
            bool getRawData = false,
            LogMethodType logger = null,
            bool useRequestBody = false,
            int timeOutMs = -1
            );

        /// <summary>
        /// Same optional parameters as ExecuteRequestNoDataKey, but without the status, code and
        /// raw text outs.
        /// </summary>
        bool ExecuteRequestNoDataKeyLocal(
            String methodName,
            String apiName,
            Dictionary<String, Object> requestData,
            out Dictionary<String, Object> responseData,
            bool getRawData = false,
            LogMethodType logger = null,
            bool useRequestBody = false,
            int timeOutMs = -1
            );

        //Avatars
        bool ListAvatar(out Avatars avatars);

        /// <summary>
        /// getEncrypted is typed as an int, not a bool.
        /// </summary>
        bool GetAvatar(string modelHashId, string avatarId, int getEncrypted, out AvatarDetail avatar);

        bool DeleteAvatar(string id, out AvatarDeleteResponse response);

        bool UploadAvatar(string modelPath, string thumbnailPath, String modelHashId, out AvatarUploadResponse response);

        bool CountAvatar(out AvatarCountResponse response);

        /// <summary>
        /// The password travels with its own iv and tag strings; RemoveModelPassword takes the same
        /// four inputs.
        /// </summary>
        bool ValidateModelPassword(string modelHashID, String password, String iv, String tag,
                                   out AvatarVerifyModelPasswordResponse verifyResponse);

        bool RemoveModelPassword(string modelHashID, String password, String iv, String tag,
                                   out AvatarModelRemovePasswordResponse removePassResponse);

        /// <summary>
        /// Takes two separate iv and tag pairs, one for the model file and one for the password.
        /// </summary>
        bool SetAvatarModelPassword(
            String avatarID,
            String avatarHashID,
            String encryptedModelPath,
            String iv_model,
            String tag_model,
            String password,
            String iv_pass,
            String tag_pass,
            out AvatarUploadResponse uploadResponse
            );

        /// <summary>
        /// Both OTP calls are keyed by modelHashID; the submit call adds otpCode.
        /// </summary>
        bool RequestResetPassModelOTP(String modelHashID, out AvatarModelResetPassResponse resetPassResponse);

        bool RequestSubmitPassModelOTP(
            String modelHashID, 
            String otpCode, 
            out AvatarSubmitOTPResponse otpPassResponse
            );

        /* get prefix api*/
        String GetApiPrefix();

        /// <summary>
        /// Reads the subscription result by ref and returns the resulting URL as a string.
        /// </summary>
        string AddTokenForUrl(String url, ref CheckSubscriptionResult subResult);

        //Generate image request
        bool GenerateImage(String prompt,
                   String size,
                   int number,
                   ref GeneratedImageResponse result,
                   ref String errorMsg);

        void LoadHttpBasicAuthenticator();
    }
}
