// Stand-in for the Unity engine: WWW and WWWForm, real HTTP requests run on a background task.
// GAME_HOST_MAP ("host=ip:port,host2=ip:port") sends the URLs of the listed hosts over http to the
// given address; other URLs are used as they are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        private class Part
        {
            public string Name;
            public byte[] Data;
            public string FileName;
            public string MimeType;
        }

        private readonly List<Part> mParts = new List<Part>();
        private bool mMultipart;

        public void AddField(string fieldName, string value, Encoding e = null)
        {
            Encoding encoding = e ?? Encoding.UTF8;
            Part p = new Part();
            p.Name = fieldName;
            p.Data = encoding.GetBytes(value ?? string.Empty);
            p.MimeType = "text/plain; charset=\"" + encoding.WebName + "\"";
            mParts.Add(p);
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            Part p = new Part();
            p.Name = fieldName;
            p.Data = contents ?? new byte[0];
            p.FileName = "file.dat";
            p.MimeType = "application/octet-stream";
            mParts.Add(p);
            mMultipart = true;
        }

        // Fields only: application/x-www-form-urlencoded; with binary data: multipart/form-data.
        internal HttpContent ToContent()
        {
            if (!mMultipart)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Part p in mParts)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append('&');
                    }
                    sb.Append(Escape(Encoding.UTF8.GetBytes(p.Name))).Append('=').Append(Escape(p.Data));
                }
                ByteArrayContent urlEncoded = new ByteArrayContent(Encoding.ASCII.GetBytes(sb.ToString()));
                urlEncoded.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                return urlEncoded;
            }

            string boundary = Guid.NewGuid().ToString("N");
            MemoryStream body = new MemoryStream();
            foreach (Part p in mParts)
            {
                string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + p.Name + "\"";
                if (p.FileName != null)
                {
                    head += "; filename=\"" + p.FileName + "\"";
                }
                head += "\r\nContent-Type: " + p.MimeType + "\r\n\r\n";
                WriteText(body, head);
                body.Write(p.Data, 0, p.Data.Length);
                WriteText(body, "\r\n");
            }
            WriteText(body, "--" + boundary + "--\r\n");
            ByteArrayContent multipart = new ByteArrayContent(body.ToArray());
            multipart.Headers.TryAddWithoutValidation("Content-Type", "multipart/form-data; boundary=\"" + boundary + "\"");
            return multipart;
        }

        private static void WriteText(Stream s, string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            s.Write(b, 0, b.Length);
        }

        private static string Escape(byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in data)
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '~')
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append('%').Append(b.ToString("X2"));
                }
            }
            return sb.ToString();
        }
    }

    public class WWW
    {
        private static readonly HttpClient sClient = new HttpClient();

        private byte[] mBytes;
        private string mError;
        private int mDone;

        // A GET request.
        public WWW(string url)
        {
            Task.Run(() => Run(url, null));
        }

        // A POST of the form.
        public WWW(string url, WWWForm form)
        {
            HttpContent content = form.ToContent();
            Task.Run(() => Run(url, content));
        }

        // There is no cache: the file or URL is read each time.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            // The version argument is ignored; Unity's version of this call uses it to decide
            // whether a cached AssetBundle can be reused.
            return new WWW(url);
        }

        public bool isDone
        {
            get { return Volatile.Read(ref mDone) != 0; }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        // Null on success; otherwise the HTTP status or the failure's message.
        public string error
        {
            get { return isDone ? mError : null; }
        }

        public byte[] bytes
        {
            get { return isDone && mBytes != null ? mBytes : new byte[0]; }
        }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        private async Task Run(string url, HttpContent content)
        {
            try
            {
                Uri uri = MapUrl(url);
                if (uri.IsFile)
                {
                    mBytes = await File.ReadAllBytesAsync(uri.LocalPath);
                }
                else
                {
                    using (HttpResponseMessage response = content == null ? await sClient.GetAsync(uri) : await sClient.PostAsync(uri, content))
                    {
                        mBytes = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                mError = e.Message;
            }
            Volatile.Write(ref mDone, 1);
        }

        private static Uri MapUrl(string url)
        {
            UriBuilder builder = new UriBuilder(url);
            string map = Environment.GetEnvironmentVariable("GAME_HOST_MAP");
            if (string.IsNullOrEmpty(map))
            {
                return builder.Uri;
            }
            foreach (string entry in map.Split(','))
            {
                int eq = entry.IndexOf('=');
                if (eq < 0 || !string.Equals(entry.Substring(0, eq).Trim(), builder.Host, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string target = entry.Substring(eq + 1).Trim();
                int colon = target.LastIndexOf(':');
                builder.Scheme = "http";
                builder.Host = colon < 0 ? target : target.Substring(0, colon);
                builder.Port = colon < 0 ? 80 : int.Parse(target.Substring(colon + 1));
                break;
            }
            return builder.Uri;
        }
    }
}
