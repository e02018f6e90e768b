// Stand-in for Unity's WWW: a real HTTP GET started at construction. A coroutine that yields it
// waits until isDone (CustomYieldWait). error is null on success, else the failure's message.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldWait, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly Task task;
        byte[] data;
        string failure;

        public WWW(string url)
        {
            this.url = url;
            task = Fetch(url);
        }

        public string url { get; private set; }

        public bool isDone { get { return task.IsCompleted; } }

        public string error { get { return isDone ? failure : null; } }

        public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false))
                {
                    data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        public void Dispose()
        {
        }
    }
}
