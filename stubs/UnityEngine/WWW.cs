// Stands in for the Unity engine's WWW and WWWForm: really fetches (GET) or posts a form (POST)
// over HTTP with HttpClient. The request runs in the background; the frame loop waits at the end
// of the frame for every request started in it, so a request is done by the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            _fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(Encode()); }
        }

        internal string Encode()
        {
            return string.Join("&", _fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)));
        }
    }

    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient _client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
        private static readonly List<WWW> _pending = new List<WWW>();
        private readonly Task _task;
        private byte[] _bytes = new byte[0];
        private string _error;

        public WWW(string url) : this(url, (WWWForm)null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            HttpRequestMessage request;
            if (form == null)
            {
                request = new HttpRequestMessage(HttpMethod.Get, url);
            }
            else
            {
                request = new HttpRequestMessage(HttpMethod.Post, url);
                request.Content = new StringContent(form.Encode(), Encoding.UTF8, "application/x-www-form-urlencoded");
            }
            _task = Send(request);
            lock (_pending)
            {
                _pending.Add(this);
            }
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
            }
            _task = Send(request);
            lock (_pending)
            {
                _pending.Add(this);
            }
        }

        private async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await _client.SendAsync(request).ConfigureAwait(false))
                {
                    _bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    // Keys are upper-cased as in Unity, but no STATUS entry holding the status
                    // line is added, which Unity's responseHeaders carries.
                    responseHeaders = response.Headers.Concat(response.Content.Headers).ToDictionary(h => h.Key.ToUpperInvariant(), h => string.Join(", ", h.Value));
                    if (!response.IsSuccessStatusCode)
                    {
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                _error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                request.Dispose();
            }
        }

        public string url { get; private set; }

        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

        public bool isDone
        {
            get { return _task.IsCompleted; }
        }

        /// <summary>
        /// Jumps from 0 straight to 1 when the request finishes, and uploadProgress does the same;
        /// Unity's progress rises in steps as the transfer proceeds.
        /// </summary>
        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public float uploadProgress
        {
            get { return isDone ? 1f : 0f; }
        }

        /// <summary>The error text, or null when the request succeeded (empty while it runs, as in Unity).</summary>
        public string error
        {
            get { return isDone ? _error : null; }
        }

        public byte[] bytes
        {
            get { return isDone ? _bytes : new byte[0]; }
        }

        public string text
        {
            get { return isDone ? Encoding.UTF8.GetString(_bytes) : string.Empty; }
        }

        public AssetBundle assetBundle
        {
            get { return isDone ? AssetBundle.CreateFromMemoryImmediate(_bytes) : null; }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(1, 1);
                t.LoadImage(bytes);
                return t;
            }
        }

        /// <summary>
        /// The body is empty, so the request keeps running and its results stay readable, whereas
        /// Unity's Dispose aborts a download still in progress.
        /// </summary>
        public void Dispose()
        {
        }

        public static string EscapeURL(string s)
        {
            // Spaces come out as %20 here, where Unity's EscapeURL writes a plus sign.
            return Uri.EscapeDataString(s);
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        /// <summary>Waits for every request started so far (called by the frame loop at the end of a frame).</summary>
        internal static void WaitForPending()
        {
            WWW[] pending;
            lock (_pending)
            {
                pending = _pending.ToArray();
                _pending.Clear();
            }
            foreach (WWW w in pending)
            {
                try
                {
                    w._task.Wait();
                }
                catch (AggregateException)
                {
                }
            }
        }
    }
}
