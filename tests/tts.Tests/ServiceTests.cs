/*
 * Each test calls the local service started by ServiceFixture through RequestApi or Request and
 * checks the JSON fields it returns. GrayControl resets the static Request.requestCount and writes
 * an encrypted time_diff into the exe config, so that test depends on state that other tests in
 * the process share. The other tests cover a file upload, the save, list and delete cycle of a
 * work, a request the service cannot decrypt, and link parsing.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using tts.Api;
using tts.Common;
using tts.Utils;
using Xunit;

namespace tts.Tests
{
    /// <summary>
    /// Joining the "service" collection makes xUnit start the service and open the database before
    /// these tests run, and keeps them from running in parallel with the other classes that share
    /// the fixture.
    /// </summary>
    [Collection("service")]
    public class ServiceTests
    {
        [Fact]
        public async Task GrayControl_FirstRequestStoresTimeDiffAndAnswersStart()
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The seeded value is far from any real offset, so the final range check proves the
            // request overwrote it.
            config.AppSettings.Settings["time_diff"].Value = DesUtil.Encrypt("-99999", "CHANGEME");
            config.Save();
            // With the count at zero, this call is the first request, which is the one that stores
            // the time difference.
            Request.requestCount = 0;
            JObject json = await RequestApi.GrayControl(null);
            Assert.Equal("0", json["status"].ToString());
            Assert.False(string.IsNullOrEmpty(json["TxRecordKey"].ToString()) || string.IsNullOrEmpty(json["TxRecordID"].ToString()));
            Assert.Equal("1", json["AnchorDetailVersion"].ToString());
            string[] version = json["newversioncode"].ToString().Split('|');
            // A value such as "1.2.0|x" has exactly one bar, and its first part becomes 120, which
            // must not exceed 123.
            Assert.True(int.Parse(version[0].Replace(".", "")) <= 123 && version.Length == 2);
            // This is UTC minus local time in whole seconds, so UTC+8 gives -28800. The ±2 range
            // allows for truncation and for time passing between the request and this check.
            int expected = (int)(DateTime.UtcNow - DateTime.Now).TotalSeconds;
            // The configuration is opened again, so the check reads what the request saved to disk
            // rather than the stale object above.
            string stored = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["time_diff"].Value;
            Assert.InRange(int.Parse(DesUtil.Decrypt(stored, "CHANGEME")), expected - 2, expected + 2);
        }

        [Fact]
        public void Upload_StoresFileInObjectStore()
        {
            // The bytes are i*7 truncated to a byte, so they are not uniform, and a truncated or
            // reordered download fails the comparison.
            byte[] data = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, data);
            Uri uri = AliyunOssUtil.upload("web2/music/test" + Guid.NewGuid().ToString("N") + ".mp3", path);
            // The temp file is gone before the download, so matching bytes can only come from the
            // store.
            File.Delete(path);
            Assert.Equal(data, new WebClient().DownloadData(uri));
        }

        [Fact]
        public async Task Works_SaveListDelete()
        {
            JObject saved = await RequestApi.managerUserWorks(new JObject { { "title", "标题" }, { "text", "你好" }, { "url", "u" }, { "anchorId", "101" }, { "anchorName", "晓晓" }, { "speed", "0" }, { "type", "1" } });
            Assert.Equal("0", saved["status"].ToString());
            string id = saved["id"].ToString();
            JObject listed = await RequestApi.getUserWorks_new(null);
            Assert.Equal("你好", listed["works"].First(w => w["id"].ToString() == id)["text"].ToString());
            Assert.Equal("0", (await RequestApi.deleteWorks(new JObject { { "id", id } }))["status"].ToString());
            // Deleting the same id a second time returns status 1, so a missing work is reported
            // rather than treated as a success.
            Assert.Equal("1", (await RequestApi.deleteWorks(new JObject { { "id", id } }))["status"].ToString());
        }

        [Fact]
        public async Task Request_ThrowsWhenServiceCannotDecrypt()
        {
            string url = APP.BaseUrl_data + "/api.php?c=1088&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + new string('0', 32);
            // ThrowsAnyAsync accepts any exception type, including derived ones.
            await Assert.ThrowsAnyAsync<Exception>(() => Request.request(url, "SendAdvice", new JObject { { "content", "x" } }));
        }

        [Fact]
        public async Task VideoParse_LinkParsedOrCode400()
        {
            JObject parsed = await RequestApi.videoParse(new JObject { { "url", "看看 https://v.example.com/s/abc 好看" } });
            Assert.Equal(200, (int)parsed["code"]);
            // Only the URL is cut out of the text, so the spaces on both sides of it remain. Text
            // without a link gives code 400.
            Assert.Equal("看看  好看", parsed["data"]["desc"].ToString());
            Assert.Equal("https://v.example.com/s/abc", parsed["data"]["url"].ToString());
            Assert.Equal(400, (int)(await RequestApi.videoParse(new JObject { { "url", "没有链接" } }))["code"]);
        }
    }
}
