// Stand-in for UnityEngine.Networking's texture download: no connection is made; the request is done
// on the next frame, successful, with a blank placeholder texture named after the address.
using System;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        internal Texture2D texture;

        public string url { get; }
        public string error { get; internal set; }

        internal UnityWebRequest(string url) { this.url = url; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            Engine.NextFrame(() =>
            {
                texture = new Texture2D { name = url };
                operation.Complete();
            });
            return operation;
        }

        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri);
    }

    public static class DownloadHandlerTexture
    {
        public static Texture2D GetContent(UnityWebRequest www) => www.texture;
    }
}
