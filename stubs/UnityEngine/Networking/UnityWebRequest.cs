// Stand-in for Unity's UnityWebRequest and its async operation: plain, not the engine; HTTP goes through System.Net.Http.HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private static readonly List<UnityWebRequest> pending = new List<UnityWebRequest>();

        private byte[] body;
        private Task<Outcome> task;
        private CancellationTokenSource cancel;
        private UnityWebRequestAsyncOperation operation;
        private bool aborted;

        // What the HTTP task hands back to the main thread.
        private class Outcome
        {
            public long code;
            public byte[] data;
            public string error;
            public bool networkError;
        }

        public UnityWebRequest(string url)
        {
            this.url = url;
            method = "GET";
        }

        /// <summary>
        /// Here url and method can only be set at construction or by Get and Post; in Unity both
        /// have public setters and can be changed until the request is sent.
        /// </summary>
        public string url { get; private set; }
        public string method { get; private set; }
        public DownloadHandler downloadHandler { get; set; }
        // Seconds; 0 waits without limit.
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError
        {
            get { return responseCode >= 400; }
        }
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri) { method = "POST", body = formData.data, downloadHandler = new DownloadHandlerBuffer() };
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> pair in formFields)
            {
                form.AddField(pair.Key, pair.Value);
            }
            return Post(uri, form);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its method cannot be changed");
            }
            operation = new UnityWebRequestAsyncOperation();
            cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            // As in Unity, an address without a scheme is taken as http.
            string uri = url != null && !url.Contains("://") ? "http://" + url : url;
            task = Send(new HttpMethod(method), uri, body, cancel.Token);
            pending.Add(this);
            // Re-subscribed on each send so a cleared event (Player.Reset) cannot leave requests hanging.
            Player.EarlyFrame -= Poll;
            Player.EarlyFrame += Poll;
            return operation;
        }

        private static async Task<Outcome> Send(HttpMethod httpMethod, string uri, byte[] content, CancellationToken token)
        {
            Outcome outcome = new Outcome();
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(httpMethod, uri))
                {
                    if (content != null)
                    {
                        request.Content = new ByteArrayContent(content);
                        // The content type is always form-urlencoded here; Unity takes it from the
                        // WWWForm's headers, and those switch to multipart/form-data when the form
                        // holds binary data.
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    using (HttpResponseMessage response = await client.SendAsync(request, token).ConfigureAwait(false))
                    {
                        outcome.code = (long)response.StatusCode;
                        outcome.data = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                        if (outcome.code >= 400)
                        {
                            outcome.error = "HTTP/" + response.Version.Major + "." + response.Version.Minor + " " + outcome.code + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                outcome.networkError = true;
                outcome.error = NetworkErrorText(e, token);
            }
            return outcome;
        }

        private static string NetworkErrorText(Exception e, CancellationToken token)
        {
            if (token.IsCancellationRequested || e is TaskCanceledException)
            {
                return "Request timeout";
            }
            for (Exception inner = e; inner != null; inner = inner.InnerException)
            {
                if (inner is SocketException socket)
                {
                    if (socket.SocketErrorCode == SocketError.HostNotFound || socket.SocketErrorCode == SocketError.NoData || socket.SocketErrorCode == SocketError.TryAgain)
                    {
                        return "Cannot resolve destination host";
                    }
                    return "Cannot connect to destination host";
                }
            }
            if (e is UriFormatException || e is InvalidOperationException || e is ArgumentException)
            {
                return "Malformed URL";
            }
            return "Unknown Error";
        }

        // Completes, at the start of a frame, every request whose answer arrived since the last frame.
        private static void Poll()
        {
            List<UnityWebRequest> done = pending.FindAll(r => r.task.IsCompleted);
            pending.RemoveAll(r => r.task.IsCompleted);
            if (pending.Count == 0)
            {
                Player.EarlyFrame -= Poll;
            }
            foreach (UnityWebRequest request in done)
            {
                Outcome outcome = request.task.Result;
                request.responseCode = outcome.code;
                request.isNetworkError = outcome.networkError;
                request.error = request.aborted ? "Request aborted" : outcome.error;
                if (request.downloadHandler != null && outcome.data != null)
                {
                    request.downloadHandler.Receive(outcome.data);
                }
                request.cancel.Dispose();
                try
                {
                    request.operation.Complete();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        public void Dispose()
        {
            if (task != null && !task.IsCompleted)
            {
                aborted = true;
                cancel.Cancel();
            }
        }
    }
}
