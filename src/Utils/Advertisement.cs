/*
 * Sends one tracking event to the server: AdClickVip builds a JSON body with its event name and
 * returns the request task from RequestApi.Advertisement.
 */
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using tts.Api;

namespace tts.Utils
{
    /// <summary>
    /// 埋点上报
    /// </summary>
    public class Advertisement
    {
        /// <summary>
        /// 上报点击会员图标；调用方不等待结果
        /// </summary>
        public static Task<JObject> AdClickVip()
        {
            JObject param = new JObject();
            param.Add("event", "AdClickVip");
            return RequestApi.Advertisement(param);
        }
    }
}
