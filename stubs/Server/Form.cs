// Stand-in for the web back end: reads the fields of a form post, url-encoded or multipart/form-data.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Server
{
    public class Form
    {
        readonly Dictionary<string, byte[]> values = new Dictionary<string, byte[]>();

        public static Form Read(HttpListenerRequest request)
        {
            Form form = new Form();
            MemoryStream body = new MemoryStream();
            request.InputStream.CopyTo(body);
            string type = request.ContentType ?? string.Empty;
            if (type.StartsWith("multipart/form-data"))
            {
                string boundary = Regex.Match(type, "boundary=\"?([^\";]+)").Groups[1].Value;
                form.ReadMultipart(body.ToArray(), Encoding.ASCII.GetBytes("--" + boundary));
            }
            else
            {
                foreach (string pair in Encoding.UTF8.GetString(body.ToArray()).Split('&'))
                {
                    int equals = pair.IndexOf('=');
                    if (equals > 0)
                    {
                        form.values[WebUtility.UrlDecode(pair.Substring(0, equals))] =
                            Encoding.UTF8.GetBytes(WebUtility.UrlDecode(pair.Substring(equals + 1)));
                    }
                }
            }
            return form;
        }

        /// <summary>
        /// Each part: the delimiter, CRLF, headers, a blank line, the content, CRLF before the next
        /// delimiter; the last delimiter is followed by "--".
        /// </summary>
        void ReadMultipart(byte[] body, byte[] delimiter)
        {
            int position = IndexOf(body, delimiter, 0);
            while (position >= 0 && position + delimiter.Length + 2 <= body.Length && body[position + delimiter.Length] != '-')
            {
                int headerStart = position + delimiter.Length + 2;
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headerStart);
                int next = headerEnd < 0 ? -1 : IndexOf(body, delimiter, headerEnd);
                if (next < 0)
                {
                    return;
                }
                string headers = Encoding.UTF8.GetString(body, headerStart, headerEnd - headerStart);
                string name = Regex.Match(headers, "[; ]name=\"([^\"]*)\"").Groups[1].Value;
                byte[] content = new byte[System.Math.Max(0, next - 2 - (headerEnd + 4))];
                System.Array.Copy(body, headerEnd + 4, content, 0, content.Length);
                values[name] = content;
                position = next;
            }
        }

        static int IndexOf(byte[] data, byte[] pattern, int start)
        {
            for (int i = start; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        public byte[] GetBytes(string name)
        {
            byte[] value;
            return values.TryGetValue(name, out value) ? value : null;
        }

        public string Get(string name)
        {
            byte[] value = GetBytes(name);
            return value == null ? null : Encoding.UTF8.GetString(value);
        }

        public IEnumerable<string> Names
        {
            get { return values.Keys; }
        }
    }
}
