// Stand-in for Unity's WWW and WWWForm: a real HTTP(S) POST through HttpClient, sent in order, one at
// a time. It honours the standard http_proxy setting, read at each request, and trusts the system's
// certificates, or only those in the file that SSL_CERT_FILE names, as OpenSSL does.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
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

    public class WWW : CustomYieldInstruction, IDisposable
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
                    HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), ServerCertificateCustomValidationCallback = trusted };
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

        private static bool trusted(HttpRequestMessage message, X509Certificate2 certificate, X509Chain systemChain, SslPolicyErrors errors)
        {
            string roots = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
            if (string.IsNullOrEmpty(roots) || errors != SslPolicyErrors.RemoteCertificateChainErrors)
            {
                return errors == SslPolicyErrors.None;
            }
            using (X509Chain chain = new X509Chain())
            {
                chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                chain.ChainPolicy.CustomTrustStore.ImportFromPemFile(roots);
                return chain.Build(certificate);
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

        /// <summary>The answer is read whole in send, so nothing is left to release.</summary>
        public void Dispose()
        {
        }

        /// <summary>The frame that checks it waits for the answer, so it comes on the next frame.</summary>
        public override bool keepWaiting
        {
            // Blocks until this request, and every one queued before it, has ended, then always
            // gives false; Unity's WWW returns at once, giving true while its download is still
            // running.
            get
            {
                request.Wait();
                return false;
            }
        }
    }
}
