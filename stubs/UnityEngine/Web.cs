// Stand-in for UnityEngine.WWW: a GET over HttpClient, through the same exchange as UnityWebRequest
// (see Networking.cs): the answer is taken in during an Engine.Step, and a coroutine that yields the
// WWW resumes once it is done. error is null on a 2xx answer, the status line on another, the
// failure's message when no answer came; text and bytes read the body, texture loads it as a PNG.
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        Texture2D image;

        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = Array.Empty<byte>();
        public string text => HttpExchange.Text(bytes);

        /// <summary>The body loaded as a PNG (see Texture2D.LoadImage), named after the address; 2x2 when the body is no PNG.</summary>
        public Texture2D texture
        {
            get
            {
                if (image != null) return image;
                var loaded = new Texture2D(2, 2) { name = url };
                loaded.LoadImage(bytes);
                if (isDone) image = loaded;
                return loaded;
            }
        }

        public override bool keepWaiting => !isDone;

        public WWW(string url)
        {
            this.url = url;
            HttpExchange.Start("GET", url, null, new System.Collections.Generic.List<(string, string)>(), answer =>
            {
                error = answer.error;
                bytes = answer.body;
                isDone = true;
            });
        }

        public void Dispose() { }
    }
}
