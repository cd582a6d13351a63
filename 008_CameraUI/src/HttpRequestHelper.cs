using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace CameraUI
{
    /// <summary>
    /// One field of a form posted with HttpRequestHelper.PostForm.
    /// </summary>
    public class FormItemModel
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// Token reply of the Microsoft identity platform.
    /// </summary>
    public class AzureTokens
    {
        public string access_token { get; set; }
    }

    /// <summary>
    /// Profile of the signed-in Microsoft account, as Microsoft Graph returns it.
    /// </summary>
    public class UserInfo
    {
        public string givenName { get; set; }

        public string surname { get; set; }

        public string userPrincipalName { get; set; }
    }

    /// <summary>
    /// Small synchronous HTTP calls used by the OAuth sign-ins. Each returns the response body;
    /// an HTTP error status throws a WebException.
    /// </summary>
    public static class HttpRequestHelper
    {
        /// <summary>
        /// GET with a bearer token.
        /// </summary>
        public static string HttpGet(string url, string accessToken)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            request.Headers[HttpRequestHeader.Authorization] = "Bearer " + accessToken;
            return ReadResponse(request);
        }

        /// <summary>
        /// POST of an already encoded application/x-www-form-urlencoded body.
        /// </summary>
        public static string HttpPostFrom(string url, string body)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            WriteBody(request, Encoding.UTF8.GetBytes(body));
            return ReadResponse(request);
        }

        /// <summary>
        /// POST of the fields as multipart/form-data with basic authentication ("user:password").
        /// The timeout is in milliseconds.
        /// </summary>
        public static string PostForm(string url, List<FormItemModel> items, string authorization, int timeout)
        {
            string boundary = "----" + Guid.NewGuid().ToString("N");
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.Timeout = timeout;
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(authorization));

            var body = new StringBuilder();
            foreach (var item in items)
            {
                body.Append("--").Append(boundary).Append("\r\n");
                body.Append("Content-Disposition: form-data; name=\"").Append(item.Key).Append("\"\r\n\r\n");
                body.Append(item.Value).Append("\r\n");
            }
            body.Append("--").Append(boundary).Append("--\r\n");

            WriteBody(request, Encoding.UTF8.GetBytes(body.ToString()));
            return ReadResponse(request);
        }

        private static void WriteBody(HttpWebRequest request, byte[] data)
        {
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
        }

        private static string ReadResponse(HttpWebRequest request)
        {
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
