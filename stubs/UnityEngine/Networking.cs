// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest: real HTTP through HttpClient. A sent request is
// finished by a later Engine.Tick, which fills in the response and completes its yieldable operation.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        static readonly HttpClient _client = new HttpClient();
        static readonly List<UnityWebRequest> _running = new List<UnityWebRequest>();

        readonly string _url;
        readonly HttpMethod _method;
        readonly byte[] _form;
        Task<Response> _task;
        CancellationTokenSource _cancel;
        UnityWebRequestAsyncOperation _operation;

        class Response
        {
            public long Code;
            public string Reason;
            public byte[] Body;
            public string Failure;
        }

        UnityWebRequest(string url, HttpMethod method, byte[] form)
        {
            _url = url;
            _method = method;
            _form = form;
            downloadHandler = new DownloadHandler();
        }

        public string url { get { return _url; } }
        public DownloadHandler downloadHandler { get; private set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        /// <summary>Why the request failed ("HTTP/1.1 404 Not Found", a connection problem), or null.</summary>
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, HttpMethod.Get, null); }

        /// <summary>A POST of the fields, url-encoded (application/x-www-form-urlencoded).</summary>
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> field in formFields)
            {
                if (sb.Length > 0) sb.Append('&');
                sb.Append(Uri.EscapeDataString(field.Key)).Append('=').Append(Uri.EscapeDataString(field.Value ?? string.Empty));
            }
            return new UnityWebRequest(uri, HttpMethod.Post, Encoding.UTF8.GetBytes(sb.ToString()));
        }

        /// <summary>Starts the request; yield the operation (or poll isDone) to wait for it over the next frames.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (_operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            _operation = new UnityWebRequestAsyncOperation { webRequest = this };
            HttpRequestMessage message;
            try
            {
                message = new HttpRequestMessage(_method, _url);
            }
            catch (Exception e)
            {
                Finish(new Response { Failure = e.Message });
                return _operation;
            }
            if (_form != null)
            {
                message.Content = new ByteArrayContent(_form);
                message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            }
            _cancel = new CancellationTokenSource();
            _task = Send(message, _cancel.Token);
            _running.Add(this);
            return _operation;
        }

        static async Task<Response> Send(HttpRequestMessage message, CancellationToken token)
        {
            try
            {
                using (message)
                using (HttpResponseMessage response = await _client.SendAsync(message, token).ConfigureAwait(false))
                {
                    return new Response
                    {
                        Code = (long)response.StatusCode,
                        Reason = response.ReasonPhrase,
                        Body = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false)
                    };
                }
            }
            catch (OperationCanceledException)
            {
                return new Response { Failure = token.IsCancellationRequested ? "Request aborted" : "Request timeout" };
            }
            catch (Exception e)
            {
                return new Response { Failure = e.InnerException != null ? e.Message + " (" + e.InnerException.Message + ")" : e.Message };
            }
        }

        void Finish(Response response)
        {
            if (isDone) return;
            if (response.Failure != null)
            {
                result = Result.ConnectionError;
                error = response.Failure;
            }
            else
            {
                downloadHandler.Receive(response.Body);
                result = response.Code >= 400 ? Result.ProtocolError : Result.Success;
                if (response.Code >= 400) error = "HTTP/1.1 " + response.Code + " " + response.Reason;
            }
            isDone = true;
            _running.Remove(this);
            _operation.Complete();
        }

        /// <summary>Called by Engine.Tick: finishes the requests whose response has arrived.</summary>
        internal static void CompleteFinished()
        {
            foreach (UnityWebRequest request in _running.ToArray())
            {
                if (request._task.IsCompleted) request.Finish(request._task.Result);
            }
        }

        /// <summary>Called by Engine.Reset: drops the running requests.</summary>
        internal static void AbortAll()
        {
            foreach (UnityWebRequest request in _running.ToArray()) request._cancel.Cancel();
            _running.Clear();
        }

        /// <summary>A request still running is aborted.</summary>
        public void Dispose()
        {
            if (isDone || _task == null) return;
            _cancel.Cancel();
            Finish(new Response { Failure = "Request aborted" });
        }
    }

    /// <summary>The response body.</summary>
    public class DownloadHandler
    {
        byte[] _data;

        public byte[] data { get { return _data; } }
        public string text { get { return _data != null ? Encoding.UTF8.GetString(_data) : null; } }

        internal void Receive(byte[] body) { _data = body; }
    }
}
