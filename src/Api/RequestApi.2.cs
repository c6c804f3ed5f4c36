/*
 * Wraps backend calls as static methods that each take a JObject of parameters and return the
 * Task<JObject> produced by a Request helper. Each method builds its URL when it is called. The
 * URL combines an APP base address, a numeric c code, a version, APP.TimeStamp and usually
 * APP.MachineId. The URL, a name string and the parameters then go to the helper matching the
 * host: requestSynth for BaseUrl_mainData, request for BaseUrl_data, requestWorks for
 * Share_mainData, and requestAdvertisement or requestTimeStamp for the rest. The class holds no
 * fields, so every call reads APP afresh.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using tts.Common;

namespace tts.Api
{
    /// <summary>
    /// Every member is static and an expression body, so the returned task is handed back unawaited
    /// and its result or fault is observed wherever the caller awaits it.
    /// </summary>
    public class RequestApi
    {
        /// <summary>
        /// 主数据接口
        /// </summary>
        public static Task<JObject> Synth(JObject param) => Request.requestSynth(APP.BaseUrl_mainData + "/api/c=1014&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId, "synthV2", param);
        /// <summary>
        /// The mainData wrappers share one shape: BaseUrl_mainData, then "/api/" followed directly
        /// by the c, v, t, a and d parameters, with the version fixed at 2.2 rather than
        /// APP.Version.
        /// </summary>
        public static Task<JObject> SynthUrlApi(JObject param) => Request.requestSynth(APP.BaseUrl_mainData + "/api/c=1002&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId, "addMusic", param);
        /// <summary>
        /// Worked example with base B, TimeStamp 100 and MachineId M: the URL becomes
        /// B/api/c=1012&amp;v=2.2&amp;t=100&amp;a=winwzzyy&amp;d=M, sent with the name "splitText".
        /// </summary>
        public static Task<JObject> SplitText(JObject param) => Request.requestSynth(APP.BaseUrl_mainData + "/api/c=1012&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId, "splitText", param);
        public static Task<JObject> GetLrc(JObject param) => Request.requestSynth(APP.BaseUrl_mainData + "/api/c=1013&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId, "createLrc", param);
        public static Task<JObject> ConnectAudio(JObject param) => Request.requestSynth(APP.BaseUrl_mainData + "/api/c=1017&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId, "connectAudio", param);
        /// <summary>
        /// uploadFileToOss further down also targets BaseUrl_mainData through requestSynth, but it
        /// takes its version from APP.Version instead of the fixed 2.2 used here.
        /// </summary>
        public static Task<JObject> GenerateMp4(JObject param) => Request.requestSynth(APP.BaseUrl_mainData + "/api/c=1004&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId, "generateMp4", param);

        
        /// <summary>
        /// dataApi
        /// </summary>
        public static Task<JObject> getAnchorType(JObject param)=> Request.request(APP.BaseUrl_data+"/api.php?c=1102&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "GetAnchorTypeV2",param);
        /// <summary>
        /// Data-host wrappers use BaseUrl_data plus "/api.php?" with v taken from APP.Version and
        /// go through Request.request; only the c code and the name string change between them.
        /// </summary>
        public static Task<JObject> getAnchorDatas(JObject param) => Request.request(APP.BaseUrl_data+"/api.php?c=1101&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "GetAnchorDetailV2",param);
        //查询配乐.
        public static Task<JObject> queryOnlineMusicList(JObject param)=> Request.request(APP.BaseUrl_data+"/api.php?c=1018&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "QueryOnlineMusicList",param);
        /// <summary>
        /// 文案数据接口请求
        /// </summary>
        public static Task<JObject> getTemplateDatas(JObject param)=> Request.request(APP.BaseUrl_data+"/api.php?c=1025&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "GetTextSamples",param);
        /// <summary>
        /// 上传oss
        /// </summary>
        public static Task<JObject> uploadFileToOss(JObject param)=> Request.requestSynth(APP.BaseUrl_mainData+"/api/c=1003&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId,"uploadFileToOss",param);


        /// <summary>
        /// Works - 用户作品列表查询
        /// </summary>
        public static Task<JObject> getUserWorks_new(JObject param) => Request.requestWorks(APP.Share_mainData + "/c=1001&v=3.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId, "queryShareByUser", param);
        /// <summary>
        /// Works - 保存用户作品
        /// </summary>
        public static Task<JObject> managerUserWorks(JObject param) => Request.requestWorks(APP.Share_mainData + "/c=2001&v=3.2&t=" + APP.TimeStamp + "&a=winwzzyy","saveWork",param);
        /// <summary>
        /// The save and delete calls build Share_mainData URLs with v=3.2 and omit the d= MachineId
        /// parameter that the works query above includes; all three go through requestWorks.
        /// </summary>
        public static Task<JObject> deleteWorks(JObject param) => Request.requestWorks(APP.Share_mainData + "/c=2003&v=3.2&t=" + APP.TimeStamp + "&a=winwzzyy", "delWork", param);

        /// <summary>
        /// 获取订单列表
        /// </summary>
        public static Task<JObject> getBills(JObject param)=> Request.request(APP.BaseUrl_data+"/api.php?c=1030&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "GetBills",param);
        /// <summary>
        /// The rest of the URL is rebuilt from APP on every call, so a changed APP.Version or
        /// APP.MachineId takes effect on the next request without further steps.
        /// </summary>
        public static Task<JObject> SendInvoice(JObject param)=> Request.request(APP.BaseUrl_data+"/api.php?c=1138&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "SendInvoice",param);
        /// <summary>
        /// 发送邮箱授权码
        /// </summary>
        public static Task<JObject> sendAuthCode(JObject param)=> Request.request(APP.BaseUrl_data+"/api.php?c=1057&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "SendAuthCode",param);
        /// <summary>
        /// 微信扫码登录.
        /// </summary>
        public static Task<JObject> WxLoginQrcode(JObject param)=>Request.request(APP.BaseUrl_data+"/api.php?c=1158&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "WxLoginQrcode",param);
        public static Task<JObject> GetWxLoginInfo(JObject param)=>Request.request(APP.BaseUrl_data+"/api.php?c=1160&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "GetWxLoginInfo",param);
        /// <summary>
        /// thirdPartyLogin2 and thirdPartyLogin build the same URL with code 1096 and pass the same
        /// name string, so either one sends an identical request.
        /// </summary>
        public static Task<JObject> thirdPartyLogin2(JObject param)=>Request.request(APP.BaseUrl_data+"/api.php?c=1096&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "ThirdPartyLogin",param);
        public static Task<JObject> thirdPartyLogin(JObject param)=>Request.request(APP.BaseUrl_data+"/api.php?c=1096&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "ThirdPartyLogin",param);
        public static Task<JObject> getPaymentInfo(JObject param)=>Request.request(APP.BaseUrl_data+"/api.php?c=1042&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "GetPaymentInfo",param);
        /// <summary>
        /// The name string need not match the method name: getWXPayBarcode passes "WXPayWin", and
        /// getCouponInfo below passes "CouponInfo".
        /// </summary>
        public static Task<JObject> getWXPayBarcode(JObject param)=> Request.request(APP.BaseUrl_data+"/api.php?c=1157&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "WXPayWin",param);
        public static Task<JObject> aliPayQRcode(JObject param)=>Request.request(APP.BaseUrl_data+"/api.php?c=1164&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "AliPayQRcode",param);
        public static Task<JObject> queryProductInfo(JObject param)=> Request.request(APP.BaseUrl_data+"/api.php?c=1041&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "QueryProductInfo",param);
        public static Task<JObject> queryTextPackage(JObject param)=>Request.request(APP.BaseUrl_data+"/api.php?c=1124&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "QueryTextPackage",param);
        public static Task<JObject> getCouponInfo(JObject param)=>Request.request(APP.BaseUrl_data+"/api.php?c=1080&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "CouponInfo",param);
        public static Task<JObject> VideoParse(JObject param)=>Request.request(APP.BaseUrl_data+"/api.php?c=1108&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "VideoParse",param);
        /// <summary>
        /// GetTemplateTypes passes "GetTextSampleType", which also differs from the method name;
        /// searches by either spelling should cover both.
        /// </summary>
        public static Task<JObject> GetTemplateTypes(JObject param)=> Request.request(APP.BaseUrl_data+"/api.php?c=1026&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "GetTextSampleType",param);
        /// <summary>
        /// 接口限制
        /// </summary>
        public static Task<JObject> GrayControl(JObject param)=>Request.request(APP.BaseUrl_data+"/api.php?c=1076&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "GrayControlV2",param);
        /// <summary>
        /// 右侧广告
        /// </summary>
        public static Task<JObject> Advertisement(JObject param)=>Request.requestAdvertisement(APP.BaseUrl_advertisement, "Advertisement",param);
        /// <summary>
        /// The advertisement wrappers take their full URL from separate APP fields and append
        /// nothing to it. All four pass the name "Advertisement", so they differ only by base
        /// address.
        /// </summary>
        public static Task<JObject> Advertisement1(JObject param)=>Request.requestAdvertisement(APP.BaseUrl_advertisement1, "Advertisement",param);
        public static Task<JObject> Advertisement2(JObject param)=>Request.requestAdvertisement(APP.BaseUrl_advertisement2, "Advertisement",param);
        public static Task<JObject> Advertisement3(JObject param)=>Request.requestAdvertisement(APP.BaseUrl_advertisement3, "Advertisement",param);
        /// <summary>
        /// GetTimestamp uses the data-host URL shape, including the t= parameter from
        /// APP.TimeStamp, but routes through its own helper requestTimeStamp rather than request.
        /// </summary>
        public static Task<JObject> GetTimestamp(JObject param)=>Request.requestTimeStamp(APP.BaseUrl_data+"/api.php?c=1114&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId, "GetTimestamp",param);
        
        /// <summary>
        /// SmallTools and Md5modify return to the mainData shape with the fixed version 2.2 and
        /// requestSynth, differing only in c code and name string.
        /// </summary>
        public static Task<JObject> SmallTools(JObject param)=>Request.requestSynth(APP.BaseUrl_mainData + "/api/c=1005&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId, "smallTools",param);
        public static Task<JObject> Md5modify(JObject param)=>Request.requestSynth(APP.BaseUrl_mainData + "/api/c=1010&v=2.2&t=" + APP.TimeStamp + "&a=winwzzyy&d=" + APP.MachineId, "md5modify",param);
        
        /// <summary>
        /// videoParse builds the same URL, code 1108 and name "VideoParse" as VideoParse above, so
        /// both send an identical request.
        /// </summary>
        public static Task<JObject> videoParse(JObject param)=>Request.request(APP.BaseUrl_data+"/api.php?c=1108&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId,"VideoParse",param);
        /// <summary>
        /// Uses code 1084 on the data host. Like the other data wrappers, it passes the caller's
        /// JObject through unchanged.
        /// </summary>
        public static Task<JObject> GetRealAnchorDetail(JObject param)=>Request.request(APP.BaseUrl_data+"/api.php?c=1084&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId,"GetRealAnchorDetail",param);
        /// <summary>
        /// 购买真人语音输出单
        /// </summary>
        public static Task<JObject> WXRealVoiceOrder(JObject param)=>Request.request(APP.BaseUrl_data+"/api.php?c=1087&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId,"WXRealVoiceOrder",param);
        /// <summary>
        /// SendAdvice follows the same data-host shape with code 1088. The parameters object is
        /// forwarded as given, so any required fields must be set by the caller.
        /// </summary>
        public static Task<JObject> SendAdvice(JObject param)=>Request.request(APP.BaseUrl_data+"/api.php?c=1088&v="+APP.Version+"&t="+APP.TimeStamp+"&a=winwzzyy&d="+APP.MachineId,"SendAdvice",param);

    }
}
