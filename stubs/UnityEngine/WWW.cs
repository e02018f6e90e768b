// Stand-in for Unity's WWW: a real HTTP GET started at construction. A coroutine that yields it
// waits until isDone (CustomYieldWait). error is null on success, else the failure's message.
// Setting: no fixed address that the code names is ever called. A URL's host must be mapped in
// hostMap to a base URL on this machine (same path and query are fetched from there); an
// unmapped host fails at once, as if unreachable. The map starts from the environment variable
// WWW_HOSTS, e.g. WWW_HOSTS="settings.example=http://127.0.0.1:8080" (pairs separated by ';').
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldWait
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public static readonly Dictionary<string, string> hostMap = new Dictionary<string, string>();

        readonly Task task;
        byte[] data;
        string failure;

        static WWW()
        {
            foreach (string pair in (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                hostMap[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
            }
        }

        public WWW(string url)
        {
            task = Fetch(url);
        }

        public bool isDone { get { return task.IsCompleted; } }

        public string error { get { return isDone ? failure : null; } }

        public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        async Task Fetch(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                string local;
                if (!hostMap.TryGetValue(uri.Host, out local))
                {
                    failure = "Cannot resolve host " + uri.Host + " (not mapped in WWW_HOSTS)";
                    return;
                }
                url = local.TrimEnd('/') + uri.PathAndQuery;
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
    }
}
