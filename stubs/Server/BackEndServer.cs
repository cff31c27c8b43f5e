// Stand-in for the web back end (can't be had here): login, tokens, version check, licence refusal and files, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace Server
{
    /// <summary>
    /// Accounts are the lines "email password" of accounts.txt in the data folder; version.json there
    /// holds the newest version ({"VersionCode", "VersionName", "VersionInfo"}); files/ is served
    /// under /files/ (the installer as VersionName.exe, firmware.zip and version).
    /// </summary>
    public class BackEndServer
    {
        public const string ClientPath = "/myswservice/client/";

        internal static readonly JavaScriptSerializer Json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };

        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        readonly Dictionary<string, RSACryptoServiceProvider> sessions = new Dictionary<string, RSACryptoServiceProvider>();
        readonly SwingStore store;
        Thread thread;

        /// <summary>
        /// Each request served, as "path [form fields] -> status", oldest first.
        /// </summary>
        public readonly List<string> Requests = new List<string>();

        public int Port { get; private set; }
        public string DataFolder { get; private set; }

        public string BaseUrl
        {
            get { return "http://127.0.0.1:" + Port; }
        }

        /// <summary>
        /// Port 0 takes a free port; Port holds it.
        /// </summary>
        public BackEndServer(int port, string dataFolder)
        {
            if (port == 0)
            {
                System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            DataFolder = Path.GetFullPath(dataFolder);
            store = new SwingStore(DataFolder);
        }

        public void Start()
        {
            Directory.CreateDirectory(DataFolder);
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
            thread.Join();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Reply reply;
                Form form = null;
                try
                {
                    form = Form.Read(context.Request);
                    reply = Handle(context.Request.Url.AbsolutePath, form);
                }
                catch (ArgumentException e)
                {
                    reply = Reply.Of(400, new { status = 0, msg = e.Message });
                }
                catch (Exception e)
                {
                    reply = Reply.Of(500, new { status = 0, msg = e.Message });
                }
                string request = string.Format("{0} [{1}] -> {2}", context.Request.Url.AbsolutePath,
                    form == null ? string.Empty : string.Join(",", form.Names), reply.Status);
                lock (Requests)
                {
                    Requests.Add(request);
                }
                Console.WriteLine(context.Request.HttpMethod + " " + request);
                try
                {
                    context.Response.StatusCode = reply.Status;
                    context.Response.ContentType = reply.Type;
                    context.Response.ContentLength64 = reply.Body.Length;
                    context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                    context.Response.Close();
                }
                catch (Exception e)
                {
                    Console.WriteLine("reply not sent: " + e.Message);
                }
            }
        }

        Reply Handle(string path, Form form)
        {
            if (path.StartsWith("/files/"))
            {
                return Reply.File(Path.Combine(DataFolder, "files"), path.Substring("/files/".Length));
            }
            if (!path.StartsWith(ClientPath))
            {
                return Reply.Of(404, new { status = 0, msg = "no such path" });
            }
            string name = path.Substring(ClientPath.Length);
            if (name.StartsWith("swingData/"))
            {
                return store.SwingData(name.Substring("swingData/".Length));
            }
            switch (name)
            {
                case "preLogin":
                    return PreLogin();
                case "activation":
                    // The licence server: activation is always refused, whatever is sent; no key is made.
                    return Reply.Of(403, new { flg = false, msg = "activation refused" });
                case "userLogin":
                    return SecureLogin(form);
                case "checkLogin":
                    return Reply.Text(200, "true");
                case "chkVersion":
                    return CheckVersion(form.Get("zalrovex_version"));
                case "login":
                    return Login(form.Get("email"), form.Get("password"));
                case "loadSwingData":
                    return store.Load(form.Get("swing_id"), BaseUrl + ClientPath + "swingData/");
            }
            string account;
            lock (tokens)
            {
                tokens.TryGetValue(form.Get("token") ?? string.Empty, out account);
            }
            if (account == null)
            {
                return Reply.Of(401, new { status = 0, msg = "invalid token" });
            }
            switch (name)
            {
                case "userDataCheck":
                    return store.StoreUsers(account, form.Get("jsonData"));
                case "syncUserInfo":
                    return store.StoreUsersData(account, form.Get("data"));
                case "uploadFileCheck":
                    return store.Check(form.Get("jsonData"));
                case "syncSwingDataList":
                    return store.StoreMappings(form.Get("jsonData"));
                case "uploadSwingData":
                    return store.UploadSwing(account, form);
                case "uploadComment":
                    return store.UploadPart(form, "comments", ".json", form.GetBytes("commentData"));
                case "uploadSnapShot":
                    return store.UploadPart(form, "snapshots", ".jpg", form.GetBytes("imageData"));
            }
            return Reply.Of(404, new { status = 0, msg = "no such endpoint" });
        }

        string PasswordOf(string email)
        {
            string file = Path.Combine(DataFolder, "accounts.txt");
            if (email != null && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (fields.Length >= 2 && fields[0] == email)
                    {
                        return fields[1];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// UrlConfig.LoginUrl: a known account and its password get a token; the coach id is the email.
        /// </summary>
        Reply Login(string email, string password)
        {
            string known = PasswordOf(email);
            if (known == null || known != password)
            {
                return Reply.Of(200, new { status = 0, msg = "unknown account or wrong password" });
            }
            string token = Guid.NewGuid().ToString("N");
            lock (tokens)
            {
                tokens[token] = email;
            }
            return Reply.Of(200, new { status = 1, coachID = email, token = token });
        }

        Reply PreLogin()
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024);
            string sessionId = Guid.NewGuid().ToString("N");
            lock (sessions)
            {
                sessions[sessionId] = rsa;
            }
            return Reply.Of(200, new { sessionid = sessionId, public_key = rsa.ToXmlString(false) });
        }

        /// <summary>
        /// NetSynchronization's login: the email comes RSA-encrypted with the session's key, and the
        /// device must hold a security key from activation. Activation never issues one, so this
        /// login is refused once the session and account are checked.
        /// </summary>
        Reply SecureLogin(Form form)
        {
            RSACryptoServiceProvider rsa;
            lock (sessions)
            {
                sessions.TryGetValue(form.Get("sessionid") ?? string.Empty, out rsa);
            }
            if (rsa == null)
            {
                return Reply.Of(200, new { flg = false, msg = "unknown session" });
            }
            string email = Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(form.Get("email") ?? string.Empty), false));
            if (PasswordOf(email) == null)
            {
                return Reply.Of(200, new { flg = false, msg = "unknown account" });
            }
            return Reply.Of(200, new { flg = false, msg = "security key not issued by this server" });
        }

        Reply CheckVersion(string clientVersion)
        {
            string file = Path.Combine(DataFolder, "version.json");
            if (!File.Exists(file))
            {
                return Reply.Of(200, new { flg = false, msg = "no version on the server" });
            }
            Dictionary<string, object> version = (Dictionary<string, object>)Json.DeserializeObject(File.ReadAllText(file));
            int code = Convert.ToInt32(version["VersionCode"]);
            int current;
            bool latest = int.TryParse(clientVersion, out current) && current >= code;
            string name = version["VersionName"].ToString();
            return Reply.Of(200, new
            {
                flg = true,
                VersionCode = code,
                Latest = latest,
                VersionUrl = BaseUrl + "/files/" + Uri.EscapeDataString(name) + ".exe",
                VersionInfo = version.ContainsKey("VersionInfo") ? version["VersionInfo"] : string.Empty,
                VersionName = name
            });
        }
    }

    internal class Reply
    {
        public int Status;
        public string Type;
        public byte[] Body;

        public static Reply Text(int status, string text)
        {
            return new Reply { Status = status, Type = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) };
        }

        public static Reply Of(int status, object json)
        {
            return new Reply { Status = status, Type = "application/json; charset=utf-8", Body = Encoding.UTF8.GetBytes(BackEndServer.Json.Serialize(json)) };
        }

        public static Reply File(string folder, string relativePath)
        {
            string file = Path.GetFullPath(Path.Combine(folder, Uri.UnescapeDataString(relativePath)));
            if (!file.StartsWith(Path.GetFullPath(folder) + Path.DirectorySeparatorChar) || !System.IO.File.Exists(file))
            {
                return Of(404, new { status = 0, msg = "no such file" });
            }
            return new Reply { Status = 200, Type = "application/octet-stream", Body = System.IO.File.ReadAllBytes(file) };
        }
    }
}
