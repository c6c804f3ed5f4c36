/*
 * Completes a third-party sign-in and silences script errors in an embedded browser. GetOpenid
 * sends the code it is given to RequestApi.thirdPartyLogin. When the reply succeeds, it saves the
 * reply's user fields through StoreUser, then has the open MainWindow refresh its login state and
 * close the sign-in dialog. SuppressScriptErrors reaches the browser object inside a WPF
 * WebBrowser by reflection.
 */
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using tts.Api;
using tts.Utils;

namespace tts.root
{
    /// <summary>
    /// 微信扫码登录
    /// </summary>
    public class Login
    {
        /// <summary>
        /// 用微信返回的 code 登录，保存用户信息后刷新登录状态并关闭登录弹框
        /// </summary>
        public static async void GetOpenid(string code)
        {
            MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
            JObject param = new JObject();
            param.Add("code", code);
            JObject result = await RequestApi.thirdPartyLogin(param);
            // A status of "0" means success; any other status only shows the reply's message.
            if (result["status"].ToString() == "0")
            {
                StoreUser((JObject)result["user"]);
                _mainWindow.ChangeLoginStatus();
                _mainWindow.CloseLogin();
            }
            else
            {
                MessageBox.Show(result["message"].ToString());
            }
        }

        /// <summary>
        /// 保存登录用户信息（退出登录时 MainWindow.LoginOut 清空的那些）
        /// </summary>
        public static void StoreUser(JObject user)
        {
            // Every key listed must be present in the user object, because a missing key makes
            // user[key] null and ToString then throws.
            foreach (string key in new string[] { "userid", "userName", "userImage", "telephone", "vipStatus", "vipendtime", "isinsvip", "svipendtime", "upsvipmonths", "viptextnum", "freetextnum", "viptextsize", "freetextsize" })
            {
                UserInfo.UpdateSettingString(key, user[key].ToString());
            }
        }

        /// <summary>
        /// 屏蔽网页脚本错误弹框
        /// </summary>
        public static void SuppressScriptErrors(WebBrowser webBrowser, bool hide)
        {
            FieldInfo field = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            object axIWebBrowser2 = field?.GetValue(webBrowser);
            // The ?. steps skip the call when the private field or the browser object behind it is
            // absent, so the method then does nothing.
            axIWebBrowser2?.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, axIWebBrowser2, new object[] { hide });
        }
    }
}
