// Stand-in for the Unity engine: its web request, doing the real HTTP GET.
using System;
using System.Net.Http;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Performs the GET inside SendWebRequest, blocking until the body is read, so isDone is
    /// already true on return, unlike Unity's asynchronous request.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
        readonly string url;

        UnityWebRequest(string url) => this.url = url;

        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public void SendWebRequest()
        {
            try
            {
                using var response = client.GetAsync(url).GetAwaiter().GetResult();
                downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                error = response.IsSuccessStatusCode ? null : $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (HttpRequestException e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
            isDone = true;
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}
