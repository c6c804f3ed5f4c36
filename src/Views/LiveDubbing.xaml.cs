/*
 * Drives a live-dubbing order flow that moves from the anchor list, to one anchor's detail and
 * samples, to an order form, and then to an order summary, showing one panel at a time through
 * ChangeStatus codes "-1" to "3". The shared state is the selected anchor, its per-block price,
 * the chosen sample, the background music passed in through Delegate_BackgroundMusic, and an SMS
 * code kept in a static field. Sample playback uses a single NAudio device and reader pair, which
 * is discarded before each new sample plays. ShowLiveDubbingAnchorAction and SubmitOrder depend on
 * the anchor and price that LiveDubbingAnchorDetail sets. Submitting checks login, text and code,
 * then asks whether to add an audition; the order is posted and both summary panels are filled
 * from the reply.
 */
using Newtonsoft.Json.Linq;
using tts.Api;
using tts.Common;
using tts.Models;
using tts.Utils;
using NAudio.Wave;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace tts.Views
{
    /// <summary>
    /// 真人配音
    /// </summary>
    public partial class LiveDubbing : UserControl
    {
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public IWavePlayer _device;
        public MediaFoundationReader _reader;
        public CancellationTokenSource _cts; //取消任务
        /// <summary>
        /// Static, so it is shared by every instance. It is written by the request thread in
        /// clickGetCode, compared in SubmitOrder, and null until a code has been received.
        /// </summary>
        private static string code;
        /// <summary>
        /// Price per block of 100 characters, parsed in LiveDubbingAnchorDetail; every fee on this
        /// page is built from it.
        /// </summary>
        private int price;
        public BackgroundMusicModel backgroundMusicModel;

        public LiveDubbingAnchorModel liveDubbingAnchorModel_;
        public LiveDubbingAnchorSampleModel playingSample;
        public LiveDubbingAnchorSampleModel orderSample;

        public LiveDubbing()
        {
            InitializeComponent();
            this.DataContext = new LiveDubbingViewModel();

            // A handler is added to the static event each time this control is constructed. It
            // keeps the picked music for the order request and shows its name.
            tts.Common.Delegate_BackgroundMusic.Get += delegate (BackgroundMusicModel backgroundMusicModel_)
            {
                this.backgroundMusicModel = backgroundMusicModel_;
                this.backgroundMusicName.Text = backgroundMusicModel_.name;
            };
        }

        private void LiveDubbingAnchorDetail(object sender, MouseButtonEventArgs e)
        {
            ChangeStatus("0");

            var element = sender as FrameworkElement;
            var dataContext = element.DataContext as LiveDubbingAnchorModel;
            this.liveDubbingAnchorModel_ = dataContext;

            this.liveDubbingAnchorIcon.ImageSource = new BitmapImage(new System.Uri(dataContext.icon));
            this.liveDubbingAnchorName.Text = dataContext.name;
            this.liveDubbingAnchorIntroduce.Text = dataContext.introduce;

            // Only the first '|' segment is read, split on ',' into unit and amount. For example
            // "100,30|..." gives unit "100" and price 30, shown as "每100字30元". Convert.ToInt32
            // throws if the amount is not an integer.
            string unit = dataContext.price.Split('|')[0].Split(',')[0];
            string perPrice = dataContext.price.Split('|')[0].Split(',')[1];

            price = Convert.ToInt32(perPrice);

            this.liveDubbingAnchorPrice.Text = "每" + unit + "字" + perPrice + "元";
            this.liveDubbingAnchorSampleList.ItemsSource = dataContext.liveDubbingAnchorSampleList;
        }

        public void GoBack(object sender, MouseButtonEventArgs e)
        {
            ChangeStatus("-1");
            // The stop handler is called directly so the current sample's playing flag is cleared
            // and the device stops.
            Device_OnPlaybackStopped(null, null);
        }

        /// <summary>
        /// -1 显示配音员列表
        /// 0 显示配音员详情
        /// 1 显示配音表单
        /// 2 显示普通订单
        /// 3 显示试听订单
        /// </summary>
        private void ChangeStatus(string status)
        {
            // Each known code shows exactly one of the five panels and collapses the other four;
            // any other string leaves visibility unchanged.
            if ("-1" == status)
            {
                this.liveDubbingAnchorLists.Visibility = Visibility.Visible;
                this.liveDubbingAnchorDetail.Visibility = Visibility.Collapsed;
                this.liveDubbingAnchorAction.Visibility = Visibility.Collapsed;

                this.NoAuditionOrder.Visibility = Visibility.Collapsed;
                this.AuditionOrder.Visibility = Visibility.Collapsed;
            }
            else if ("0" == status)
            {
                this.liveDubbingAnchorLists.Visibility = Visibility.Collapsed;
                this.liveDubbingAnchorDetail.Visibility = Visibility.Visible;
                this.liveDubbingAnchorAction.Visibility = Visibility.Collapsed;

                this.NoAuditionOrder.Visibility = Visibility.Collapsed;
                this.AuditionOrder.Visibility = Visibility.Collapsed;
            }
            else if ("1" == status)
            {
                this.liveDubbingAnchorLists.Visibility = Visibility.Collapsed;
                this.liveDubbingAnchorDetail.Visibility = Visibility.Collapsed;
                this.liveDubbingAnchorAction.Visibility = Visibility.Visible;

                this.NoAuditionOrder.Visibility = Visibility.Collapsed;
                this.AuditionOrder.Visibility = Visibility.Collapsed;
            }
            else if ("2" == status)
            {
                this.liveDubbingAnchorLists.Visibility = Visibility.Collapsed;
                this.liveDubbingAnchorDetail.Visibility = Visibility.Collapsed;
                this.liveDubbingAnchorAction.Visibility = Visibility.Collapsed;

                this.NoAuditionOrder.Visibility = Visibility.Visible;
                this.AuditionOrder.Visibility = Visibility.Collapsed;
            }
            else if ("3" == status)
            {
                this.liveDubbingAnchorLists.Visibility = Visibility.Collapsed;
                this.liveDubbingAnchorDetail.Visibility = Visibility.Collapsed;
                this.liveDubbingAnchorAction.Visibility = Visibility.Collapsed;

                this.NoAuditionOrder.Visibility = Visibility.Collapsed;
                this.AuditionOrder.Visibility = Visibility.Visible;
                
            }

        }

        private void PrePlay(object sender, RoutedEventArgs e)
        {
            if (this.playingSample != null)
            {
                // The flag on the previously playing sample is cleared before the new sample takes
                // its place.
                this.playingSample.IsPlaying = "0";
            }
            this._device?.Pause();
            if (this._device != null)
            {
                // The handler is detached before disposal, so the old device can no longer reset
                // the flag of the sample chosen below. The reader is disposed together with the
                // device because the two are always created as a pair.
                this._device.PlaybackStopped -= Device_OnPlaybackStopped;
                this._device.Dispose();
                this._reader.Dispose();
            }
            var element = sender as FrameworkElement;
            var dataContext = element.DataContext as LiveDubbingAnchorSampleModel;

            this.playingSample = dataContext;
            dataContext.IsPlaying = "1";

            // MediaFoundationReader opens the sample's url directly. The stop handler is attached
            // so that the flag is cleared when playback finishes.
            _reader = new MediaFoundationReader(dataContext.url);
            _device = new WaveOutEvent();
            _device.Init(_reader);
            _device.PlaybackStopped += Device_OnPlaybackStopped;
            _device?.Play();
        }

        /// <summary>
        /// Used both as the device's PlaybackStopped handler and as a direct call with null
        /// arguments from the navigation handlers.
        /// </summary>
        private async void Device_OnPlaybackStopped(object sender, StoppedEventArgs e)
        {
            if (this.playingSample != null)
            {
                this.playingSample.IsPlaying = "0";
            }

            this._device?.Stop();
        }

        private void Playing(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            var dataContext = element.DataContext as LiveDubbingAnchorSampleModel;

            // Stop button: the flag is cleared here, and stopping the device also fires
            // PlaybackStopped through the handler attached in PrePlay.
            dataContext.IsPlaying = "0";

            this._device?.Stop();
        }

        private void ShowLiveDubbingAnchorAction(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            var dataContext = element.DataContext as LiveDubbingAnchorSampleModel;


            this.orderSample = dataContext;

            ChangeStatus("1");

            // Reads liveDubbingAnchorModel_, so LiveDubbingAnchorDetail must already have run.
            this.liveDubbingAnchorActionIcon.ImageSource = new BitmapImage(new System.Uri(this.liveDubbingAnchorModel_.icon));
            this.liveDubbingAnchorActionName.Text = this.liveDubbingAnchorModel_.name;
            this.liveDubbingAnchorActionIntroduce.Text = this.liveDubbingAnchorModel_.introduce;

            this.liveDubbingAnchorModeName.Text = dataContext.name;

            // Shows the per-block price; the running total is updated in LiveDubbing_TextChanged.
            textPrice.Text = price.ToString() + "元";
        }

        private void ShowLiveDubbingAnchorList(object sender, RoutedEventArgs e)
        {
            ChangeStatus("-1");
        }

        private void ShowBackground(object sender, RoutedEventArgs e)
        {
            DialogUtil.ShowBackgroundMusicDialog();
        }

        private void ShowLiveDubbingAnchorMode(object sender, RoutedEventArgs e)
        {
            ChangeStatus("0");
            Device_OnPlaybackStopped(null, null);
        }

        private void LiveDubbing_TextChanged(object sender, TextChangedEventArgs e)
        {
            int totalPrice = 0;
            if (text.Text.Count() != 0)
            {
                // Full blocks are counted and one more is always added. With price 30, 250
                // characters give (2+1)*30 = 90, an exact 200 also gives 90, and empty text gives
                // 0. Count() counts UTF-16 characters.
                totalPrice = (text.Text.Count() / 100 + 1) * price;
            }

            submitOrder.Content = "提交订单：￥" + totalPrice.ToString();

            textCount.Text = text.Text.Count().ToString();
        }

        private async void clickGetCode(object sender, MouseButtonEventArgs e)
        {
            // The only check is that the trimmed input is 11 characters long; the characters
            // themselves are not checked.
            if (this.phoneNumber.Text.Trim().Length == 11)
            {
                string phone = this.phoneNumber.Text.Trim();

                // The request runs on its own thread while the countdown below runs on the UI
                // thread. The returned authcode is stored in the static code field for
                // SubmitOrder.
                Thread thread = new Thread(async () =>
                {
                    try
                    {
                        JObject param = new JObject();
                        param.Add("telephone", phone);
                        JObject resultDatas = await RequestApi.sendAuthCode(param);
                        LiveDubbing.code = resultDatas["authcode"].ToString();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("获取验证码失败，请稍后重试");
                    }
                });

                thread.Start();

                int Verification_Code = 60;
                TextBlock block = sender as TextBlock;
                string text = block.Text.ToString();
                block.IsEnabled = false;
                // The label counts down from 59 to 0 seconds, one step per second, with the
                // control disabled; after that the original text comes back.
                for (int i = Verification_Code - 1; i >= 0; i--)
                {
                    block.Text = "重新获取(" + i.ToString() + "s)";
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
                block.IsEnabled = true;
                block.Text = text;
            }
            else
            {
                MessageBox.Show("请输入正确的手机号", "");
            }
        }

        private void SubmitOrder(object sender, RoutedEventArgs e)
        {
           
            string userId = UserInfo.GetSettingString("userid");
            // When no user id is stored, only the login popup is shown and no other step runs.
            if (userId == null || "" == userId)
            {
                
                this._mainWindow.ShowLoginPopup(null, null);
            }
            else
            {

                if ("" == this.text.Text)
                {
                    MessageBox.Show("请输入配音内容");
                }
                else if (this.captcha.Text != LiveDubbing.code)
                {
                    MessageBox.Show("请输入正确的验证码");
                }
                else
                {

                    
                    // Yes places an audition order (status "1") and No places a normal order
                    // ("0"); closing the box does nothing. The summary panel is switched before
                    // the request is sent.
                    MessageBoxResult result = MessageBox.Show("试音需额外支付10元", "您是否需要试音", System.Windows.MessageBoxButton.YesNo);
                    switch(result)
                    {
                        case MessageBoxResult.Yes:
                            ChangeStatus("3");
                             SubmitOrder("1");
                            break;
                        case MessageBoxResult.No:
                            ChangeStatus("2");
                             SubmitOrder("0");
                            break;
                        default:
                            break;
                    }
                   
                   

                    // 0 为提交订单  1 为 提交试听订单
                }
            }
        }

        private async void SubmitOrder(string status)
        {

            JObject param = new JObject();

            // An audition order pays 10 now; a normal order pays the full text price.
            param.Add("paid", status == "1" ? 10 : (text.Text.Count() / 100 + 1) * price);
            param.Add("neednotifyadd", 1);
            param.Add("giftcard", "");
            param.Add("originTradeNo", "");
            param.Add("text", text.Text);
            param.Add("textlength", text.Text.Count());
            param.Add("anchorname", liveDubbingAnchorModel_.name);
            param.Add("anchorid", liveDubbingAnchorModel_.id);
            param.Add("sampleurl", orderSample.url);
            param.Add("samplename", orderSample.name);
            param.Add("bgmname", backgroundMusicModel == null ? "" : backgroundMusicModel.name);
            param.Add("bgmurl", backgroundMusicModel == null ? "" : backgroundMusicModel.url);
            param.Add("note", notes.Text);

            // The server receives "1" for an audition order and "3" for a normal one.
            param.Add("status", status == "1" ? "1" : "3");
            param.Add("telephone", phoneNumber.Text);
            // The fee is the text price, plus 10 for an audition. With price 30 and 250
            // characters, a normal order sends paid = fee = 90, while an audition sends paid 10
            // and fee 100.
            param.Add("fee", status == "1" ? (text.Text.Count() / 100 + 1) * price + 10 : (text.Text.Count() / 100 + 1) * price);
            param.Add("isaudition", status);


            JObject result = await RequestApi.WXRealVoiceOrder(param);

            // The reply's "noncestr" is shown as the order id. Both summary panels get the same
            // values, except that only the second adds "元" to the amount.
            this.orderId.Text = result["noncestr"].ToString();
            this.orderTextCount.Text = text.Text.Count().ToString();
            this.orderVideo.Text = orderSample.name;
            this.orderPrice.Text = "每100字" + price.ToString() + "元";
            this.orderAmount.Text = status == "1" ? ((text.Text.Count() / 100 + 1) * price + 10).ToString() : ((text.Text.Count() / 100 + 1) * price).ToString();


            this.orderId_.Text = result["noncestr"].ToString();
            this.orderTextCount_.Text = text.Text.Count().ToString();
            this.orderVideo_.Text = orderSample.name;
            this.orderPrice_.Text = "每100字" + price.ToString() + "元";
            this.orderAmount_.Text = status == "1" ? ((text.Text.Count() / 100 + 1) * price + 10).ToString() + "元" : ((text.Text.Count() / 100 + 1) * price).ToString() + "元";
        }
    }
}
