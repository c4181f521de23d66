// Stand-in for Unity's WWW and WWWForm: a real HTTP request (GET, or multipart POST with a form) through HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<(string name, string value, byte[] data, string file, string mime)> fields = new List<(string, string, byte[], string, string)>();
        public void AddBinaryData(string name, byte[] data, string fileName = null, string mimeType = null) => fields.Add((name, null, data, fileName ?? name + ".dat", mimeType ?? "application/octet-stream"));
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        public string url { get; }
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        // The frame loop does not sleep, so game time does not cover a request's real time: the
        // first look at isDone waits for the answer (at most the client's timeout).
        public bool isDone => task.Wait(client.Timeout);
        public WWW(string url, WWWForm form) { this.url = url; task = Task.Run(() => Send(form)); }
        async Task Send(WWWForm form)
        {
            try
            {
                HttpResponseMessage r;
                if (form == null) r = await client.GetAsync(url);
                else
                {
                    var content = new MultipartFormDataContent();
                    foreach (var f in form.fields)
                    {
                        if (f.data == null) { content.Add(new StringContent(f.value ?? ""), f.name); continue; }
                        var b = new ByteArrayContent(f.data);
                        b.Headers.ContentType = MediaTypeHeaderValue.Parse(f.mime);
                        content.Add(b, f.name, f.file);
                    }
                    r = await client.PostAsync(url, content);
                }
                bytes = await r.Content.ReadAsByteArrayAsync();
                text = System.Text.Encoding.UTF8.GetString(bytes);
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
        }
        public void Dispose() { }
    }
}
