// Stands in for UnityEngine.WWW: file:// URLs are read at once; http(s):// URLs are really requested in the
// background (so they end with an error when there is no network). A coroutine yielding it waits for isDone.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        volatile bool finished;
        byte[] data;
        string err;

        public WWW(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring(7);
                if (path.StartsWith("/") && !(path.Length > 2 && path[2] == ':')) path = "/" + path.TrimStart('/');
                else path = path.TrimStart('/');
                try { data = File.ReadAllBytes(path); }
                catch (Exception) { err = "Couldn't open file " + path; }
                finished = true;
            }
            else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                Task.Run(async () =>
                {
                    try { data = await client.GetByteArrayAsync(url); }
                    catch (Exception e) { err = e.GetBaseException().Message; }
                    finished = true;
                });
            else
            {
                err = "<url> malformed";
                finished = true;
            }
        }

        public bool isDone { get { return finished; } }
        public string error { get { return finished ? err : null; } }
        public byte[] bytes { get { return finished && data != null ? data : new byte[0]; } }

        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }

        public void Dispose() { }
    }
}
