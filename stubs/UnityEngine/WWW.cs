// Stand-in for the game engine's WWW: new WWW(url, form) really sends the form as an HTTP POST
// (HttpClient; the proxy settings of the environment apply). isDone turns true once the answer or
// the error is in; a coroutine yielding the WWW waits until then.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient();

        private volatile bool done;
        private string responseText = "";
        private string responseError;

        public WWW(string url, WWWForm form)
        {
            Task.Run(() => Send(url, form));
        }

        private async Task Send(string url, WWWForm form)
        {
            try
            {
                using (FormUrlEncodedContent content = new FormUrlEncodedContent(form.fields))
                using (HttpResponseMessage response = await client.PostAsync(url, content).ConfigureAwait(false))
                {
                    responseText = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        responseError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                responseError = e.Message;
            }
            done = true;
        }

        public bool isDone
        {
            get { return done; }
        }

        /// <summary>The answer's body ("" until it is in).</summary>
        public string text
        {
            get { return done ? responseText : ""; }
        }

        /// <summary>Null when the request succeeded; otherwise what went wrong.</summary>
        public string error
        {
            get { return done ? responseError : null; }
        }

        public override bool keepWaiting
        {
            get { return !done; }
        }
    }
}
