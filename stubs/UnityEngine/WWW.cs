// Stand-in for the Unity engine's WWW: a real HTTP GET, or POST with bytes, through HttpClient,
// done in its constructor. It follows the http_proxy setting, read at each request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public readonly string url;
        public string error;
        public Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
        byte[] body = new byte[0];

        public WWW(string url) : this(url, null) { }

        public WWW(string url, byte[] postData)
        {
            this.url = url;
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
            using HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) request.Content = new ByteArrayContent(postData);
            try
            {
                using HttpResponseMessage response = client.Send(request);
                foreach (var h in response.Headers.Concat(response.Content.Headers))
                    responseHeaders[h.Key] = string.Join(", ", h.Value);
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                else
                    body = response.Content.ReadAsByteArrayAsync().Result;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            Console.WriteLine("www " + (postData == null ? "GET " : "POST ") + url + (error == null ? "" : " failed: " + error));
        }

        public bool isDone => true;
        public int bytesDownloaded => body.Length;
        public string text => Encoding.UTF8.GetString(body);

        /// <summary>A texture of the size that the PNG header gives (0 x 0 for other data).</summary>
        public Texture2D texture
        {
            get
            {
                bool png = body.Length >= 24 && body[1] == 'P' && body[2] == 'N' && body[3] == 'G';
                return png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(0, 0);
            }
        }

        int BigEndian(int at) => body[at] << 24 | body[at + 1] << 16 | body[at + 2] << 8 | body[at + 3];

        public void Dispose() { }
    }
}
