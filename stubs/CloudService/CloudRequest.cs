// Stand-in for the cloud account service (see CloudServer.cs): one parsed HTTP request, with the
// query, form or multipart fields, uploaded files, Basic credentials and session cookie.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace CloudService
{
    public class CloudRequest
    {
        static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        public string Method;
        public string Route;
        public string Body = "";
        public NameValueCollection Form = new NameValueCollection();
        public Dictionary<string, KeyValuePair<string, byte[]>> Files = new Dictionary<string, KeyValuePair<string, byte[]>>();
        public string BasicUser;
        public string BasicPass;
        public string Session;

        public CloudRequest(HttpListenerRequest request)
        {
            Method = request.HttpMethod;
            string path = request.Url.AbsolutePath;
            int api = path.IndexOf("api/", StringComparison.Ordinal);
            Route = api >= 0 ? path.Substring(api) : path.TrimStart('/');
            Form.Add(HttpUtility.ParseQueryString(request.Url.Query));

            byte[] raw;
            using (MemoryStream ms = new MemoryStream())
            {
                request.InputStream.CopyTo(ms);
                raw = ms.ToArray();
            }
            string type = request.ContentType ?? "";
            bool multipart = type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase);
            int boundary = type.IndexOf("boundary=", StringComparison.Ordinal);
            if (multipart && boundary >= 0)
                ParseMultipart(Latin1.GetString(raw), type.Substring(boundary + 9).Trim('"'));
            else
                Body = Encoding.UTF8.GetString(raw);
            // CloudBridge sends a report or mail with no attachment as multipart/form-data with no
            // boundary, over a URL-encoded body.
            if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase) || (multipart && boundary < 0))
                Form.Add(HttpUtility.ParseQueryString(Body));

            string auth = request.Headers["Authorization"];
            if (auth != null && auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                string pair = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6).Trim()));
                int colon = pair.IndexOf(':');
                BasicUser = colon < 0 ? pair : pair.Substring(0, colon);
                BasicPass = colon < 0 ? "" : pair.Substring(colon + 1);
            }
            Cookie sid = request.Cookies["PHPSESSID"];
            Session = sid?.Value;
        }

        void ParseMultipart(string body, string boundary)
        {
            foreach (string part in body.Split(new[] { "--" + boundary }, StringSplitOptions.None))
            {
                int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headerEnd < 0)
                    continue;
                string headers = part.Substring(0, headerEnd);
                string data = part.Substring(headerEnd + 4);
                if (data.EndsWith("\r\n"))
                    data = data.Substring(0, data.Length - 2);
                string name = HeaderValue(headers, "name");
                if (name == null)
                    continue;
                string fileName = HeaderValue(headers, "filename");
                if (fileName != null)
                    Files[name] = new KeyValuePair<string, byte[]>(fileName, Latin1.GetBytes(data));
                else
                    Form.Add(name, Encoding.UTF8.GetString(Latin1.GetBytes(data)));
            }
        }

        static string HeaderValue(string headers, string key)
        {
            string marker = " " + key + "=\"";
            int start = headers.IndexOf(marker, StringComparison.Ordinal);
            if (start < 0)
                return null;
            start += marker.Length;
            return headers.Substring(start, headers.IndexOf('"', start) - start);
        }

        public string this[string key]
        {
            get { return Form[key]; }
        }
    }
}
