/*
 * Loads voice anchors from the server, sorts them into category pages and keeps a favorites page
 * in step with the local SQLite store. All anchors go into one private list. Each category page is
 * built from that list by type, with emotion anchors kept apart from plain ones, and the favorites
 * page is added after every category. Favorite and unfavorite calls write to the store and then
 * rebuild the favorites page from the same list, and search filters that list too.
 */
using Newtonsoft.Json.Linq;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using tts.Api;
using tts.Models;
using tts.Utils;

namespace tts.Common
{
    #region 视图模型
    /// <summary>
    /// 一个分类（一页）的主播：普通主播和情感主播
    /// </summary>
    public class AnchorTypeModel
    {
        public string id { get; set; }
        public string name { get; set; }
        public ObservableCollection<DubbingAnchorModel> anchors { get; set; } = new ObservableCollection<DubbingAnchorModel>();
        public ObservableCollection<DubbingAnchorModel> emotionAnchors { get; set; } = new ObservableCollection<DubbingAnchorModel>();

        public AnchorTypeModel(string id, string name)
        {
            this.id = id;
            this.name = name;
        }
    }

    public class AnchorViewModel
    {
        /// <summary>
        /// 主播分类，最后一页为收藏
        /// </summary>
        public ObservableCollection<AnchorTypeModel> AnchorTypes { get; set; } = new ObservableCollection<AnchorTypeModel>();
        /// <summary>
        /// 收藏的主播
        /// </summary>
        public AnchorTypeModel CollectionAnchors { get; set; } = new AnchorTypeModel("", "我的收藏");
        /// <summary>
        /// 搜索结果
        /// </summary>
        public ObservableCollection<DubbingAnchorModel> SearchAnchorDatas { get; set; } = new ObservableCollection<DubbingAnchorModel>();
        /// <summary>
        /// 已加载的全部主播
        /// </summary>
        private List<DubbingAnchorModel> allAnchors = new List<DubbingAnchorModel>();

        public AnchorViewModel()
        {
            // initAnchorDatas is async void, so the constructor returns before any data arrives;
            // the observable collections fill in later and notify bound views.
            initAnchorDatas();
        }

        /// <summary>
        /// 请求主播分类和主播，按分类整理，再整理收藏
        /// </summary>
        private async void initAnchorDatas()
        {
            // Both requests finish before anything is added. Anchors are parsed before types
            // because each page is filled by matching against allAnchors.
            JArray types = (JArray)(await RequestApi.getAnchorType(null))["types"];
            JArray anchors = (JArray)(await RequestApi.getAnchorDatas(null))["anchors"];
            foreach (JObject item in anchors)
            {
                DubbingAnchorModel anchor = new DubbingAnchorModel(item["id"].ToString(), item["name"].ToString(), item["icon"].ToString(), item["issvip"].ToString(), item["url"].ToString(), item["type"].ToString(), item["isEmotion"].ToString());
                // Only anchors flagged "1" read their emotions array, and each sample takes its
                // icon and name from the parent anchor.
                if (anchor.isEmotion == "1")
                {
                    foreach (JObject emotion in item["emotions"])
                    {
                        anchor.samples.Add(new DubbingAnchorSampleModel(emotion["id"].ToString(), emotion["name"].ToString(), anchor.icon, emotion["degree"].ToString(), emotion["style"].ToString(), anchor.name, emotion["url"].ToString()));
                    }
                }
                allAnchors.Add(anchor);
            }
            foreach (JObject item in types)
            {
                AnchorTypeModel anchorType = new AnchorTypeModel(item["id"].ToString(), item["name"].ToString());
                // An anchor whose type matches no category id lands on no page, but it stays in
                // allAnchors, so search and favorites can still find it.
                foreach (DubbingAnchorModel anchor in allAnchors.Where(a => a.type == anchorType.id))
                {
                    (anchor.isEmotion == "1" ? anchorType.emotionAnchors : anchorType.anchors).Add(anchor);
                }
                AnchorTypes.Add(anchorType);
            }
            // Favorites are resolved only after allAnchors is complete. The favorites page is
            // added last, so it is always the final page.
            initCollectionDatas();
            AnchorTypes.Add(CollectionAnchors);
        }

        /// <summary>
        /// 按数据库里的收藏整理收藏页（新收藏的在前）
        /// </summary>
        private void initCollectionDatas()
        {
            fillCollection(CollectionAnchors.anchors, SqliteHelperUtil.Instance.queryCommonModels(), false);
            fillCollection(CollectionAnchors.emotionAnchors, SqliteHelperUtil.Instance.queryEmotionModels(), true);
        }

        private void fillCollection(ObservableCollection<DubbingAnchorModel> target, Collection<CollectionModel> models, bool isEmotion)
        {
            target.Clear();
            // Each stored row is mapped to the first loaded anchor with the same id and a matching
            // emotion flag, and rows with no loaded match are dropped. Distinct compares by
            // reference, so an anchor appears once even if its id was stored twice. The order
            // follows the query result.
            foreach (DubbingAnchorModel anchor in models.Select(m => allAnchors.FirstOrDefault(a => a.id == m.id && (a.isEmotion == "1") == isEmotion)).Where(a => a != null).Distinct())
            {
                target.Add(anchor);
            }
        }

        /// <summary>
        /// 收藏普通主播
        /// </summary>
        public void Collection(DubbingAnchorModel model)
        {
            SqliteHelperUtil.Instance.insertModel(new CollectionModel(model.type, model.id, model.name));
            // Every change rebuilds both favorites lists from the store rather than editing them
            // in place, so the page mirrors the database.
            initCollectionDatas();
        }

        /// <summary>
        /// 取消收藏普通主播
        /// </summary>
        public void CancelCollection(DubbingAnchorModel model)
        {
            SqliteHelperUtil.Instance.deleteModel(new CollectionModel(model.type, model.id, model.name));
            initCollectionDatas();
        }

        /// <summary>
        /// 收藏情感主播
        /// </summary>
        public void Collection_emotion(DubbingAnchorModel model)
        {
            SqliteHelperUtil.Instance.insertEmotionModel(new CollectionModel(model.type, model.id, model.name));
            initCollectionDatas();
        }

        /// <summary>
        /// 取消收藏情感主播
        /// </summary>
        public void CancelCollection_emotion(DubbingAnchorModel model)
        {
            SqliteHelperUtil.Instance.deleteEmotionModel(new CollectionModel(model.type, model.id, model.name));
            initCollectionDatas();
        }

        /// <summary>
        /// 按名称搜索普通主播（搜索结果用普通主播的样式显示）
        /// </summary>
        public void SearchAnchor(string name)
        {
            SearchAnchorDatas.Clear();
            // Contains is an ordinal, case-sensitive match; an empty name matches every
            // non-emotion anchor.
            foreach (DubbingAnchorModel anchor in allAnchors.Where(a => a.isEmotion != "1" && a.name.Contains(name)))
            {
                SearchAnchorDatas.Add(anchor);
            }
        }
    }
    #endregion 视图模型
}
