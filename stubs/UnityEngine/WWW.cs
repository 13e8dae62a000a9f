// Stand-in for Unity's WWW download (an HTTP GET in the background) and JsonUtility.
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task download;
        byte[] bytes;

        public WWW(string url)
        {
            // UNITY_WWW_HOST (e.g. http://127.0.0.1:8123) replaces the scheme and host, to serve the downloads from this machine.
            var host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
            if (!string.IsNullOrEmpty(host)) url = host.TrimEnd('/') + new Uri(url).PathAndQuery;
            download = Get(url);
        }

        async Task Get(string url)
        {
            try
            {
                using var response = await client.GetAsync(url);
                if (response.IsSuccessStatusCode) bytes = await response.Content.ReadAsByteArrayAsync();
                else error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }

        internal bool isDone => download.IsCompleted;
        public float progress => isDone ? 1 : 0;
        public string error { get; private set; }
        public string text => Encoding.UTF8.GetString(bytes ?? Array.Empty<byte>());

        // Data that is no image leaves an 8 x 8 texture, as Unity does.
        public void LoadImageIntoTexture(Texture2D texture)
        {
            try
            {
                var image = ImageResult.FromMemory(bytes);
                (texture.width, texture.height) = (image.Width, image.Height);
            }
            catch (Exception) { (texture.width, texture.height) = (8, 8); }
        }

        public void Dispose() { }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}
