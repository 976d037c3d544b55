// Stand-in for UnityEngine.Networking (UnityWebRequest, DownloadHandler): real HTTP through HttpClient.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    // What SendWebRequest returns. The coroutine that yields it goes on in the next frame, which waits
    // for the answer: an answer always comes one frame after the request, never depending on real time.
    public class UnityWebRequestAsyncOperation : CustomYieldInstruction
    {
        internal Task task;
        private bool yielded;

        public override bool keepWaiting
        {
            get
            {
                if (!yielded) { yielded = true; return true; }
                task.Wait();
                return false;
            }
        }
    }

    public class UnityWebRequest
    {
        internal static readonly HttpClient httpClient = new HttpClient();

        private readonly HttpMethod method;
        private readonly string url;
        private readonly HttpContent content;
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public long responseCode { get; private set; }
        public string error { get; private set; }

        private UnityWebRequest(HttpMethod method, string url, HttpContent content)
        {
            this.method = method;
            this.url = url;
            this.content = content;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(HttpMethod.Get, uri, null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(HttpMethod.Post, uri, (formData ?? new WWWForm()).ToContent());
        }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation { task = Send() };
        }

        private async Task Send()
        {
            HttpRequestMessage message = new HttpRequestMessage(method, url) { Content = content };
            foreach (KeyValuePair<string, string> header in headers)
            {
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && content != null)
                {
                    content.Headers.Remove(header.Key);
                    content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            try
            {
                using (HttpResponseMessage response = await httpClient.SendAsync(message).ConfigureAwait(false))
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (System.Exception e)
            {
                // A failed transport reports the .NET exception message, whose wording is not that
                // of Unity's error strings.
                error = e.Message;
            }
        }
    }
}
