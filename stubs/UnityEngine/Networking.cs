// A stand-in for the Unity engine: web requests. They are real HTTP requests made through the
// framework's HttpClient on a worker thread; a coroutine yields on them until they finish.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>A POST of the body with the given headers, sent at once.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly Task<(string text, string error)> request;

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            request = Post(url, postData, headers);
        }

        public override bool keepWaiting => !request.IsCompleted;

        /// <summary>Nothing native to release here: the request cleans up after itself.</summary>
        public void Dispose() { }

        /// <summary>The response body ("" until done or when nothing came back).</summary>
        public string text => request.IsCompleted ? request.Result.text : "";

        /// <summary>Null on success; else "404 Not Found" or what went wrong with the connection.</summary>
        public string error => request.IsCompleted ? request.Result.error : null;

        static async Task<(string, string)> Post(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                using var message = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData ?? new byte[0]) };
                message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                foreach (KeyValuePair<string, string> header in headers ?? new Dictionary<string, string>())
                    Networking.Web.SetHeader(message, header.Key, header.Value);
                using HttpResponseMessage response = await Networking.Web.client.SendAsync(message).ConfigureAwait(false);
                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                int code = (int)response.StatusCode;
                return (body, code >= 400 ? $"{code} {response.ReasonPhrase}" : null);
            }
            catch (Exception e)
            {
                return ("", e.Message);
            }
        }
    }
}

namespace UnityEngine.Networking
{
    static class Web
    {
        internal static readonly HttpClient client = new HttpClient();

        /// <summary>Adds a request header; the ones HttpClient keeps on the body (Content-Type...) go
        /// there, replacing the body's own.</summary>
        internal static void SetHeader(HttpRequestMessage message, string name, string value)
        {
            if (message.Headers.TryAddWithoutValidation(name, value)) return;
            message.Content ??= new ByteArrayContent(new byte[0]);
            message.Content.Headers.Remove(name);
            message.Content.Headers.TryAddWithoutValidation(name, value);
        }
    }

    public class UnityWebRequest
    {
        readonly string url;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Task<(long code, string error)> request;

        UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, "DELETE");

        public string method { get; set; }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        /// <summary>Nothing native to release here: the request cleans up after itself.</summary>
        public void Dispose() { }

        /// <summary>The HTTP status code; 0 until a response came (or when none could).</summary>
        public long responseCode => request != null && request.IsCompleted ? request.Result.code : 0;

        /// <summary>Null on success; else "HTTP/1.1 404 Not Found" or what went wrong with the connection.</summary>
        public string error => request != null && request.IsCompleted ? request.Result.error : null;

        /// <summary>Sends the request; the returned operation is done when the response has come.</summary>
        public AsyncOperation SendWebRequest()
        {
            if (request != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            request = Send();
            var operation = new RequestOperation();
            request.ContinueWith(_ => operation.Finish(), TaskContinuationOptions.ExecuteSynchronously);
            return operation;
        }

        async Task<(long, string)> Send()
        {
            try
            {
                using var message = new HttpRequestMessage(new HttpMethod(method), url);
                foreach (KeyValuePair<string, string> header in headers) Web.SetHeader(message, header.Key, header.Value);
                using HttpResponseMessage response = await Web.client.SendAsync(message).ConfigureAwait(false);
                int code = (int)response.StatusCode;
                return (code, code >= 400 ? $"HTTP/1.1 {code} {response.ReasonPhrase}" : null);
            }
            catch (Exception e)
            {
                return (0, e.Message);
            }
        }

        sealed class RequestOperation : AsyncOperation
        {
            internal void Finish() => isDone = true;
        }
    }
}
