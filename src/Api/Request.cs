/*
 * Posts the envelopes built by Param.requestParam to the server with HttpClient, each method
 * applying its own encryption and response handling. Keys for requestSynth, request,
 * requestTimeStamp and requestWorks start from the value of the c query parameter in requestUrl,
 * and most of them add characters taken from the machine id. requestSynth and requestSWyc use
 * AesUtil, request, requestTimeStamp and requestWorks use DesUtil, and requestAdvertisement sends
 * plain JSON. Only request keeps state across calls: a static counter makes its first call fetch
 * the server time and save the clock offset in the time_diff setting, which later calls add to the
 * local time.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

using tts.Common;
using tts.Utils;

namespace tts.Api
{
    public class Request
    {
        #region 请求方法
        /// <summary>
        /// Http请求
        /// </summary>
        /// <param name="requestUrl">完整地址（包括域名）</param>
        /// <param name="cmd">指令号</param>
        /// <param name="param">参数</param>
        /// <returns></returns>
        ICallback _callback;
        /// <summary>
        /// Counts envelope builds in request for this process; while it is zero, the next call
        /// fetches the server time instead of using time_diff.
        /// </summary>
        public static int requestCount = 0;
        public static async Task<JObject> requestSynth(string requestUrl, string cmd, JObject param)
        {
            JObject requestParamPlaintext = Param.requestParam(cmd, param);
            HttpClient client = new HttpClient(new HttpClientHandler() { Proxy = null });

            String plaintext = JsonConvert.SerializeObject(requestParamPlaintext);
            // Takes the value of the c query parameter: for ".../api?c=abc&t=1" the replace and
            // first split give "abc&t=1", and splitting on "&" leaves "abc"; if requestUrl has no
            // "c=", index 1 is out of range and the call throws.
            string cenc = requestUrl.Replace("c=","|").Split('|')[1].Split('&')[0];
            //客户端保证16位
            String machineId = "";
            // If the machineId setting is empty, a new GUID in "N" format (32 hex digits) is
            // generated and saved, so later calls reuse the same key material.
            if (UserInfo.GetSettingString("machineId").Length > 0)
            {
                machineId = UserInfo.GetSettingString("machineId");
            }
            else
            {
                machineId = Guid.NewGuid().ToString("N");
                UserInfo.UpdateSettingString("machineId", machineId);
            }
            String aeskey = "";
            // Keeps every fourth character from index 0, so a 32-character id gives 8 characters
            // (indices 0, 4, ..., 28); the AES key is then "winp" + c value + these characters.
            for(int i = 0; i < machineId.Length; i += 4)
            {
                aeskey = aeskey +  machineId[i];
            }

            
            var content = new StringContent(AesUtil.Encrypt(plaintext, "winp"+cenc+ aeskey, ""), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(requestUrl, content);
            var response_content = response.Content.ReadAsStringAsync().Result;
            response.Dispose();
            client.Dispose();
            JObject response_content_jobj = JObject.Parse(response_content);// 解析成JSON对象
            // Only a code field other than "200" counts as failure: the server message is shown
            // with OK and Cancel, and null is returned whichever button is pressed, while a body
            // without code goes straight to decryption.
            if (response_content_jobj.ContainsKey("code"))
            {
                if ("200" != response_content_jobj["code"].ToString())
                {
                    if (MessageBoxResult.OK == MessageBox.Show(response_content_jobj["message"].ToString(), "提示", MessageBoxButton.OKCancel))
                    {
                        // After OK, a message containing both "字符" and "购买" opens the
                        // character-pack popup on the open MainWindow, but only for users whose
                        // vipStatus or isinsvip setting is "1".
                        if (response_content_jobj["message"].ToString().Contains("字符") && response_content_jobj["message"].ToString().Contains("购买"))
                        {
                            if ("1".Equals(UserInfo.GetSettingString("vipStatus")) || "1".Equals(UserInfo.GetSettingString("isinsvip")))
                            {
                                (Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(window => window is MainWindow) as MainWindow).ShowVipPopup_CharacterPack();
                            }
                        }

                    }
                    return null;
                }
            }


            // The data field holds the AES ciphertext of the result and is decrypted with the same
            // key that encrypted the request.
            JObject response_content_jobj_jiemi = JObject.Parse(AesUtil.Decrypt(response_content_jobj["data"].ToString(), "winp"+ cenc + aeskey, ""));//获取data数据
            return response_content_jobj_jiemi;
        }
        public static async Task<JObject> request(string requestUrl, string cmd, JObject param)
        {
            var Timer = "0";


            // The timestamp comes from the server on the first call and from local seconds plus
            // time_diff afterwards; e.g. server 1000 and local 990 store 10, and a later call at
            // local 995 sends 1005.
            if(requestCount == 0)
            {
                int ServerTimer = Convert.ToInt32((await RequestApi.GetTimestamp(null))["timestamp"].ToString()); 
                int ClientTimer = (int)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
                int difftime = ServerTimer - ClientTimer;
                Timer = ServerTimer.ToString();
                UserInfo.UpdateSettingString("time_diff", difftime.ToString());

            }
            else
            {
                int ClientTimer = (int)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
                int difftime = Convert.ToInt32(UserInfo.GetSettingString("time_diff"));
                Timer = (ClientTimer + difftime).ToString();

            }

            JObject requestParamPlaintext = Param.requestParam(cmd, param, Timer);
            // The counter rises only after the timestamp is settled, so if the server-time fetch
            // throws, it stays at zero and the next call fetches again.
            requestCount++;
            HttpClient client = new HttpClient(new HttpClientHandler() { Proxy = null });

            String plaintext = JsonConvert.SerializeObject(requestParamPlaintext);
            //客户端保证16位
            String machineId = UserInfo.GetSettingString("machineId");

            // The DES key suffix is the characters at indices 3, 7, 11 and 15 of machineId, which
            // must therefore be at least 16 characters long; it follows the c value in the key.
            String deskey = machineId[3].ToString() + machineId[7].ToString() + machineId[11].ToString() + machineId[15].ToString();

            var content = new StringContent(DesUtil.Encrypt(plaintext, requestUrl.Replace("c=", "|").Split('|')[1].Split('&')[0] + deskey), Encoding.UTF8, "text/html");
            Console.WriteLine("aaaaa+" + cmd + "+" + requestUrl + "+" + content);
            HttpResponseMessage response = await client.PostAsync(requestUrl, content);
            var response_content = response.Content.ReadAsStringAsync().Result;
            response.Dispose();
            client.Dispose();
            // Here the whole response body is ciphertext rather than a JSON wrapper, and it is
            // decrypted with the request key before being deserialized.
            string response_bak = DesUtil.Decrypt(response_content, requestUrl.Replace("c=", "|").Split('|')[1].Split('&')[0] + deskey);

            
            Console.WriteLine(response_content + "+" + cmd + "+" + requestUrl);
            return (JObject)JsonConvert.DeserializeObject(response_bak);
        }
        /// <summary>
        /// Http请求--查询广告卡库存参数加密
        /// </summary>
        /// <param name="requestUrl">完整地址（包括域名）</param>
        /// <param name="cmd">指令号</param>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public static async Task<JObject> requestWorks(string requestUrl, string cmd, JObject param)
        {
            JObject requestParamPlaintext = Param.requestParam(cmd, param);

            HttpClient client = new HttpClient();

            String plaintext = JsonConvert.SerializeObject(requestParamPlaintext);
            // The key is the c value between "my" and "wi", with no part taken from the machine
            // id.
            String deskey = "my" + requestUrl.Replace("c=", "|").Split('|')[1].Split('&')[0] + "wi";
            var content = new StringContent(DesUtil.Encrypt(plaintext, deskey), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(requestUrl, content);
            var response_content = response.Content.ReadAsStringAsync().Result;
            response.Dispose();
            client.Dispose();
            // The response is a JSON wrapper whose data field holds the DES ciphertext; no code
            // field is checked, so data must be present.
            JObject response_content_jobj = JObject.Parse(response_content);// 解析成JSON对象
            JObject response_content_jobj_jiemi = (JObject)JsonConvert.DeserializeObject(DesUtil.Decrypt(response_content_jobj["data"].ToString(), deskey));//获取data数据
            return response_content_jobj_jiemi;
        }
        /// <summary>
        /// Http请求--刷新积分没有返回值
        /// </summary>
        /// <param name="requestUrl">完整地址（包括域名）</param>
        /// <param name="cmd">指令号</param>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public static async Task<JObject> requestAdvertisement(string requestUrl, string cmd, JObject param)
        {

            JObject requestParamPlaintext = Param.requestParam(cmd, param);

            HttpClient client = new HttpClient();

            String plaintext = JsonConvert.SerializeObject(requestParamPlaintext);
            // The envelope goes out as plain JSON with no encryption, and the method returns null
            // in every case.
            var content = new StringContent(plaintext, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(requestUrl, content);
            var response_content = response.Content.ReadAsStringAsync().Result;
            response.Dispose();
            client.Dispose();
            JObject response_content_jobj = JObject.Parse(response_content);// 解析成JSON对象
            var message = response_content_jobj["message"].ToString();


            return null;
        }
        /// <summary>
        /// 获取服务器时间戳请求参数加密
        /// </summary>
        /// <param name="requestUrl">完整地址（包括域名）</param>
        /// <param name="cmd">指令号</param>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public static async Task<JObject> requestTimeStamp(string requestUrl, string cmd, JObject param)
        {
            JObject requestParamPlaintext = Param.requestParam(cmd, param);

            HttpClient client = new HttpClient(new HttpClientHandler() { Proxy = null });

            String plaintext = JsonConvert.SerializeObject(requestParamPlaintext);
            String machineId = UserInfo.GetSettingString("machineId");

            // Same key scheme and whole-body ciphertext as request, but the envelope keeps the
            // current UTC time from Param.requestParam rather than a server-corrected one.
            String deskey = machineId[3].ToString() + machineId[7].ToString() + machineId[11].ToString() + machineId[15].ToString();

            var content = new StringContent(DesUtil.Encrypt(plaintext, requestUrl.Replace("c=", "|").Split('|')[1].Split('&')[0] + deskey), Encoding.UTF8, "text/html");
            HttpResponseMessage response = await client.PostAsync(requestUrl, content);
            var response_content = response.Content.ReadAsStringAsync().Result;
            response.Dispose();
            client.Dispose();
            string response_bak = DesUtil.Decrypt(response_content, requestUrl.Replace("c=", "|").Split('|')[1].Split('&')[0] + deskey);
            return (JObject)JsonConvert.DeserializeObject(response_bak);
        }
        /// <summary>
        /// Http请求--推文接口，参数以指令号 code 和设备号 AES 加密
        /// </summary>
        /// <param name="requestUrl">完整地址（包括域名）</param>
        /// <param name="cmd">指令号</param>
        /// <param name="param">参数</param>
        /// <param name="code">加密用的指令号</param>
        /// <returns>失败时为 null</returns>
        public static async Task<JObject> requestSWyc(string requestUrl, string cmd, JObject param, string code)
        {
            String plaintext = JsonConvert.SerializeObject(Param.requestParam(cmd, param));
            String machineId = APP.MachineId;
            // The AES key starts with "winp" plus the caller's code instead of the URL's c value,
            // then adds every fourth character of APP.MachineId as in requestSynth.
            String aeskey = "winp" + code;
            for (int i = 0; i < machineId.Length; i += 4)
            {
                aeskey = aeskey + machineId[i];
            }
            HttpClient client = new HttpClient(new HttpClientHandler() { Proxy = null });
            var content = new StringContent(AesUtil.Encrypt(plaintext, aeskey, ""), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(requestUrl, content);
            JObject response_content_jobj = JObject.Parse(await response.Content.ReadAsStringAsync());
            response.Dispose();
            client.Dispose();
            // The code field is required here, and any code other than "200" returns null without
            // showing a message.
            if ("200" != response_content_jobj["code"].ToString())
            {
                return null;
            }
            return JObject.Parse(AesUtil.Decrypt(response_content_jobj["data"].ToString(), aeskey, ""));
        }
        #endregion

    }
}
