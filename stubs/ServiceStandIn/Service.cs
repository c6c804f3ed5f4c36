// Stand-in for the vendor's remote service (speech renderer, sign-in, billing, ads and object store) that the
// program talks to through its appSettings addresses. It keeps everything in memory and computes every reply
// from the request; catalogues come from catalog.json. Billing always answers unpaid, and no user is ever VIP:
// each user has a free allowance of synthesized characters.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using tts.Utils;

namespace ServiceStandIn
{
    public partial class Service : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly JObject catalog;
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        int counter;

        /// <summary>
        /// Address the stand-in answers on, e.g. http://127.0.0.1:8700
        /// </summary>
        public string Base { get; }

        Service(int port)
        {
            Base = "http://127.0.0.1:" + port;
            using (var reader = new StreamReader(typeof(Service).Assembly.GetManifestResourceStream("catalog.json"), Encoding.UTF8))
            {
                catalog = JObject.Parse(reader.ReadToEnd());
            }
            listener.Prefixes.Add(Base + "/");
        }

        public static Service Start(int port)
        {
            Service service = new Service(port);
            service.listener.Start();
            new Thread(service.Loop) { IsBackground = true }.Start();
            return service;
        }

        public void Stop()
        {
            if (listener.IsListening)
            {
                listener.Close();
            }
        }

        public void Dispose() => Stop();

        static void Main(string[] args)
        {
            Service service = Start(args.Length > 0 ? int.Parse(args[0]) : 8700);
            Console.WriteLine("Service stand-in listening on " + service.Base + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Requests are answered one at a time, so the in-memory state needs no locks.
        /// </summary>
        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch (Exception) { return; }
                try { Handle(ctx); }
                catch (Exception e) { try { Reply(ctx, 500, "text/plain", e.Message); } catch (Exception) { } }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string raw = ctx.Request.RawUrl, path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
            MemoryStream input = new MemoryStream();
            ctx.Request.InputStream.CopyTo(input);
            byte[] body = input.ToArray();
            string code = Match(raw, @"c=(\d+)"), mid = Match(raw, @"[?&]d=(\w+)");
            if (path.StartsWith("/oss/") && ctx.Request.HttpMethod == "PUT")
            {
                files[path] = body;
                Reply(ctx, 200, "text/plain", "ok");
            }
            else if (path.StartsWith("/oss/") || path.StartsWith("/files/"))
            {
                string type = path.EndsWith(".wav") ? "audio/wav" : path.EndsWith(".mp3") ? "audio/mpeg" : path.EndsWith(".mp4") ? "video/mp4" : "application/octet-stream";
                if (files.TryGetValue(path, out byte[] file)) Reply(ctx, 200, type, file);
                else Reply(ctx, 404, "text/plain", "not found");
            }
            else if (path == "/render") Reply(ctx, 200, "audio/wav", Audio.Render(Query(raw, "text"), 0, "", out _));
            else if (path == "/icon") Reply(ctx, 200, "image/bmp", Audio.Icon(Query(raw, "text")));
            else if (path == "/scan") Reply(ctx, 200, "text/plain", Scan(Query(raw, "ticket")));
            else if (path == "/pay") Reply(ctx, 200, "text/plain", "order " + Query(raw, "tradeNo") + ": unpaid");
            else if (path.StartsWith("/ad")) Reply(ctx, 200, "application/json", "{\"message\":\"ok\"}");
            else if (path.StartsWith("/data/"))
            {
                string key, text;
                try
                {
                    key = code + mid[3] + mid[7] + mid[11] + mid[15];
                    text = Data(code, JObject.Parse(DesUtil.Decrypt(Encoding.UTF8.GetString(body), key))).ToString(Formatting.None);
                }
                catch (Exception e) when (e is FormatException || e is JsonException || e is IndexOutOfRangeException || e is System.Security.Cryptography.CryptographicException)
                {
                    Reply(ctx, 400, "text/plain", "request cannot be decrypted");
                    return;
                }
                Reply(ctx, 200, "text/html", DesUtil.Encrypt(text, key));
            }
            else if (path.StartsWith("/main/") || path.StartsWith("/tuiwen/"))
            {
                string key = "winp" + code;
                for (int i = 0; i < mid.Length; i += 4) key += mid[i];
                JObject reply;
                try
                {
                    string data = MainData(code, JObject.Parse(AesUtil.Decrypt(Encoding.UTF8.GetString(body), key, ""))).ToString(Formatting.None);
                    reply = new JObject { { "code", "200" }, { "data", AesUtil.Encrypt(data, key, "") } };
                }
                catch (Exception e)
                {
                    reply = new JObject { { "code", "400" }, { "message", e is Refused ? e.Message : "bad request: " + e.Message } };
                }
                Reply(ctx, 200, "application/json", reply.ToString(Formatting.None));
            }
            else if (path.StartsWith("/share/"))
            {
                string key = "my" + code + "wi", text;
                try { text = Share(code, JObject.Parse(DesUtil.Decrypt(Encoding.UTF8.GetString(body), key))).ToString(Formatting.None); }
                catch (Exception e) when (e is FormatException || e is JsonException || e is System.Security.Cryptography.CryptographicException)
                {
                    Reply(ctx, 400, "text/plain", "request cannot be decrypted");
                    return;
                }
                Reply(ctx, 200, "application/json", new JObject { { "data", DesUtil.Encrypt(text, key) } }.ToString(Formatting.None));
            }
            else Reply(ctx, 404, "text/plain", "not found");
        }

        static void Reply(HttpListenerContext ctx, int status, string type, string text) => Reply(ctx, status, type + "; charset=utf-8", Encoding.UTF8.GetBytes(text));

        static void Reply(HttpListenerContext ctx, int status, string type, byte[] data)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }

        static string Match(string text, string pattern)
        {
            System.Text.RegularExpressions.Match m = Regex.Match(text, pattern);
            return m.Success ? m.Groups[1].Value : "";
        }

        static string Query(string raw, string name) => Uri.UnescapeDataString(Match(raw, "[?&]" + name + "=([^&]*)"));

        /// <summary>
        /// Stores a file under /files/ and returns its address.
        /// </summary>
        string Store(string path, byte[] data)
        {
            files["/files/" + path] = data;
            return Url("/files/" + path);
        }

        /// <summary>
        /// Looks up a file the stand-in holds from its address (uploads under /oss/, results under /files/).
        /// </summary>
        byte[] Stored(string url)
        {
            if (Uri.TryCreate(url ?? "", UriKind.Absolute, out Uri uri) && files.TryGetValue(Uri.UnescapeDataString(uri.AbsolutePath), out byte[] data)) return data;
            throw new Refused("file not found: " + url);
        }

        string Url(string relative) => new Uri(Base + relative).AbsoluteUri;

        string NewId() => DateTime.Now.ToString("yyyyMMddHHmmss") + (++counter).ToString("D4");

        static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        class Refused : Exception
        {
            public Refused(string message) : base(message) { }
        }
    }
}
