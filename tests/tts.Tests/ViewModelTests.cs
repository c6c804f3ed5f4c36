/*
 * View models start loading their data when constructed and fill their collections later. The
 * tests therefore poll with WaitFor until the expected counts appear, and only then assert. The
 * remaining tests cover utilities directly: pinyin lookup, text filtering, storing an encrypted
 * user in the exe config, query-string parsing by reflection, docx reading and the
 * playback-stopped delegate.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using NPOI.XWPF.UserModel;
using tts.Common;
using tts.Libs;
using tts.root;
using tts.Utils;
using Xunit;

namespace tts.Tests
{
    [Collection("service")]
    public class ViewModelTests
    {
        /// <summary>
        /// Polls up to 100 times at 100 ms, about ten seconds, then asserts once more, so a load
        /// that never finishes fails the test instead of hanging it.
        /// </summary>
        static void WaitFor(Func<bool> loaded)
        {
            for (int i = 0; i < 100 && !loaded(); i++) Thread.Sleep(100);
            Assert.True(loaded());
        }

        static AnchorViewModel LoadedAnchors()
        {
            var vm = new AnchorViewModel();
            WaitFor(() => vm.AnchorTypes.Count == 4);
            return vm;
        }

        [Fact]
        public void AnchorsComeByTypeWithEmotionSamples()
        {
            var vm = LoadedAnchors();
            Assert.Equal(new[] { "热门", "情感", "方言", "我的收藏" }, vm.AnchorTypes.Select(t => t.name));
            Assert.Equal(new[] { "晓晓", "云扬" }, vm.AnchorTypes[0].anchors.Select(a => a.name));
            var emotional = vm.AnchorTypes[1].emotionAnchors[0];
            // An emotional type keeps its anchors in emotionAnchors and leaves anchors empty.
            Assert.Empty(vm.AnchorTypes[1].anchors);
            Assert.Equal(new[] { "开心", "悲伤" }, emotional.samples.Select(s => s.name));
            // Each sample carries the name and icon of the anchor it belongs to.
            Assert.All(emotional.samples, s => { Assert.Equal("晓墨", s.anchorName); Assert.Equal(emotional.icon, s.icon); });
        }

        [Fact]
        public void FavouritesAreCollectedKeptAndCancelled()
        {
            var vm = LoadedAnchors();
            var common = vm.AnchorTypes[0].anchors[0];
            var emotional = vm.AnchorTypes[1].emotionAnchors[0];
            vm.Collection(common);
            vm.Collection_emotion(emotional);
            Assert.Contains(common, vm.CollectionAnchors.anchors);
            Assert.Equal(new[] { emotional }, vm.CollectionAnchors.emotionAnchors);

            // A fresh view model loads the same favourites, so collecting persists them beyond one
            // instance. Matching is by id because the objects differ.
            var again = LoadedAnchors();
            Assert.Contains(again.CollectionAnchors.anchors, a => a.id == common.id);
            Assert.Contains(again.CollectionAnchors.emotionAnchors, a => a.id == emotional.id);

            vm.CancelCollection(common);
            vm.CancelCollection_emotion(emotional);
            Assert.DoesNotContain(common, vm.CollectionAnchors.anchors);
            Assert.Empty(vm.CollectionAnchors.emotionAnchors);
        }

        [Fact]
        public void SearchFindsCommonAnchorsByName()
        {
            var vm = LoadedAnchors();
            vm.SearchAnchor("晓");
            // Only the common anchor is returned, though the emotion anchor 晓墨 also contains 晓.
            Assert.Equal(new[] { "晓晓" }, vm.SearchAnchorDatas.Select(a => a.name));
        }

        [Fact]
        public void CataloguesFillTheirViewModels()
        {
            // one at a time: a first request of the process stores the time difference
            var music = new BackgroundMusicViewModel();
            WaitFor(() => music.MusicList.Count == 3);
            Assert.Equal("轻快", music.MusicList[0].name);
            var samples = new CommonViewModel();
            WaitFor(() => samples.TemplateModels.Count == 3);
            Assert.Equal("从前有座山，山里有座庙。", samples.TemplateModels.Last().content);
            var vip = new VipViewModel();
            // Both lists are waited for before VipInfoModels is counted, because they fill at
            // different times.
            WaitFor(() => vip.SVipInfoModels_.Count == 3 && vip.CharacterInfoModels.Count == 2);
            Assert.Equal(2, vip.VipInfoModels.Count);
            var live = new LiveDubbingViewModel();
            WaitFor(() => live.LiveDubbingAnchorModels.Count == 2);
            Assert.Equal(2, live.LiveDubbingAnchorModels[1].liveDubbingAnchorSampleList.Count);
        }

        [Fact]
        public void PinyinGivesEveryReadingOfAPolyphone()
        {
            // Readings carry tone numbers and come back as a non-generic collection, hence Cast. A
            // character with one reading gives null.
            Assert.Equal(new[] { "xing2", "hang2", "heng2", "xing4", "hang4" }, PinyinUtil.GetPinYinArray("行").Cast<string>());
            Assert.Null(PinyinUtil.GetPinYinArray("我"));
        }

        [Fact]
        public void FilterKeepsPauseAndReadingMarks()
        {
            Assert.Equal("你好[0.5秒]行[行=hang2]", FilterTextUtil.filterText(" 你好\u0007[0.5秒]\r\n行😀[行=hang2] "));
        }

        [Fact]
        public void SignedInUserIsStored()
        {
            // Each value is its key plus "-stored", so a value written under the wrong key fails
            // the check.
            string[] keys = { "userid", "userName", "userImage", "telephone", "vipStatus", "vipendtime", "isinsvip", "svipendtime", "upsvipmonths", "viptextnum", "freetextnum", "viptextsize", "freetextsize" };
            Login.StoreUser(new JObject(keys.Select(k => new JProperty(k, k + "-stored"))));
            var settings = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings;
            // Every value is stored encrypted and must decrypt back to what was passed in.
            Assert.All(keys, k => Assert.Equal(k + "-stored", DesUtil.Decrypt(settings[k].Value, "CHANGEME")));
        }

        [Fact]
        public void QueryStringValueIsFound()
        {
            // DrarozoTools is internal to the program
            var getQueryString = typeof(ReadDocxUtil).Assembly.GetType("tts.Utils.DrarozoTools").GetMethod("GetQueryString");
            Assert.Equal("abc", getQueryString.Invoke(null, new object[] { "code", "http://127.0.0.1/cb?code=abc&state=1" }));
            // A missing parameter gives an empty string, not null.
            Assert.Equal("", getQueryString.Invoke(null, new object[] { "code", "http://127.0.0.1/cb?state=1" }));
        }

        [Fact]
        public void DocxParagraphsAreRead()
        {
            string path = Path.Combine(Path.GetTempPath(), "read-docx-test.docx");
            var doc = new XWPFDocument();
            doc.CreateParagraph().CreateRun().SetText("第一段");
            doc.CreateParagraph().CreateRun().SetText("第二段");
            using (var stream = File.Create(path)) doc.Write(stream);
            // Each paragraph ends with "<br>&nbsp&nbsp".
            Assert.Equal("第一段<br>&nbsp&nbsp第二段<br>&nbsp&nbsp", ReadDocxUtil.ReadFileContentDoc(path));
            // a document that a word processor holds open is still read
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                Assert.StartsWith("第一段", ReadDocxUtil.ReadFileContentDoc(path));
        }

        [Fact]
        public void PlaybackStoppedIsSentWithNoPageListening()
        {
            // Setting Send when no page is listening must not throw, and the getter returns the
            // URL that was set.
            Delegate_PlayStopped.Send = "http://127.0.0.1/a.wav";
            Assert.Equal("http://127.0.0.1/a.wav", Delegate_PlayStopped.Send);
        }
    }
}
