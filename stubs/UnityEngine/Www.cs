// Stand-in for Unity's WWW and WWWForm (engine stand-in): real HTTP with HttpWebRequest on a background
// thread ("file://" URLs read local files at once); a coroutine that yields the WWW resumes when it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_Url;
        volatile bool m_IsDone;
        string m_Error;
        byte[] m_Bytes = new byte[0];
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
        HttpWebRequest m_Request;

        public WWW(string url) : this(url, null, null, "GET") { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers, "POST") { }

        public WWW(string url, byte[] postData) : this(url, postData, null, "POST") { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, "POST") { }

        WWW(string url, byte[] postData, Dictionary<string, string> headers, string method)
        {
            m_Url = url;
            // A local file is read at once, so what waits for it goes on in the next frame, as in Unity.
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                Run(postData, headers, method);
                return;
            }
            Thread worker = new Thread(() => Run(postData, headers ?? new Dictionary<string, string>(), method));
            worker.IsBackground = true;
            worker.Start();
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_IsDone; } }
        /// <summary>
        /// This is only 0 while running and 1 once done, unlike Unity, whose progress rises as the
        /// download goes on.
        /// </summary>
        public float progress { get { return m_IsDone ? 1f : 0f; } }
        public override bool keepWaiting { get { return !m_IsDone; } }

        // Null on success; the status line on an HTTP error; the failure's message otherwise.
        public string error { get { return m_IsDone ? m_Error : null; } }
        public byte[] bytes { get { return m_IsDone ? m_Bytes : new byte[0]; } }
        public string text { get { return m_IsDone ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
        public Dictionary<string, string> responseHeaders { get { return m_IsDone ? m_ResponseHeaders : new Dictionary<string, string>(); } }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                LoadImageIntoTexture(t);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (m_IsDone) tex.LoadImage(m_Bytes);
        }

        /// <summary>
        /// Once done without error, this gives a new AssetBundle made without the downloaded bytes,
        /// where Unity loads the bundle from them.
        /// </summary>
        public AssetBundle assetBundle { get { return m_IsDone && m_Error == null ? new AssetBundle() : null; } }

        public void Dispose()
        {
            HttpWebRequest request = m_Request;
            if (request != null) request.Abort();
        }

        void Run(byte[] postData, Dictionary<string, string> headers, string method)
        {
            try
            {
                if (m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = m_Url.Substring(7);
                    if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                    else m_Error = "Couldn't open file " + path;
                    return;
                }
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_Url);
                m_Request = request;
                request.Method = method;
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) request.ContentType = h.Value;
                    else if (h.Key.Equals("User-Agent", StringComparison.OrdinalIgnoreCase)) request.UserAgent = h.Value;
                    else if (h.Key.Equals("Accept", StringComparison.OrdinalIgnoreCase)) request.Accept = h.Value;
                    else request.Headers[h.Key] = h.Value;
                }
                if (method == "POST")
                {
                    if (request.ContentType == null) request.ContentType = "application/x-www-form-urlencoded";
                    byte[] body = postData ?? new byte[0];
                    request.ContentLength = body.Length;
                    using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
                }
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException e)
                {
                    response = e.Response as HttpWebResponse;
                    if (response == null) throw;
                    m_Error = (int)response.StatusCode + " " + response.StatusDescription;
                }
                using (response)
                {
                    m_ResponseHeaders["STATUS"] = "HTTP/" + response.ProtocolVersion + " " + (int)response.StatusCode + " " + response.StatusDescription;
                    foreach (string key in response.Headers.AllKeys) m_ResponseHeaders[key.ToUpperInvariant()] = response.Headers[key];
                    MemoryStream body = new MemoryStream();
                    using (Stream s = response.GetResponseStream()) s.CopyTo(body);
                    m_Bytes = body.ToArray();
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            finally
            {
                m_IsDone = true;
            }
        }
    }

    public sealed class WWWForm
    {
        class Field
        {
            public string name;
            public byte[] data;
            public string fileName;
            public string mimeType;
        }

        readonly List<Field> m_Fields = new List<Field>();
        readonly string m_Boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N");
        bool m_HasBinary;

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            // The part's charset is always given as utf-8, whatever Encoding is passed, where
            // Unity names the passed encoding.
            m_Fields.Add(new Field { name = fieldName, data = e.GetBytes(value ?? ""), mimeType = "text/plain; charset=\"utf-8\"" });
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_HasBinary = true;
            m_Fields.Add(new Field
            {
                name = fieldName,
                data = contents,
                fileName = fileName ?? (fieldName + ".dat"),
                mimeType = mimeType ?? "application/octet-stream",
            });
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Content-Type", m_HasBinary ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded" },
                };
            }
        }

        // URL-encoded (UTF-8) without binary data, multipart/form-data with it.
        public byte[] data
        {
            get
            {
                MemoryStream body = new MemoryStream();
                if (!m_HasBinary)
                {
                    List<string> pairs = new List<string>();
                    foreach (Field f in m_Fields)
                        pairs.Add(WebUtility.UrlEncode(f.name) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(f.data)));
                    return Encoding.UTF8.GetBytes(string.Join("&", pairs.ToArray()));
                }
                foreach (Field f in m_Fields)
                {
                    string head = "--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\""
                        + (f.fileName != null ? "; filename=\"" + f.fileName + "\"" : "")
                        + "\r\nContent-Type: " + f.mimeType + "\r\n\r\n";
                    Write(body, Encoding.UTF8.GetBytes(head));
                    Write(body, f.data);
                    Write(body, Encoding.UTF8.GetBytes("\r\n"));
                }
                Write(body, Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n"));
                return body.ToArray();
            }
        }

        static void Write(Stream s, byte[] bytes) { s.Write(bytes, 0, bytes.Length); }
    }
}
