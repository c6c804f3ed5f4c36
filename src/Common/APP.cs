/*
 * Gathers global values in one static class. Service base addresses are read from appSettings on
 * every access. The user id, market and device id are read from stored user settings through
 * UserInfo. MachineId creates and saves its value on first use, so later reads return the same id.
 */
using System;
using System.Configuration;
using tts.Utils;

namespace tts.Common
{
    /// <summary>
    /// 全局配置：服务地址来自 appSettings，用户与设备信息来自加密保存的设置
    /// </summary>
    public static class APP
    {
        /// <summary>
        /// Each address is looked up on every read, so a missing key yields null rather than an
        /// error.
        /// </summary>
        public static string BaseUrl_data => ConfigurationManager.AppSettings["BaseUrl_data"];
        public static string BaseUrl_mainData => ConfigurationManager.AppSettings["BaseUrl_mainData"];
        public static string Share_mainData => ConfigurationManager.AppSettings["Share_mainData"];
        public static string BaseUrl_Tuiwen => ConfigurationManager.AppSettings["BaseUrl_Tuiwen"];
        public static string BaseUrl_advertisement => ConfigurationManager.AppSettings["BaseUrl_advertisement"];
        public static string BaseUrl_advertisement1 => ConfigurationManager.AppSettings["BaseUrl_advertisement1"];
        public static string BaseUrl_advertisement2 => ConfigurationManager.AppSettings["BaseUrl_advertisement2"];
        public static string BaseUrl_advertisement3 => ConfigurationManager.AppSettings["BaseUrl_advertisement3"];
        public static string BaseUrl_oss => ConfigurationManager.AppSettings["BaseUrl_oss"];

        public static string Version = "1.2.3";

        /// <summary>
        /// Gives whole seconds since the Unix epoch in UTC, as text; Convert.ToInt64 rounds the
        /// fractional seconds to the nearest value instead of truncating them.
        /// </summary>
        public static string TimeStamp => Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();

        /// <summary>
        /// 设备号，第一次使用时生成并保存
        /// </summary>
        public static string MachineId
        {
            get
            {
                string machineId = UserInfo.GetSettingString("machineId");
                // An empty stored value means no id exists yet, so a new GUID is saved. Its N
                // format is 32 hex digits without hyphens, and every later read returns it.
                if (machineId.Length == 0)
                {
                    machineId = Guid.NewGuid().ToString("N");
                    UserInfo.UpdateSettingString("machineId", machineId);
                }
                return machineId;
            }
        }

        public static string UserId => UserInfo.GetSettingString("userid");

        public static string Market => UserInfo.GetSettingString("Market");

        public static string TxRecordKey { get; set; }
        public static string TxRecordID { get; set; }
    }
}
