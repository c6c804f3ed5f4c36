/*
 * The QR test asks for a ticket and polls it twice, once before and once after fetching its
 * qrcodeUrl. Status 1 means not yet signed in and 0 means signed in, and only then is the returned
 * user stored. The order test takes the first product, creates an order for it and checks that
 * payStatus stays 0, since nothing pays it.
 */
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using tts.Api;
using tts.root;
using Xunit;

namespace tts.Tests
{
    /// <summary>
    /// WeChat QR sign-in as LoginView runs it, and the payment query VipView polls.
    /// </summary>
    [Collection("service")]
    public class SignInTests
    {
        [Fact]
        public async Task ScanningTheQrSignsIn()
        {
            JObject qr = await RequestApi.WxLoginQrcode(null);
            // Only the ticket is sent, both before and after the scan.
            JObject ticket = new JObject { ["ticket"] = qr["ticket"] };
            Assert.Equal("1", (await RequestApi.GetWxLoginInfo(ticket))["status"].ToString());
            // Fetching qrcodeUrl is what the service counts as the scan. EnsureSuccessStatusCode
            // fails the test on a non-2xx reply.
            using (HttpClient http = new HttpClient())
                (await http.GetAsync(qr["qrcodeUrl"].ToString())).EnsureSuccessStatusCode();
            JObject info = await RequestApi.GetWxLoginInfo(ticket);
            Assert.Equal("0", info["status"].ToString());
            // LoginView hands this user to the store, which needs every field of it
            Login.StoreUser((JObject)info["user"]);
        }

        [Fact]
        public async Task AnOrderStaysUnpaid()
        {
            string productId = (await RequestApi.queryProductInfo(null))["product"][0]["productId"].ToString();
            JObject order = await RequestApi.getWXPayBarcode(new JObject { ["productId"] = productId });
            Assert.Equal("0", order["status"].ToString());
            JObject payment = await RequestApi.getPaymentInfo(new JObject { ["tradeNo"] = order["tradeNo"] });
            Assert.Equal("0", payment["payStatus"].ToString());
        }
    }
}
