/*
 * Builds the Twitch OAuth authorize URL and records a Twitch login in the application settings.
 * The URL can come from a stored override; otherwise it is assembled from a production or dev
 * client ID and redirect URI, chosen by the TwitchDev setting. SetLogin stores the tokens, asks
 * the Helix users endpoint for the account's display name and profile image, and saves all
 * settings. A private constructor backs a single Instance, but the static methods do not use it.
 */
using CameraUI.Properties;
using RestSharp;
using System;
using System.Net;

namespace CameraUI
{
    class TwitchOAuth
    {
        private static string TWITCH_DEV_CLIENT_ID = "YOUR_TWITCH_DEV_CLIENT_ID";
        private static string TWITCH_DEV_REDIRECT_URI = "https://dev-user.app.example/api/twitch";
        private static string TWITCH_PROD_CLIENT_ID = "YOUR_TWITCH_PROD_CLIENT_ID";
        private static string TWITCH_PROD_REDIRECT_URI = "https://user.app.example/api/twitch";

        private static readonly TwitchOAuth sInstance = new TwitchOAuth();
        private string mOAuthToken;
        private static string TWITCH_SCOPE = "user_read+chat_login";


        private TwitchOAuth()
        {
            mOAuthToken = null;
        }

        public static TwitchOAuth Instance => sInstance;

        public static string GetAuthorizationURL()
        {
            // A non-empty stored URL is returned exactly as it is, and none of the parameters
            // below are added to it.
            if (Settings.Default.TwitchAuthorizationUrl != "")
            {
                return Settings.Default.TwitchAuthorizationUrl;
            }

            string lAuthReqURL = "https://id.twitch.tv/oauth2/authorize?";
            if (!Settings.Default.TwitchDev)
            {
                lAuthReqURL += "client_id=" + TWITCH_PROD_CLIENT_ID;
                lAuthReqURL += "&redirect_uri=" + TWITCH_PROD_REDIRECT_URI;
            }
            else
            {
                lAuthReqURL += "client_id=" + TWITCH_DEV_CLIENT_ID;
                lAuthReqURL += "&redirect_uri=" + TWITCH_DEV_REDIRECT_URI;
            }
            lAuthReqURL += "&response_type=code";
            lAuthReqURL += "&scope=" + TWITCH_SCOPE;
            lAuthReqURL += "&force_verify=true";
            // Example: with TwitchDev false and culture "de-DE", the result ends
            // "&response_type=code&scope=user_read+chat_login&force_verify=true&lang=de".
            lAuthReqURL += string.Format("&lang={0}", GetLanguageCode());
            return lAuthReqURL;
        }

        private static string GetLanguageCode()
        {
            // https://dev.twitch.tv/docs/authentication#:~:text=the%20possible%20values.-,Language%20codes,-Language%20ISO%20codes
            string userLocalLanguageCode = Settings.Default.Culture.ToLower();
            // Examples: "de-DE" gives "de", "en" gives "en" (no hyphen, one part), and "zh-TW"
            // stays "zh-tw".
            string[] splitLocalLanguage = userLocalLanguageCode.Split('-');

            if (splitLocalLanguage[0] != "zh")
            {
                //Language not including "sub-language-code"
                return splitLocalLanguage[0];
            }

            //Chinese is the only language that keeps its sub-language code
            return userLocalLanguageCode;
        }

        /// <summary>
        /// A null, empty or whitespace token leaves the stored one unchanged. The Authorization
        /// header below reads the stored token, so it uses the new token when one was given and the
        /// old one otherwise.
        /// </summary>
        public static void SetLogin(string username, string accessToken, string refreshToken)
        {
            Settings.Default.TwitchEmail = username;

            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                Settings.Default.TwitchOauthToken = accessToken;
            }

            if (!string.IsNullOrWhiteSpace(refreshToken))
            {
                Settings.Default.TwitchRefreshToken = refreshToken;
            }

            // Set before the network call, so it stays true whatever the users request returns.
            Settings.Default.AreTwitchSettingsSet = true;
            // Changes the protocols for the whole process, not just this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestClient client = new RestClient("https://api.twitch.tv/helix");
            client.CookieContainer = new CookieContainer();
            RestRequest request = new RestRequest("users", Method.GET);
            request.AddHeader("Accept", "application/vnd.twitchtv.v5+json");
            if (!Settings.Default.TwitchDev)
            {
                request.AddHeader("Client-ID", TWITCH_PROD_CLIENT_ID);
            }
            else
            {
                request.AddHeader("Client-ID", TWITCH_DEV_CLIENT_ID);
            }
            request.AddHeader("Authorization", "Bearer " + Settings.Default.TwitchOauthToken);
            IRestResponse response = client.Execute(request);

            string channelName = "";
            string profileImageUrl = string.Empty;

            if (response.StatusCode == HttpStatusCode.OK)
            {
                // Takes the text after the first "display_name":" up to the next double quote. For
                // example, {"display_name":"Foo",...} gives Foo; the profile image URL is read the
                // same way.
                channelName = response.Content.Split(new string[] { "\"display_name\":\"" }, StringSplitOptions.None)[1];
                channelName = channelName.Split('"')[0];
                profileImageUrl = response.Content.Split(new string[] { "\"profile_image_url\":\"" }, StringSplitOptions.None)[1];
                profileImageUrl = profileImageUrl.Split('"')[0];
            }

            // On any non-OK status both values are empty, so earlier channel and image values are
            // overwritten with empty strings. Both values are stored in lower case.
            Settings.Default.TwitchChannelName = channelName.ToLower();
            Settings.Default.TwitchProfileImageUrl = profileImageUrl.ToLower();
            Settings.Default.Save();
        }

    }
}
