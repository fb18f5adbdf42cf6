// Stand-in for Unity's WWW and WWWForm: a real HTTP POST through HttpClient, sent in order, one at a
// time. It honours the standard http_proxy setting, read at each request.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public class WWW : CustomYieldInstruction
    {
        private static readonly object gate = new object();
        private static Task last = Task.CompletedTask;
        private static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
        private readonly Task request;

        public string text { get; private set; } = string.Empty;
        public string error { get; private set; }

        public WWW(string url, WWWForm form)
        {
            HttpClient client = clientFor(Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY"));
            lock (gate)
            {
                last = request = last.ContinueWith(_ => send(client, url, form));
            }
        }

        private static HttpClient clientFor(string proxy)
        {
            lock (gate)
            {
                string key = proxy ?? string.Empty;
                if (!clients.TryGetValue(key, out HttpClient client))
                {
                    HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
                    if (handler.UseProxy)
                    {
                        handler.Proxy = new WebProxy(proxy);
                    }
                    client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
                    clients[key] = client;
                }
                return client;
            }
        }

        private void send(HttpClient client, string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        /// <summary>The frame that checks it waits for the answer, so it comes on the next frame.</summary>
        public override bool keepWaiting
        {
            get
            {
                request.Wait();
                return false;
            }
        }
    }
}
