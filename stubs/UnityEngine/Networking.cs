// Stand-in for UnityEngine.Networking.UnityWebRequest as the game's server calls use it: a real HTTP form POST
// (System.Net.Http) that runs in the background; a coroutine waits for it with
// `yield return request.SendWebRequest()`, then reads downloadHandler.text, isNetworkError, isHttpError and
// error. Unity is not available here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler { public string text; }

    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        string url;
        HttpContent content;
        volatile bool done;
        public DownloadHandler downloadHandler = new DownloadHandler();
        public long responseCode;
        public bool isNetworkError, isHttpError;
        public string error;
        public bool isDone { get { return done; } }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            return new UnityWebRequest { url = uri, content = new FormUrlEncodedContent(formFields) };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await client.PostAsync(url, content);
                    responseCode = (long)response.StatusCode;
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                    isHttpError = !response.IsSuccessStatusCode;
                    if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.Message;
                }
                done = true;
            });
            return new UnityWebRequestAsyncOperation { request = this };
        }
    }

    /// <summary>Yielded from a coroutine, it waits (a frame at a time) until the request is done.</summary>
    public class UnityWebRequestAsyncOperation : IEnumerator
    {
        internal UnityWebRequest request;
        public bool isDone { get { return request.isDone; } }
        public object Current { get { return null; } }
        public bool MoveNext() { return !request.isDone; }
        public void Reset() { }
    }
}
