// Stand-in for UnityEngine.Networking.UnityWebRequest and UnityEngine.WWWForm: real requests through HttpClient,
// started by SendWebRequest and polled from the frame loop (isDone), so the main thread never waits on them.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<(string field, byte[] data, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) =>
            files.Add((fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));

        internal HttpContent Content()
        {
            var form = new MultipartFormDataContent();
            foreach (var f in files)
            {
                var part = new ByteArrayContent(f.data ?? new byte[0]);
                part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.mimeType);
                form.Add(part, f.field, f.fileName);
            }
            return form;
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal DownloadHandler() { }
        public byte[] data { get; internal set; }
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; }
        public override bool isDone => webRequest.isDone;
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// The shared client keeps HttpClient's default 100-second timeout, after which Fetch
        /// reports "Request timeout", whereas Unity's UnityWebRequest defaults to a timeout of 0,
        /// which never times out.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        HttpContent content;
        CancellationTokenSource cancel;
        Task<(long code, byte[] body, string error)> task;
        bool finished;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandler() };
        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(uri) { method = "POST", content = formData.Content(), downloadHandler = new DownloadHandler() };

        /// Starts the request in the background; the returned operation's isDone turns true when it has finished.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call here starts nothing and hands back another operation on the same
            // request, whereas Unity throws InvalidOperationException when a request that was
            // already sent is sent again.
            if (task == null)
            {
                cancel = new CancellationTokenSource();
                string m = method, u = url;
                var body = content;
                var token = cancel.Token;
                task = Task.Run(() => Fetch(m, u, body, token));
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        static async Task<(long, byte[], string)> Fetch(string method, string url, HttpContent content, CancellationToken token)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https")) return (0, null, "Malformed URL");
            // Project rule: no run calls a fixed IP address; only host names (and this machine) are asked.
            if (IPAddress.TryParse(uri.Host.Trim('[', ']'), out var ip) && !IPAddress.IsLoopback(ip)) return (0, null, "Cannot connect to destination host");
            try
            {
                using var message = new HttpRequestMessage(new HttpMethod(method), uri) { Content = content };
                using var response = await client.SendAsync(message, token);
                var body = await response.Content.ReadAsByteArrayAsync(token);
                int code = (int)response.StatusCode;
                return (code, body, code >= 400 ? "HTTP/1.1 " + code + " " + response.ReasonPhrase : null);
            }
            catch (HttpRequestException ex) when (ex.HttpRequestError == HttpRequestError.NameResolutionError) { return (0, null, "Cannot resolve destination host"); }
            catch (OperationCanceledException) { return (0, null, token.IsCancellationRequested ? "Request aborted" : "Request timeout"); }
            catch (Exception) { return (0, null, "Cannot connect to destination host"); }
        }

        /// <summary>
        /// Internal here, though isDone is public on Unity's UnityWebRequest; responseCode, error,
        /// isNetworkError and downloadHandler.data stay at their defaults until this getter first
        /// sees the finished task, whereas Unity fills them without any polling.
        /// </summary>
        internal bool isDone
        {
            get
            {
                if (finished) return true;
                if (task == null || !task.IsCompleted) return false;
                finished = true;
                var (code, body, err) = task.Result;
                responseCode = code;
                error = err;
                isNetworkError = code == 0;
                if (downloadHandler != null) downloadHandler.data = body;
                return true;
            }
        }

        public void Dispose() { if (!finished) cancel?.Cancel(); }
    }
}
