// Stand-in for Unity's WWWForm and UnityWebRequest: a url-encoded POST through HttpClient. With no
// connection, responseCode is 0 and error holds the failure's text.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private string url;
        private WWWForm form;
        private Task task;

        public long responseCode { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone => task != null && task.IsCompleted;

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest { url = uri, form = formData };
        }

        /// <summary>
        /// Returns nothing here, while Unity returns a UnityWebRequestAsyncOperation. Progress can
        /// only be followed through isDone.
        /// </summary>
        public void SendWebRequest()
        {
            task = Send();
        }

        private async Task Send()
        {
            try
            {
                var content = new FormUrlEncodedContent(form?.fields ?? new List<KeyValuePair<string, string>>());
                using var response = await client.PostAsync(url, content, cancel.Token);
                responseCode = (long)response.StatusCode;
                downloadHandler.text = await response.Content.ReadAsStringAsync(cancel.Token);
                if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                responseCode = 0;
                error = e.Message;
            }
        }

        public void Dispose()
        {
            // Only cancels a pending send. Unity's Dispose also frees the request's resources.
            cancel.Cancel();
        }
    }
}
