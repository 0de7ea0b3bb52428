// Stand-in for UnityEngine.Networking's UnityWebRequest (the Unity engine is not available here):
// real HTTP requests on a background task (HttpClient through StandIn.EnvProxy, i.e. `http_proxy`);
// the frame loop sees them finish through isDone. While a request runs, each look at isDone waits up
// to one frame step of real time, so the game's frame-time timeouts stay real seconds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        StandIn.HttpFetch m_Fetch;

        public string url;
        public string method;
        // Seconds; 0 = no limit.
        public int timeout;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Head(string url)
        {
            return new UnityWebRequest(url, "HEAD");
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Fetch = new StandIn.HttpFetch(method, url, timeout);
            return new UnityWebRequestAsyncOperation(this);
        }

        public bool isDone
        {
            get { return m_Fetch != null && m_Fetch.PollDone(); }
        }

        bool Finished
        {
            get { return m_Fetch != null && m_Fetch.Done; }
        }

        public string GetResponseHeader(string name)
        {
            string value = null;
            if (Finished && m_Fetch.Headers != null)
            {
                m_Fetch.Headers.TryGetValue(name, out value);
            }
            return value;
        }

        public void Abort()
        {
            m_Fetch?.Abort();
        }

        public void Dispose()
        {
            Abort();
        }
    }

    // What SendWebRequest returns; a coroutine that yields it waits until the request is done.
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; }

        public UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public override bool isDone
        {
            get { return webRequest.isDone; }
        }
    }
}

namespace StandIn
{
    // One HTTP request run on a background task (used by the UnityWebRequest and WWW stand-ins).
    public sealed class HttpFetch
    {
        static readonly Lazy<HttpClient> s_Client = new Lazy<HttpClient>(() =>
            new HttpClient(new SocketsHttpHandler { Proxy = EnvProxy.Instance, UseProxy = true })
            {
                Timeout = Timeout.InfiniteTimeSpan,
            });

        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        readonly ManualResetEventSlim m_Finished = new ManualResetEventSlim();
        volatile bool m_Done;
        volatile bool m_Aborted;

        public string Error;
        public int StatusCode;
        public string Reason;
        public byte[] Body;
        // Response and content headers, names case-insensitive.
        public Dictionary<string, string> Headers;

        public HttpFetch(string method, string url, int timeoutSeconds)
        {
            if (timeoutSeconds > 0)
            {
                m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            }
            Task.Run(() => Run(method, url));
        }

        public bool Done
        {
            get { return m_Done; }
        }

        // Done, after waiting up to one frame step of real time for it (what isDone uses).
        public bool PollDone()
        {
            if (!m_Done)
            {
                m_Finished.Wait(TimeSpan.FromSeconds(Engine.FrameStep));
            }
            return m_Done;
        }

        public void Abort()
        {
            if (!m_Done)
            {
                m_Aborted = true;
                m_Cancel.Cancel();
            }
        }

        async Task Run(string method, string url)
        {
            try
            {
                using (var request = new HttpRequestMessage(new HttpMethod(method), url))
                using (var response = await s_Client.Value.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
                {
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var h in response.Headers)
                    {
                        headers[h.Key] = string.Join(", ", h.Value);
                    }
                    foreach (var h in response.Content.Headers)
                    {
                        headers[h.Key] = string.Join(", ", h.Value);
                    }
                    var body = new MemoryStream();
                    using (Stream stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token))
                    {
                        byte[] buffer = new byte[65536];
                        int n;
                        while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, m_Cancel.Token)) > 0)
                        {
                            body.Write(buffer, 0, n);
                        }
                    }
                    StatusCode = (int)response.StatusCode;
                    Reason = response.ReasonPhrase;
                    Headers = headers;
                    Body = body.ToArray();
                }
            }
            catch (OperationCanceledException)
            {
                Error = m_Aborted ? "Request aborted" : "Request timeout";
            }
            catch (Exception e)
            {
                Error = "Cannot connect to destination host: " + e.Message;
            }
            m_Done = true;
            m_Finished.Set();
        }
    }
}
