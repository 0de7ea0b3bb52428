// Stand-in for the game's time server and resource server: a small HTTP server on 127.0.0.1 that
// is used as the `http_proxy` of the process, so every plain-http host the code names reaches it.
// Any request answers 200 with a Date header (now); GET .../gamebox/<file> serves <file> from the
// resource folder (404 if absent).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace StandIn
{
    public sealed class LocalServer
    {
        readonly TcpListener m_Listener;
        readonly string m_ResourceFolder;

        // "http://127.0.0.1:PORT"
        public string Url { get; }

        LocalServer(string resourceFolder)
        {
            m_ResourceFolder = resourceFolder;
            m_Listener = new TcpListener(IPAddress.Loopback, 0);
            m_Listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public static LocalServer Start(string resourceFolder)
        {
            return new LocalServer(resourceFolder);
        }

        // Sends this process's plain-http requests to the server: sets `http_proxy` and makes the
        // default proxies of HttpClient and WebRequest read it at each request.
        public static void UseAsProxy(LocalServer server)
        {
            Environment.SetEnvironmentVariable("http_proxy", server.Url);
            HttpClient.DefaultProxy = EnvProxy.Instance;
#pragma warning disable SYSLIB0014
            WebRequest.DefaultWebProxy = EnvProxy.Instance;
#pragma warning restore SYSLIB0014
        }

        public void Stop()
        {
            m_Listener.Stop();
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await m_Listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string head = ReadHead(stream);
                    if (head == null)
                    {
                        return;
                    }
                    string[] parts = head.Split("\r\n")[0].Split(' ');
                    if (parts.Length < 2)
                    {
                        return;
                    }
                    string method = parts[0];
                    string target = parts[1];
                    string path = target.StartsWith("http://") ? new Uri(target).AbsolutePath : target.Split('?')[0];
                    path = Uri.UnescapeDataString(path);
                    int at = path.IndexOf("/gamebox/");
                    if (method != "GET" && method != "HEAD")
                    {
                        Answer(stream, "405 Method Not Allowed", null, method);
                    }
                    else if (at >= 0)
                    {
                        string file = Path.Combine(m_ResourceFolder, Path.GetFileName(path.Substring(at + 9)));
                        if (File.Exists(file))
                        {
                            Answer(stream, "200 OK", File.ReadAllBytes(file), method);
                        }
                        else
                        {
                            Answer(stream, "404 Not Found", null, method);
                        }
                    }
                    else
                    {
                        Answer(stream, "200 OK", null, method);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        static string ReadHead(NetworkStream stream)
        {
            var sb = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                sb.Append((char)b);
                if (sb.Length >= 4 && sb[sb.Length - 1] == '\n' && sb.ToString(sb.Length - 4, 4) == "\r\n\r\n")
                {
                    return sb.ToString();
                }
                if (sb.Length > 65536)
                {
                    break;
                }
            }
            return null;
        }

        static void Answer(NetworkStream stream, string status, byte[] body, string method)
        {
            int length = body == null ? 0 : body.Length;
            string head = "HTTP/1.1 " + status + "\r\n"
                + "Date: " + DateTime.UtcNow.ToString("r") + "\r\n"
                + "Content-Type: application/octet-stream\r\n"
                + "Content-Length: " + length + "\r\n"
                + "Connection: close\r\n\r\n";
            byte[] h = Encoding.ASCII.GetBytes(head);
            stream.Write(h, 0, h.Length);
            if (body != null && method == "GET")
            {
                stream.Write(body, 0, body.Length);
            }
            stream.Flush();
        }
    }

    // A proxy that reads `http_proxy` at each request: plain-http requests go there, the rest
    // (and everything when it is unset) go direct.
    public sealed class EnvProxy : IWebProxy
    {
        public static readonly EnvProxy Instance = new EnvProxy();

        public ICredentials Credentials { get; set; }

        public Uri GetProxy(Uri destination)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            return IsBypassed(destination) ? destination : new Uri(proxy);
        }

        public bool IsBypassed(Uri host)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            return string.IsNullOrEmpty(proxy) || host.Scheme != "http" || host.IsLoopback;
        }
    }
}
