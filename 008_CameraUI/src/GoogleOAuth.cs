using psy;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using Newtonsoft.Json;

namespace CameraUI
{
    /// <summary>
    /// Runs the Google authorization-code flow through a loopback HttpListener and exchanges the
    /// code for tokens when they are first asked for.
    /// </summary>
    public class GoogleOAuth
    {
        private const string authorizationEndpoint = "https://accounts.google.com/o/oauth2/v2/auth";
        private const string tokenEndpoint = "https://oauth2.googleapis.com/token";
        private const string userInfoEndpoint = "https://www.googleapis.com/oauth2/v3/userinfo";
        private const string client_id = "YOUR_GOOGLE_CLIENT_ID";
        private const string client_secret = "YOUR_GOOGLE_CLIENT_SECRET";

        /// <summary>
        /// Token reply of Google's token endpoint.
        /// </summary>
        public class AuthToken
        {
            public string access_token { get; set; }
            public string refresh_token { get; set; }
        }

        /// <summary>
        /// Profile returned by Google's userinfo endpoint.
        /// </summary>
        public class UserInfo
        {
            public string email { get; set; }
            public string given_name { get; set; }
            public string family_name { get; set; }
        }

        private static GoogleOAuth _instance;
        public static GoogleOAuth Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GoogleOAuth();
                }
                return _instance;
            }
        }

        private List<HttpListener> redirectListeners = new List<HttpListener>();
        private App app = Application.Current as App;
        private string redirectURI = "";
        private string authorizationCode;
        /// <summary>
        /// Set once a valid authorization code arrived; GetOAuthToken does nothing without it.
        /// </summary>
        private bool isAuthenticated;
        private AuthToken token;

        /// <summary>
        /// Opens the Google sign-in page in the browser and waits for the redirect. The callback
        /// runs once the redirect arrived, whether or not it carried a valid code; it is not run
        /// when the listener is stopped first.
        /// </summary>
        public async void SignIn(Action action)
        {
            ClearRedirectListener();
            Reset();

            string state = Guid.NewGuid().ToString("N");
            int port = AzureOAuth.GetRandomUnusedPort();
            redirectURI = string.Format("http://{0}:{1}/", IPAddress.Loopback, port);
            HttpListener http = new HttpListener();
            http.Prefixes.Add(redirectURI);
            http.Start();
            redirectListeners.Add(http);

            string authorizationRequest = string.Format("{0}?response_type=code&scope=openid%20email%20profile&redirect_uri={1}&client_id={2}&state={3}&access_type=offline&prompt=select_account%20consent",
                authorizationEndpoint, Uri.EscapeDataString(redirectURI), client_id, state);
            Process.Start(authorizationRequest);

            HttpListenerContext context;
            try
            {
                context = await http.GetContextAsync();
            }
            catch (Exception e)
            {
                app?.mLogger.Log(Severity.ERROR, e.Message);
                return;
            }

            HttpListenerResponse response = context.Response;
            byte[] buffer = Encoding.UTF8.GetBytes("<html><body>Please return to the app (you can close this page).</body></html>");
            response.ContentLength64 = buffer.Length;
            Stream responseOutput = response.OutputStream;
            responseOutput.WriteAsync(buffer, 0, buffer.Length).ContinueWith((task) =>
            {
                responseOutput.Close();
                http.Stop();
            });

            string code = context.Request.QueryString.Get("code");
            if (context.Request.QueryString.Get("error") == null && !string.IsNullOrEmpty(code)
                && context.Request.QueryString.Get("state") == state)
            {
                SetAuthorizationCode(code);
            }
            action.Invoke();
        }

        /// <summary>
        /// Accepts a code received outside the listener, e.g. from the page title.
        /// </summary>
        public void SetAuthorizationCode(string code)
        {
            authorizationCode = code;
            isAuthenticated = !string.IsNullOrEmpty(code);
        }

        /// <summary>
        /// Returns the tokens, exchanging the authorization code on the first call. Null when no
        /// code was received or the exchange failed.
        /// </summary>
        public AuthToken GetOAuthToken()
        {
            if (token != null)
            {
                return token;
            }
            if (!isAuthenticated)
            {
                return null;
            }

            try
            {
                string body = string.Format("code={0}&redirect_uri={1}&client_id={2}&client_secret={3}&grant_type=authorization_code",
                    Uri.EscapeDataString(authorizationCode), Uri.EscapeDataString(redirectURI), client_id, client_secret);
                var result = JsonConvert.DeserializeObject<AuthToken>(HttpRequestHelper.HttpPostFrom(tokenEndpoint, body));
                if (result != null && !string.IsNullOrEmpty(result.access_token))
                {
                    token = result;
                    // Kept for the silent sign-in at start (GoogleChromaCamLogin with no token).
                    Properties.Settings.Default.GoogleOAuthRefreshToken = result.refresh_token;
                }
            }
            catch (Exception e)
            {
                app?.mLogger.Log(Severity.ERROR, "Google token request failed: " + e.Message);
            }
            return token;
        }

        /// <summary>
        /// The signed-in user's profile, or null when it cannot be fetched.
        /// </summary>
        public static UserInfo GetUserInfo(AuthToken authToken)
        {
            if (authToken == null)
            {
                return null;
            }
            try
            {
                return JsonConvert.DeserializeObject<UserInfo>(HttpRequestHelper.HttpGet(userInfoEndpoint, authToken.access_token));
            }
            catch
            {
                return null;
            }
        }

        public void ResetAuthenticatedFlag()
        {
            isAuthenticated = false;
            authorizationCode = null;
        }

        /// <summary>
        /// Forgets the code and the tokens, so the next sign-in starts afresh.
        /// </summary>
        public void Reset()
        {
            ResetAuthenticatedFlag();
            token = null;
        }

        public void ClearRedirectListener()
        {
            try
            {
                foreach (HttpListener http in redirectListeners)
                {
                    if (http != null && http.IsListening)
                    {
                        http.Stop();
                    }
                }
                redirectListeners.Clear();
            }
            catch (Exception e)
            {
                app?.mLogger.Log(Severity.ERROR, e.Message);
            }
        }
    }
}
