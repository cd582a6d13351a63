/*
 * Runs an OAuth 2.0 authorization-code sign-in against the Microsoft identity platform, using the
 * system browser and a loopback HTTP listener to receive the redirect. SignIn starts a listener on
 * a free loopback port, opens the authorization URL and waits for one redirect request. It answers
 * that request with a short HTML page, exchanges the returned code for an access token, reads the
 * user's profile from Microsoft Graph and saves the email, names and token in the application
 * settings. MilerelLogin later sends the saved email and token to the cloud server's login
 * endpoint and pulls the remote_auth value out of its reply. Started listeners are kept in one
 * list so that LoginTimeout and the next SignIn can stop any that are still running.
 */
using CameraUI.Properties;
using psy;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using CameraUI;
using Newtonsoft.Json;

using System.Web;
using System.Windows;

namespace CameraUI
{
    public class AzureOAuth
    {
        /// <summary>
        /// Set by a field initializer, so CloudServerPrefix is read once when the singleton is
        /// created; later changes to the setting do not reach this URL.
        /// </summary>
        private string milerelLoginURL = Settings.Default.CloudServerPrefix + "api/login";

        /// <summary>
        /// {0} is filled with tenant_id; the well-known "common" tenant accepts both work or school
        /// and personal Microsoft accounts.
        /// </summary>
        private const string authorizationEndpoint = "https://login.microsoftonline.com/{0}/oauth2/v2.0/authorize";
        private const string authorizationToken = "https://login.microsoftonline.com/{0}/oauth2/v2.0/token";
        private const string UserInfoEndpoint = "https://graph.microsoft.com/v1.0/me";
        private const string client_id = "YOUR_AZURE_CLIENT_ID";
        private const string tenant_id = "common";

        /// <summary>
        /// Created on the first read of Instance and reused afterwards, so every caller shares one
        /// listener list.
        /// </summary>
        private static AzureOAuth _instance;
        public static AzureOAuth Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AzureOAuth();
                }
                return _instance;
            }
        }

        /// <summary>
        /// SignIn adds each listener it starts to this list, and only ClearRedirectListener stops
        /// and removes them.
        /// </summary>
        private List<HttpListener> redirectListeners = new List<HttpListener>();
        /// <summary>
        /// Null when the running Application is not an App, which is why every log call checks it
        /// first.
        /// </summary>
        private App app = Application.Current as App;
        public void LoginTimeout()
        {
            // Stopping the listeners makes a pending GetContextAsync in SignIn throw, so that
            // SignIn logs the error and returns without calling its action.
            Reset();
            ClearRedirectListener();
        }

        public void Reset()
        {
            Settings.Default.AzureEmail = string.Empty;
            Settings.Default.AzureAccrssToken = string.Empty;
            Settings.Default.AzureGivenName = string.Empty;
            Settings.Default.AzureFamilyName = string.Empty;
            Settings.Default.AzureAuthToken = null;
            // Saving persists the cleared values, so the old account is not found after a restart.
            Settings.Default.Save();
        }

        /// <summary>
        /// As async void, this returns to the caller at the first await, and the caller learns the
        /// outcome only through action.
        /// </summary>
        public async void SignIn(Action action)
        {
            // Stops listeners left running by an earlier unfinished attempt before a new one
            // starts.
            ClearRedirectListener();

            string guid = System.Guid.NewGuid().ToString();
            guid = guid.Replace("-", "");

            // A GUID without hyphens gives 32 random hex characters; the redirect must echo them
            // back exactly or the code is ignored.
            string state = guid;

            // The port is free when chosen and is then bound again by the HttpListener below.
            int port = GetRandomUnusedPort();
            // HttpListener prefixes must end in '/', but the URI sent to the provider has the
            // slash trimmed; the token request trims it the same way because the provider requires
            // the same redirect_uri value in both requests.
            string redirectURI = string.Format("http://{0}:{1}/user/azureoauth/", IPAddress.Loopback, port);
            HttpListener http = new HttpListener();
            http.Prefixes.Add(redirectURI);
            http.Start();
            redirectListeners.Add(http);

            // prompt=select_account makes the provider show the account picker even when a browser
            // session already exists.
            string authorizationRequest =
                    string.Format("{0}?response_type=code&client_id={1}&redirect_uri={2}&scope=email+openid+User.Read&state={3}&prompt=select_account", string.Format(authorizationEndpoint, tenant_id), client_id, redirectURI.TrimEnd('/'), state);

            if (app != null)
            {
                app.mLogger.Log(psy.Severity.INFO, string.Format($"Azure login Request URl : {authorizationRequest}"));
            }

            // On .NET Framework, Process.Start with a URL opens it in the default browser.
            Process.Start(authorizationRequest);

            HttpListenerContext context = null;

            try
            {
                // Only this one request is taken; any further request to the listener is not
                // served.
                context = await http.GetContextAsync();
            }
            catch (Exception e)
            {
                if (app != null)
                {
                    app.mLogger.Log(Severity.ERROR, e.Message);
                }
                return;
            }

            HttpListenerResponse response = context.Response;

            string responseString = string.Format($"<html><head><meta http-equiv='refresh' content='10;url=https://vendor.example/'></head><body>Please return to the app (you can close this page).</body></html>");
            byte[] buffer = UTF8Encoding.UTF8.GetBytes(responseString);
            response.ContentLength64 = buffer.Length;
            Stream responseOutput = response.OutputStream;
            // The write is not awaited: the continuation closes the stream and stops the listener
            // once the page is sent, while the query string is handled straight away. The stopped
            // listener stays in the list, and ClearRedirectListener skips it because IsListening
            // is false.
            responseOutput.WriteAsync(buffer, 0, buffer.Length)
            .ContinueWith((task) =>
            {
                responseOutput.Close();
                http.Stop();
                Console.WriteLine("HTTP server stopped.");
            });

            // An error parameter means the user cancelled or the provider refused; action runs and
            // no settings change.
            if (context.Request.QueryString.Get("error") != null)
            {
                action.Invoke();
                return;
            }

            if (context.Request.QueryString.Get("code") == null ||
                context.Request.QueryString.Get("state") == null)
            {
                action.Invoke();
                return;
            }

            string code = context.Request.QueryString.Get("code");

            // A state that differs from the one generated above goes to the final else branch, so
            // the code is never exchanged.
            if (context.Request.QueryString.Get("state") == state)
            {
                if (!string.IsNullOrEmpty(code))
                {
                    if (app != null)
                    {
                        app.mLogger.Log(Severity.INFO, "Azure login get code succeed");
                    }
                    try
                    {
                        string authorizeToken = string.Format(authorizationToken, tenant_id);
                        string tokenRequestBody = string.Format("grant_type=authorization_code&code={0}&client_id={1}&scope=user.read&redirect_uri={2}", code, client_id, redirectURI.TrimEnd('/'));
                        string tokenResult = HttpRequestHelper.HttpPostFrom(authorizeToken, tokenRequestBody);
                        if (!string.IsNullOrEmpty(tokenResult))
                        {
                            if (app != null)
                            {
                                app.mLogger.Log(Severity.INFO, "Azure login get access token succeed");
                            }
                            // Property names in AzureTokens must match the JSON field names, such
                            // as access_token, for deserialization to fill them.
                            var tokens = (AzureTokens)JsonConvert.DeserializeObject(tokenResult, typeof(AzureTokens));
                            if (tokens != null && !string.IsNullOrEmpty(tokens.access_token))
                            {
                                var userinfoResult = HttpRequestHelper.HttpGet(UserInfoEndpoint, tokens.access_token);
                                UserInfo userInfo = JsonConvert.DeserializeObject<UserInfo>(userinfoResult);
                                // Saved together so that later calls to MilerelLogin can read both
                                // the email and the token.
                                Settings.Default.AzureEmail = userInfo.userPrincipalName;
                                Settings.Default.AzureAccrssToken = tokens.access_token;
                                Settings.Default.AzureGivenName = userInfo.givenName;
                                Settings.Default.AzureFamilyName = userInfo.surname;
                                Settings.Default.Save();
                                if (app != null)
                                {
                                    app.mLogger.Log(Severity.INFO, $"Azure login get user info succeed User :" + Settings.Default.AzureEmail);
                                }
                                action.Invoke();
                            }
                        }
                    }
                    catch
                    {
                        action.Invoke();
                    }
                }
                else
                {
                    action.Invoke();
                    return;
                }
            }
            else
            {
                action.Invoke();
                return;
            }
        }

        /// <summary>
        /// Returns the text between the remote_auth tags, or null when the token or email is empty,
        /// the reply lacks the SUCCESS status, or any step throws.
        /// </summary>
        public string MilerelLogin(string access_token, string email, string version, string uuid, string language, string platform)
        {
            try
            {
                if (!string.IsNullOrEmpty(access_token) && !string.IsNullOrEmpty(email))
                {
                    List<FormItemModel> param = new List<FormItemModel>
                    {
                        new FormItemModel { Key = "product", Value = "ChromaCam" },
                        new FormItemModel { Key = "oauth_type", Value = "azure" },
                        new FormItemModel { Key = "version", Value = version },
                        new FormItemModel { Key = "uuid", Value = uuid },
                        new FormItemModel { Key = "platform", Value = platform },
                        new FormItemModel { Key = "language", Value = language },
                    };

                    // The third argument joins the two values as "email:access_token".
                    string result = HttpRequestHelper.PostForm(milerelLoginURL, param, email + ":" + access_token, 999999999);

                    if (result.Contains("<status>SUCCESS</status>"))
                    {
                        try
                        {
                            const string remoteAuth = @"<remote_auth>";
                            // Example: for a reply of
                            // "<status>SUCCESS</status><remote_auth>abc</remote_auth>", start
                            // points just after the opening tag and end at the closing tag, so the
                            // result is "abc". A missing closing tag gives end = -1, Substring
                            // throws, and the catch returns null.
                            int start = result.IndexOf(remoteAuth) + remoteAuth.Length;
                            int end = result.IndexOf(@"</remote_auth>");
                            return result.Substring(start, end - start);
                        }
                        catch (Exception e)
                        {
                            if (app != null)
                            {
                                app.mLogger.Log(Severity.ERROR, e.Message);
                            }
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }

                }
            }
            catch (Exception e)
            {
                if (app != null)
                {
                    app.mLogger.Log(Severity.ERROR, e.Message);
                }
                return null;
            }
            // Reached only when access_token or email is null or empty, so no request is sent.
            return null;
        }

        /// <summary>
        /// Clear sits inside the try, so if any Stop throws, the rest of the loop is skipped and
        /// the list keeps its entries.
        /// </summary>
        public void ClearRedirectListener()
        {
            try
            {
                foreach (HttpListener http in redirectListeners)
                {
                    if (http != null)
                    {
                        if (http.IsListening)
                        {
                            http.Stop();
                        }
                    }
                }
                redirectListeners.Clear();
            }
            catch (Exception e)
            {
                if (app != null)
                {
                    app.mLogger.Log(Severity.ERROR, e.Message);
                }
            }
        }


        public static int GetRandomUnusedPort()
        {
            // Binding to port 0 makes the OS pick a free port, which is read back from
            // LocalEndpoint and released before returning.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
