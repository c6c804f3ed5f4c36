/*
 * Builds one request URL per backend operation and hands it, with the caller's JSON parameters and
 * an operation name, to one of the Request helpers, returning that helper's task unchanged. Each
 * URL joins a base address from APP with a numeric c code, a v version, the current APP.TimeStamp,
 * the fixed a value and, in most cases, APP.MachineId. The base address decides the helper:
 * BaseUrl_mainData goes to requestSynth, BaseUrl_data to request (or requestTimeStamp),
 * Share_mainData to requestWorks, BaseUrl_Tuiwen to requestSWyc, and the advertisement addresses
 * to requestAdvertisement. No method keeps state or awaits anything, so callers await the returned
 * task and read the JObject themselves.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using tts.Common;

namespace tts.Api
{
    /// <summary>
    /// Only static methods, each taking a JObject and returning Task&lt;JObject&gt;; the class has
    /// no fields, so calls need no instance and no set-up order.
    /// </summary>
    public class RequestApi
    {
        /// <summary>
        /// Like the other BaseUrl_mainData calls except uploadFileToOss, this pins v to 2.2 rather
        /// than APP.Version, so changing APP.Version does not change what is sent here.
        /// </summary>
        public static Task<JObject> Synth(JObject param)
        {
            string url = APP.BaseUrl_mainData + "/api/c=1014&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.requestSynth(url, "synthV2", param);
        }

        /// <summary>
        /// Uses code 1002 but passes the operation name addMusic, so the method name and the name
        /// the helper receives differ.
        /// </summary>
        public static Task<JObject> SynthUrlApi(JObject param)
        {
            string url = APP.BaseUrl_mainData + "/api/c=1002&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.requestSynth(url, "addMusic", param);
        }

        /// <summary>
        /// Same URL shape as Synth with code 1012; only the code and operation name change between
        /// these mainData calls.
        /// </summary>
        public static Task<JObject> SplitText(JObject param)
        {
            string url = APP.BaseUrl_mainData + "/api/c=1012&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.requestSynth(url, "splitText", param);
        }

        public static Task<JObject> GetLrc(JObject param)
        {
            string url = APP.BaseUrl_mainData + "/api/c=1013&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.requestSynth(url, "createLrc", param);
        }

        /// <summary>
        /// The URL is built on every call, so each request carries the APP.TimeStamp value current
        /// at that moment.
        /// </summary>
        public static Task<JObject> ConnectAudio(JObject param)
        {
            string url = APP.BaseUrl_mainData + "/api/c=1017&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.requestSynth(url, "connectAudio", param);
        }

        public static Task<JObject> GenerateMp4(JObject param)
        {
            string url = APP.BaseUrl_mainData + "/api/c=1004&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.requestSynth(url, "generateMp4", param);
        }

        

        /// <summary>
        /// BaseUrl_data calls use the api.php?c= form and send APP.Version as v, so they follow the
        /// app version while most mainData calls stay at 2.2.
        /// </summary>
        public static Task<JObject> getAnchorType(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1102&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "GetAnchorTypeV2", param);
        }

        public static Task<JObject> getAnchorDatas(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1101&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "GetAnchorDetailV2", param);
        }

        public static Task<JObject> queryOnlineMusicList(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1018&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "QueryOnlineMusicList", param);
        }


        // 获取模板内容
        //GetTextSamples
        public static Task<JObject> getTemplateDatas(JObject param)
        {
            // Pairs by name with GetTemplateTypes, which sends GetTextSampleType on code 1026
            // while this sends GetTextSamples on 1025.
            string url = APP.BaseUrl_data + "/api.php?c=1025&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "GetTextSamples", param);
        }

        // 上传文件到OSS
        public static Task<JObject> uploadFileToOss(JObject param)
        {
            // Unlike the other BaseUrl_mainData calls this sends APP.Version rather than 2.2 as v,
            // while still going through requestSynth.
            string url = APP.BaseUrl_mainData + "/api/c=1003&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.requestSynth(url, "uploadFileToOss", param);
        }

        // 查询用户作品
        public static Task<JObject> getUserWorks_new(JObject param)
        {
            // Share_mainData URLs start directly with /c= and fix v at 3.2; of the three share
            // calls only this query adds the d machine id.
            string url = APP.Share_mainData + "/c=1001&v=3.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.requestWorks(url, "queryShareByUser", param);
        }

        // 保存作品
        public static Task<JObject> managerUserWorks(JObject param)
        {
            // Carries no d field, as with deleteWorks below; only c, v, t and a are in the URL.
            string url = APP.Share_mainData + "/c=2001&v=3.2&t=" + APP.TimeStamp + "&a=winwzzyy";
            return Request.requestWorks(url, "saveWork", param);
        }

        // 删除音频分享
        public static Task<JObject> deleteWorks(JObject param)
        {
            string url = APP.Share_mainData + "/c=2003&v=3.2&t=" + APP.TimeStamp + "&a=winwzzyy";
            return Request.requestWorks(url, "delWork", param);
        }





        /// <summary>
        /// Returns the helper's JObject as is; any check of its contents is left to the caller.
        /// </summary>
        public static Task<JObject> getBills(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1030&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "GetBills", param);
        }


        public static Task<JObject> SendInvoice(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1138&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "SendInvoice", param);
        }


        // 发送验证码
        public static Task<JObject> sendAuthCode(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1057&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "SendAuthCode", param);
        }


        /// <summary>
        /// Sends WxLoginQrcode on code 1158, while GetWxLoginInfo below uses code 1160.
        /// </summary>
        public static Task<JObject> WxLoginQrcode(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1158&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "WxLoginQrcode", param);
        }

        // 获取微信登录信息
        public static Task<JObject> GetWxLoginInfo(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1160&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "GetWxLoginInfo", param);
        }


        // 第三方登录
        public static Task<JObject> thirdPartyLogin2(JObject param)
        {
            // Builds exactly the same URL and operation name as thirdPartyLogin below, so either
            // method sends an identical request.
            string url = APP.BaseUrl_data + "/api.php?c=1096&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "ThirdPartyLogin", param);
        }

        // 第三方登录
        public static Task<JObject> thirdPartyLogin(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1096&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "ThirdPartyLogin", param);
        }

        // 获取支付信息
        public static Task<JObject> getPaymentInfo(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1042&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "GetPaymentInfo", param);
        }

        /// <summary>
        /// The operation name WXPayWin differs from the method name, while aliPayQRcode below keeps
        /// its name in the operation.
        /// </summary>
        public static Task<JObject> getWXPayBarcode(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1157&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "WXPayWin", param);
        }


        // 获取支付宝付款二维码
        public static Task<JObject> aliPayQRcode(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1164&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "AliPayQRcode", param);
        }

        // 查询商品信息
        public static Task<JObject> queryProductInfo(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1041&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "QueryProductInfo", param);
        }

        // 查询文字包
        public static Task<JObject> queryTextPackage(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1124&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "QueryTextPackage", param);
        }


        /// <summary>
        /// Sends the operation name CouponInfo, without the Get prefix the method name has.
        /// </summary>
        public static Task<JObject> getCouponInfo(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1080&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "CouponInfo", param);
        }

        public static Task<JObject> GetTemplateTypes(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1026&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "GetTextSampleType", param);
        }

        /// <summary>
        /// Passes GrayControlV2 as the operation name, so the suffix appears only in what the
        /// helper receives.
        /// </summary>
        public static Task<JObject> GrayControl(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1076&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "GrayControlV2", param);
        }

        public static Task<JObject> Advertisement(JObject param)
        {
            // The whole address comes from APP.BaseUrl_advertisement with nothing appended, so no
            // code, timestamp or machine id is added here; the four Advertisement methods differ
            // only in which APP address they read and all pass the same operation name.
            string url = APP.BaseUrl_advertisement;
            return Request.requestAdvertisement(url, "Advertisement", param);
        }

        public static Task<JObject> Advertisement1(JObject param)
        {
            string url = APP.BaseUrl_advertisement1;
            return Request.requestAdvertisement(url, "Advertisement", param);
        }

        public static Task<JObject> Advertisement2(JObject param)
        {
            string url = APP.BaseUrl_advertisement2;
            return Request.requestAdvertisement(url, "Advertisement", param);
        }

        public static Task<JObject> Advertisement3(JObject param)
        {
            string url = APP.BaseUrl_advertisement3;
            return Request.requestAdvertisement(url, "Advertisement", param);
        }

        public static Task<JObject> GetTimestamp(JObject param)
        {
            // Builds the usual BaseUrl_data URL, APP.TimeStamp included, but routes it through
            // requestTimeStamp rather than request.
            string url = APP.BaseUrl_data + "/api.php?c=1114&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.requestTimeStamp(url, "GetTimestamp", param);
        }


        // 小工具
        public static Task<JObject> SmallTools(JObject param)
        {
            // Another fixed-2.2 mainData call, code 1005, sent through requestSynth like Synth.
            string url = APP.BaseUrl_mainData + "/api/c=1005&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.requestSynth(url, "smallTools", param);
        }


        // 修改MD5
        public static Task<JObject> Md5modify(JObject param)
        {
            // Same shape as SmallTools with code 1010 and operation name md5modify.
            string url = APP.BaseUrl_mainData + "/api/c=1010&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.requestSynth(url, "md5modify", param);
        }


       // 视频解析
        public static Task<JObject> videoParse(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1108&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "VideoParse", param);
        }


        // 获取真人数字人详情
        public static Task<JObject> GetRealAnchorDetail(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1084&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "GetRealAnchorDetail", param);
        }

        // 微信提交真人模型订单
        public static Task<JObject> WXRealVoiceOrder(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1087&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "WXRealVoiceOrder", param);
        }


        public static Task<JObject> SendAdvice(JObject param)
        {
            string url = APP.BaseUrl_data + "/api.php?c=1088&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "SendAdvice", param);
        }


        // 退出登录
        public static Task<JObject> UserLogout(JObject param)
        {            
            string url = APP.BaseUrl_data + "/api.php?c=1165&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId;
            return Request.request(url, "UserLogout", param);
        }

        // 去水印
        public static Task<JObject> RemoveWatermark(JObject param)
        {
            // BaseUrl_Tuiwen calls omit the machine id and pass the c code a second time as a
            // string to requestSWyc; when changing the code, change both places together.
            string url = APP.BaseUrl_Tuiwen + "/api/c=1032&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy";
            return Request.requestSWyc(url, "removeWatermark", param, "1032");
        }

        // 视频翻译
        public static Task<JObject> VideoTrans(JObject param)
        {         
              string url = APP.BaseUrl_Tuiwen + "/api/c=1054&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy";
            return Request.requestSWyc(url, "videoTrans", param, "1054");
        }
        
        // 获取翻译结果
        public static Task<JObject> GetTransResult(JObject param)
        {
            // Uses code 1053 in both places, following the same rule as the other BaseUrl_Tuiwen
            // calls.
            string url = APP.BaseUrl_Tuiwen + "/api/c=1053&v=" + APP.Version + "&t=" + APP.TimeStamp + "&a=winwzzyy";
            return Request.requestSWyc(url, "getTransResult", param, "1053");
        }
    }
}
