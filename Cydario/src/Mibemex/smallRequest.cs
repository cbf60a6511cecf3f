using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Mibemex
{
    /// <summary>
    /// One form POST to site + target. The answer is kept in headers under "status" (always set:
    /// the HTTP status code, or the kind of failure when no answer came), "content-type" and
    /// "body".
    /// </summary>
    public class smallRequest
    {
        /// <summary>
        /// The status when the site is no http address (no ActivationServer value is set).
        /// </summary>
        public const string NO_SERVER = "No activation server is set";

        public Dictionary<string, string> headers = new Dictionary<string, string>();

        public smallRequest(string site, string target, NameValueCollection post)
        {
            if (!Uri.TryCreate(site + target, UriKind.Absolute, out Uri uri) || !uri.Scheme.StartsWith("http"))
            {
                headers["status"] = NO_SERVER;
                return;
            }
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(uri);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Timeout = 30000;
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                byte[] data = Encoding.UTF8.GetBytes(string.Join("&", post.AllKeys.Select(k => Uri.EscapeDataString(k) + "=" + Uri.EscapeDataString(post[k] ?? ""))));
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    ReadResponse(response);
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse response)
            {
                using (response)
                {
                    ReadResponse(response);
                }
            }
            catch (Exception ex)
            {
                headers["status"] = ex is WebException webEx ? webEx.Status.ToString() : ex.GetType().Name;
            }
        }

        private void ReadResponse(HttpWebResponse response)
        {
            headers["status"] = ((int)response.StatusCode).ToString();
            if (!string.IsNullOrEmpty(response.ContentType))
            {
                headers["content-type"] = response.ContentType.Split(';')[0].Trim();
            }
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                string body = reader.ReadToEnd();
                if (body.Length > 0)
                {
                    headers["body"] = body;
                }
            }
        }

        /// <summary>
        /// Asks the activation server (configuration value "ActivationServer") for the licence of
        /// this system ID.
        /// </summary>
        public static smallRequest GetActivationRequest(string systemId)
        {
            string site = new MibemexConfiguration().GetValue("ActivationServer", false, false);
            return new smallRequest(site, "/activate", new NameValueCollection { { "system_id", systemId } });
        }
    }
}
