/*
 * Loads the live-dubbing anchor list for display. The constructor starts an async call to
 * RequestApi.GetRealAnchorDetail, and each entry of the returned anchors array becomes a
 * LiveDubbingAnchorModel with its own collection of sample models. Items are appended to the
 * ObservableCollection as they are built, so it starts empty and fills once the response arrives.
 */
using Newtonsoft.Json.Linq;

using System;
using System.Collections.ObjectModel;


using tts.Api;
using tts.Models;

namespace tts.Common
{
    #region 视图模型
    public class LiveDubbingViewModel : ViewModelBase
    {
        /// <summary>
        /// 实时配音播音人数据
        /// </summary>
        public ObservableCollection<LiveDubbingAnchorModel> LiveDubbingAnchorModels { get; set; } = new ObservableCollection<LiveDubbingAnchorModel>();
        public LiveDubbingViewModel()
        {
            // The async void call is not awaited, so the constructor returns before any anchor
            // data has arrived.
            initLiveDubbingAnchorDatas();
        }

        /// <summary>
        ///  请求并整理展示数据
        /// </summary>
        private async void initLiveDubbingAnchorDatas()
        {
            JArray anchors = (JArray)(await RequestApi.GetRealAnchorDetail(null))["anchors"];
            foreach (JObject item in anchors)
            {
                var anchor = item["anchor"];
                var sample = item["sample"];
                ObservableCollection<LiveDubbingAnchorSampleModel> anchorSampleModels = new ObservableCollection<LiveDubbingAnchorSampleModel>();
                // Every sample entry must have url, name and desc fields; samples keep the
                // server's order.
                foreach (var sampleItem in sample)
                {
                    LiveDubbingAnchorSampleModel liveDubbingAnchorSampleModel = new LiveDubbingAnchorSampleModel
                    {
                        url = sampleItem["url"].ToString(),
                        name = sampleItem["name"].ToString(),

                        desc = sampleItem["desc"].ToString()
                    };
                    anchorSampleModels.Add(liveDubbingAnchorSampleModel);
                }

                

                // Values are passed positionally in the order the LiveDubbingAnchorModel
                // constructor takes them, and every listed anchor key must be present because
                // ToString is called on each one.
                LiveDubbingAnchorModel dubbingAnchorModel = new LiveDubbingAnchorModel(
                    anchor["id"].ToString(),
                    anchor["name"].ToString(),
                    anchor["valid"].ToString(),
                    anchor["introduce"].ToString(),
                
                    anchor["desc"].ToString(),
                    anchor["country"].ToString(),
                    anchor["price"].ToString(),
                    anchor["gender"].ToString(),
                    anchor["type"].ToString(),
                    anchor["lg"].ToString(),
                    anchor["character"].ToString(),
                    anchor["icon"].ToString(),
                   
                    anchor["tag"].ToString(),
                    anchorSampleModels
                    );

                LiveDubbingAnchorModels.Add(dubbingAnchorModel);
            }
        }
    }
    #endregion 视图模型
}
