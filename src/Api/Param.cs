/*
 * Builds the JSON envelope that each request method in Request sends: a "base" object holding
 * fixed client fields, device and user ids read from UserInfo settings, a timestamp and a VIP
 * tier, wrapped with the command and its parameter object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;

using tts.Common;
using tts.Utils;

namespace tts.Api
{
    public class Param
    {
        #region 请求参数拼接
        /// <summary>
        /// 普通请求参数拼接
        /// </summary>
        /// <param name="cmd">指令号</param>
        /// <param name="param">参数</param>
        public static JObject requestParam(string cmd, JObject param, string time = "0")
        {
            JObject request = new JObject();
            UserInfo.GetSettingString("Market");
            request.Add("ap", "wifi");
            request.Add("appid", "YOUR_APP_ID");

            request.Add("d", UserInfo.GetSettingString("machineId"));
            request.Add("deviceid", UserInfo.GetSettingString("machineId"));

            request.Add("lg", "zh_hans");
            request.Add("df", APP.Market);
            request.Add("osid", "win");
            request.Add("sid", "YOUR_SID");
            request.Add("apiVersion", "4");
            request.Add("ua", "HUAWEI|PAR-AL00|PAR-AL00|8.1.0|1080*2218");
            request.Add("userid", UserInfo.GetSettingString("userId"));
            request.Add("sha1", "YOUR_SHA1");
            request.Add("sign", "YOUR_SIGN");
            request.Add("version", APP.Version);
            // With the default time of "0", the timestamp is the current UTC Unix time in whole
            // seconds; any other string is sent unchanged, which is how Request.request passes a
            // server-corrected time.
            request.Add("timestamp", time == "0" ? (Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds)).ToString() : time);

            string isinsvip = "";
            // viptype is "1" when isinsvip is "1" (checked first, so it wins over vipStatus), "0"
            // when only vipStatus is "1", and "-1" otherwise.
            if ("1" == UserInfo.GetSettingString("isinsvip"))
            {
                isinsvip = "1";
            }
            else if ("1" == UserInfo.GetSettingString("vipStatus"))
            {
                isinsvip = "0";
            }
            else
            {
                isinsvip = "-1";
            }
            request.Add("viptype", isinsvip);

            

            JObject content = new JObject
            {
                { "cmd", cmd },
                { "base", request },
                { "param", param },
                { "appid", "YOUR_APP_ID" }
            };
            return content;
        }
        #endregion

    }
}
