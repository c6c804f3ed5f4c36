/*
 * Fetches the sample copy templates once, when the view model is created, and adds each one to
 * TemplateModels, which bound views observe as it fills.
 */
using Newtonsoft.Json.Linq;

using System.Collections.ObjectModel;

using tts.Api;
using tts.Models;

namespace tts.Common
{
    #region 视图模型
    public class CommonViewModel
    {
        /// <summary>
        /// 样音模板（文案）数据
        /// </summary>
        public ObservableCollection<TemplateModel> TemplateModels { get; set; } = new ObservableCollection<TemplateModel>();
        public CommonViewModel()
        {
            // The async void load keeps running after the constructor returns, so TemplateModels
            // starts empty.
            initTemplateDatas();
        }
        /// <summary>
        /// 请求模板内容
        /// </summary>
        private async void initTemplateDatas()
        {
            JObject response = await RequestApi.getTemplateDatas(null);
            foreach (JObject item in (JArray)response["samples"])
            {
                TemplateModels.Add(new TemplateModel { id = item["id"].ToString(), type = item["type"].ToString(), content = item["content"].ToString() });
            }
        }
    }
    #endregion 视图模型
}
