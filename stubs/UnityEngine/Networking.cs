// Stand-in for UnityEngine.Networking: UnityWebRequest.Get and Put (and any method set on a request)
// go over HttpClient, straight to the absolute address given. The answer, or the failure, arrives on
// the thread pool and is taken in during the next Engine.Step: only then are responseCode, error and
// downloadHandler filled, isDone true and the operation's completed event raised, on the game's thread.
// error is null on a 2xx answer, the status line ("HTTP/1.1 404 Not Found") on another (the body is
// still read), and the failure's message with responseCode 0 when no answer came.
// The texture download (UnityWebRequestTexture) makes no connection: the request is done on the next
// frame, successful, with a blank placeholder texture named after the address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        internal Texture2D texture;
        readonly bool placeholder;
        readonly byte[] body;
        readonly List<(string name, string value)> headers = new List<(string, string)>();
        UnityWebRequestAsyncOperation operation;

        public string url { get; }
        public string method { get; set; } = "GET";
        public string error { get; internal set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; private set; }
        public bool isDone => operation != null && operation.isDone;

        internal UnityWebRequest(string url) { this.url = url; placeholder = true; }

        UnityWebRequest(string url, string method, byte[] body)
        {
            this.url = url;
            this.method = method;
            this.body = body;
            downloadHandler = new DownloadHandler();
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", null);

        /// <summary>The body is sent as UTF-8.</summary>
        public static UnityWebRequest Put(string uri, string bodyData) => new UnityWebRequest(uri, "PUT", Encoding.UTF8.GetBytes(bodyData ?? string.Empty));

        /// <summary>Content headers (Content-Type ...) go on the body; a request without one drops them.</summary>
        public void SetRequestHeader(string name, string value) => headers.Add((name, value));

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = this.operation = new UnityWebRequestAsyncOperation();
            if (placeholder)
            {
                Engine.NextFrame(() =>
                {
                    texture = new Texture2D { name = url };
                    operation.Complete();
                });
                return operation;
            }
            HttpExchange.Start(method, url, body, headers.ToList(), answer =>
            {
                responseCode = answer.status;
                error = answer.error;
                downloadHandler.data = answer.body;
                operation.Complete();
            });
            return operation;
        }

        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    /// <summary>The body of the answer; empty until the request is done or when no answer came.</summary>
    public class DownloadHandler
    {
        public byte[] data { get; internal set; } = Array.Empty<byte>();
        public string text => HttpExchange.Text(data);
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri);
    }

    public static class DownloadHandlerTexture
    {
        public static Texture2D GetContent(UnityWebRequest www) => www.texture;
    }

    /// <summary>
    /// One HTTP exchange for UnityWebRequest and WWW: sent on the thread pool, which sets a volatile flag
    /// when the answer or the failure is in; each Engine.Step hands the exchanges so flagged to their
    /// callbacks, on the game's thread. Engine.Reset forgets those still out.
    /// </summary>
    internal sealed class HttpExchange
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false });
        static readonly List<HttpExchange> pending = new List<HttpExchange>();

        static HttpExchange()
        {
            Engine.Updating += Deliver;
            Engine.Resetting += pending.Clear;
        }

        volatile bool arrived;
        Action<HttpExchange> done;

        /// <summary>The status code, 0 when no answer came.</summary>
        public long status;
        /// <summary>Null on a 2xx answer; the status line on another; the failure's message when none came.</summary>
        public string error;
        public byte[] body = Array.Empty<byte>();

        internal static void Start(string method, string url, byte[] content, List<(string name, string value)> headers, Action<HttpExchange> done)
        {
            var exchange = new HttpExchange { done = done };
            pending.Add(exchange);
            Task.Run(() => exchange.Send(method, url, content, headers));
        }

        async Task Send(string method, string url, byte[] content, List<(string name, string value)> headers)
        {
            try
            {
                using var request = new HttpRequestMessage(new HttpMethod(method), new Uri(url, UriKind.Absolute));
                if (content != null) request.Content = new ByteArrayContent(content);
                foreach (var (name, value) in headers)
                {
                    if (request.Headers.TryAddWithoutValidation(name, value)) continue;
                    if (request.Content == null) continue;
                    request.Content.Headers.Remove(name);
                    request.Content.Headers.TryAddWithoutValidation(name, value);
                }
                using HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
                byte[] read = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                int code = (int)response.StatusCode;
                error = code >= 200 && code < 300 ? null : $"HTTP/{response.Version.Major}.{response.Version.Minor} {code} {response.ReasonPhrase}";
                body = read;
                status = code;
            }
            catch (Exception e)
            {
                status = 0;
                body = Array.Empty<byte>();
                error = e.Message;
            }
            finally
            {
                arrived = true;
            }
        }

        static void Deliver()
        {
            foreach (HttpExchange exchange in pending.Where(e => e.arrived).ToList())
            {
                pending.Remove(exchange);
                try
                {
                    exchange.done(exchange);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>The body as UTF-8 text, without a byte order mark.</summary>
        internal static string Text(byte[] data)
        {
            if (data == null) return string.Empty;
            int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, skip, data.Length - skip);
        }
    }
}
