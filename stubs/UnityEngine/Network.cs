// Stand-in for Unity's WWW and WWWForm (UnityEngine): a real HTTP POST with HttpClient, which honours
// HTTP_PROXY; "yield return www" waits for the answer.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Sends the form fields URL-encoded through HttpClient, using HTTP_PROXY when it is set and a
    /// 10-second timeout, and every WWW property waits on that request, so yielding a WWW stalls
    /// the frame until the answer arrives, unlike Unity, where frames keep running while a WWW
    /// loads.
    /// </summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<string> request;
        string failure;

        public WWW(string url, WWWForm form)
        {
            request = Post(url, form);
        }

        async Task<string> Post(string url, WWWForm form)
        {
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
            HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
            try
            {
                using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
                using (HttpResponseMessage r = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false))
                {
                    string body = await r.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
                    return body;
                }
            }
            catch (Exception e)
            {
                failure = e.GetBaseException().Message;
                return "";
            }
        }

        /// <summary>Blocks until the answer is in, so the coroutine resumes on the next frame.</summary>
        public override bool keepWaiting { get { request.Wait(); return false; } }
        public string error { get { request.Wait(); return failure; } }
        public string text { get { request.Wait(); return request.Result; } }

        public void Dispose() { }
    }
}
