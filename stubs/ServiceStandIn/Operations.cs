// Part of the service stand-in (stubs/ServiceStandIn), which stands in for the vendor's remote service: its operations.
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ServiceStandIn
{
    /// <summary>
    /// The operations, by the c code of the request; each returns the reply JSON before encryption.
    /// </summary>
    public partial class Service
    {
        static readonly string[] WorkKeys = { "title", "text", "url", "anchorId", "anchorName", "speed", "type" };
        const int FreeCharacters = 20000;
        readonly Dictionary<string, int> synthesized = new Dictionary<string, int>();
        readonly Dictionary<string, bool> tickets = new Dictionary<string, bool>();
        readonly Dictionary<string, List<JObject>> bills = new Dictionary<string, List<JObject>>();
        readonly Dictionary<string, List<JObject>> works = new Dictionary<string, List<JObject>>();

        JObject Data(string code, JObject request)
        {
            JToken p = request["param"] as JObject;
            string mid = (string)request["base"]?["d"] ?? "", user = (string)request["base"]?["userid"] ?? "";
            switch (code)
            {
                case "1114": return new JObject { { "timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds() } };
                case "1076":
                    return new JObject { { "status", "0" }, { "TxRecordKey", Hash("key" + mid) }, { "TxRecordID", Hash("id" + mid) },
                        { "AnchorDetailVersion", catalog["version"] }, { "newversioncode", catalog["latestVersion"] + "|0" } };
                case "1102": return new JObject { { "types", catalog["anchorTypes"] } };
                case "1101": return new JObject { { "anchors", Absolute(catalog["anchors"]) } };
                case "1018": return new JObject { { "musics", Absolute(catalog["musics"]) } };
                case "1026": return new JObject { { "types", catalog["textTypes"] } };
                case "1025":
                    string type = (string)p?["type"];
                    return new JObject { { "samples", new JArray(catalog["samples"].Where(s => string.IsNullOrEmpty(type) || (string)s["type"] == type)) } };
                case "1041": return new JObject { { "product", catalog["products"] } };
                case "1124": return new JObject { { "product", catalog["textPackages"] } };
                case "1084": return new JObject { { "anchors", Absolute(catalog["liveAnchors"]) } };
                case "1057":
                    int n = Number((string)p?["telephone"] + DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 60);
                    return new JObject { { "status", "0" }, { "authcode", (n % 1000000).ToString("D6") } };
                case "1087": return new JObject { { "status", "0" }, { "noncestr", NewId() } };
                case "1088":
                    return string.IsNullOrWhiteSpace((string)p?["content"]) ? Fail("content is empty") : new JObject { { "status", "0" } };
                case "1108":
                    string text = (string)p?["url"] ?? "";
                    Match link = Regex.Match(text, @"https?://([^/\s?#]+)\S*");
                    if (!link.Success) return new JObject { { "code", 400 }, { "message", "no link found in the text" } };
                    string desc = text.Remove(link.Index, link.Length).Trim();
                    return new JObject { { "code", 200 }, { "data", new JObject {
                        { "url", link.Value }, { "desc", desc == "" ? link.Groups[1].Value : desc } } } };
                case "1158":
                    string ticket = Guid.NewGuid().ToString("N");
                    tickets[ticket] = false;
                    string scan = Url("/scan?ticket=" + ticket);
                    Console.WriteLine("sign-in QR: " + scan);
                    return new JObject { { "status", "0" }, { "ticket", ticket }, { "qrcodeUrl", scan } };
                case "1160":
                    string asked = (string)p?["ticket"] ?? "";
                    if (!tickets.TryGetValue(asked, out bool scanned)) return new JObject { { "status", "-1" }, { "message", "unknown ticket" } };
                    return scanned ? new JObject { { "status", "0" }, { "user", User(asked) } } : new JObject { { "status", "1" } };
                case "1096":
                    string authCode = (string)p?["code"];
                    return string.IsNullOrEmpty(authCode) ? Fail("code is empty") : new JObject { { "status", "0" }, { "user", User(authCode) } };
                case "1157":
                case "1164":
                    JToken product = catalog["products"].Concat(catalog["textPackages"]).FirstOrDefault(x => (string)x["productId"] == (string)p?["productId"]);
                    if (product == null) return Fail("unknown product");
                    string tradeNo = NewId();
                    Of(bills, user).Add(new JObject { { "tradeNo", tradeNo }, { "title", product["title"] }, { "price", product["promotionPrice"] }, { "time", Now() }, { "payStatus", "0" } });
                    return new JObject { { "status", "0" }, { "tradeNo", tradeNo }, { "codeUrl", Url("/pay?tradeNo=" + tradeNo) } };
                case "1042": return new JObject { { "status", "0" }, { "tradeNo", p?["tradeNo"] }, { "payStatus", "0" } };
                case "1030": return new JObject { { "status", "0" }, { "bills", new JArray(Of(bills, user)) } };
                default: return Fail("unknown operation");
            }
        }

        JObject MainData(string code, JObject request)
        {
            JToken p = request["param"] as JObject ?? new JObject();
            switch (code)
            {
                case "1012":
                    string text = (string)p["text"] ?? "";
                    JArray pieces = new JArray();
                    for (int i = 0, end; i < text.Length; i = end)
                    {
                        end = Math.Min(i + 300, text.Length);
                        int open = text.LastIndexOf('[', end - 1, end - i);
                        if (open > i && text.IndexOf(']', open) >= end) end = open;
                        pieces.Add(text.Substring(i, end - i));
                    }
                    return new JObject { { "taskId", NewId() }, { "totalFrames", pieces.Count }, { "serverUri", pieces } };
                case "1014":
                    double.TryParse((string)p["speed"], out double speed);
                    byte[] wav = Audio.Render((string)p["text"] ?? "", speed, (string)p["anchor"] ?? "", out int characters);
                    string user = (string)request["base"]?["userid"] ?? "";
                    synthesized.TryGetValue(user, out int used);
                    if (used + characters > FreeCharacters) throw new Refused("免费字符已用完（" + used + " / " + FreeCharacters + "），请购买字符包");
                    synthesized[user] = used + characters;
                    return new JObject { { "ossMp3Url", Store("synth/" + (string)p["taskId"] + "/" + (string)p["currentFrame"] + ".wav", wav) } };
                case "1017":
                    string task = (string)p["taskId"];
                    IEnumerable<byte[]> frames = Enumerable.Range(0, (int)p["totalFrame"]).Select(i => Stored(Url("/files/synth/" + task + "/" + i + ".wav"))).ToList();
                    return new JObject { { "intactOssUrl", Store("synth/" + task + "/all.wav", Audio.Join(frames)) } };
                case "1005":
                    string mp3url = (string)p["mp3url"];
                    int? workType = (int?)p["workType"];
                    byte[] bgm = workType == 6 || workType == 7 ? Stored((string)p["bgmurl"]) : null;
                    byte[] file = Stored(mp3url);
                    byte[] result = Audio.Edit(p, file, bgm) ?? (workType == 7 ? Audio.Join(new[] { file, bgm }) : file);
                    return new JObject { { "mp3Url", Store("tools/" + NewId() + Extension(mp3url), result) } };
                case "1010":
                    string reqUrl = (string)p["reqUrl"];
                    byte[] copy = Stored(reqUrl).Concat(Encoding.UTF8.GetBytes(NewId())).ToArray();
                    return new JObject { { "resUrl", Store("md5/" + NewId() + Extension(reqUrl), copy) } };
                default: throw new Refused("unknown operation");
            }
        }

        JObject Share(string code, JObject request)
        {
            JToken p = request["param"] as JObject ?? new JObject();
            string user = (string)request["base"]?["userid"];
            if (string.IsNullOrEmpty(user)) return Fail("not signed in");
            List<JObject> list = Of(works, user);
            switch (code)
            {
                case "2001":
                    JObject work = new JObject { { "id", NewId() } };
                    foreach (string key in WorkKeys) work[key] = p[key]?.ToString() ?? "";
                    work["time"] = Now();
                    list.Insert(0, work);
                    return new JObject { { "status", "0" }, { "id", work["id"] } };
                case "1001": return new JObject { { "status", "0" }, { "works", new JArray(list) } };
                case "2003":
                    return list.RemoveAll(w => (string)w["id"] == p["id"]?.ToString()) > 0 ? new JObject { { "status", "0" } } : Fail("work not found");
                default: return Fail("unknown operation");
            }
        }

        /// <summary>
        /// A phone visiting the sign-in QR address marks the ticket scanned.
        /// </summary>
        string Scan(string ticket)
        {
            if (!tickets.ContainsKey(ticket)) return "unknown ticket";
            tickets[ticket] = true;
            return "signed in";
        }

        JObject User(string seed)
        {
            string id = Hash("user" + seed);
            synthesized.TryGetValue(id, out int used);
            return new JObject { { "userid", id }, { "userName", "用户" + id.Substring(0, 6) }, { "userImage", Url("/icon?text=" + id) }, { "telephone", "" },
                { "vipStatus", "0" }, { "vipendtime", "" }, { "isinsvip", "0" }, { "svipendtime", "" }, { "upsvipmonths", "0" },
                { "viptextnum", "0" }, { "freetextnum", used.ToString() }, { "viptextsize", "0" }, { "freetextsize", FreeCharacters.ToString() } };
        }

        /// <summary>
        /// The user's list (bills or works), made empty on first use.
        /// </summary>
        static List<JObject> Of(Dictionary<string, List<JObject>> lists, string user)
        {
            if (!lists.ContainsKey(user)) lists[user] = new List<JObject>();
            return lists[user];
        }

        /// <summary>
        /// A copy of catalogue entries whose relative url/icon addresses point at this stand-in.
        /// </summary>
        JToken Absolute(JToken entries)
        {
            JContainer copy = (JContainer)entries.DeepClone();
            foreach (JProperty prop in copy.Descendants().OfType<JProperty>().Where(x => (x.Name == "url" || x.Name == "icon") && ((string)x.Value).StartsWith("/")).ToList())
                prop.Value = Url((string)prop.Value);
            return copy;
        }

        static JObject Fail(string message) => new JObject { { "status", "1" }, { "message", message } };

        static int Number(string text) => text.Aggregate(17, (h, c) => h * 31 + c) & 0x7fffffff;

        static string Hash(string text) => Number(text).ToString("x8") + text.Length.ToString("x4");

        static string Extension(string url) => System.IO.Path.GetExtension(new Uri(url).AbsolutePath);
    }
}
