/*
 * Drives the live-dubbing screen, a small wizard whose steps are panels switched by ChangeStatus:
 * anchor list, anchor detail with playable samples, order form, and one of two order-result panels
 * depending on whether the user pays for an audition. Clicking an anchor stores it and parses its
 * per-unit price, and choosing a sample stores it as orderSample; both are read later when the
 * order is sent through RequestApi.WXRealVoiceOrder. Sample playback keeps one NAudio device and
 * reader in fields, replacing them on each new play and resetting the playing sample's IsPlaying
 * flag when playback ends. The verification code returned by sendAuthCode is kept in a static
 * field and compared with the typed captcha before an order may be submitted.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using tts.Api;
using tts.Common;
using tts.Converters;
using tts.Models;
using tts.Utils;

namespace tts.Views
{
    /// <summary>
    /// LiveDubbing.xaml 的交互逻辑
    /// </summary>
    public partial class LiveDubbing : UserControl
    {
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        /// <summary>
        /// Static, so the last fetched verification code is shared by every LiveDubbing instance.
        /// </summary>
        private static string code;
        /// <summary>
        /// Per-unit price parsed from the selected anchor in LiveDubbingAnchorDetail;
        /// ShowLiveDubbingAnchorAction, the live total and SubmitOrder all read it.
        /// </summary>
        private int price;

        public NAudio.Wave.IWavePlayer _device;
        public NAudio.Wave.MediaFoundationReader _reader;
        public CancellationTokenSource _cts;
        public BackgroundMusicModel backgroundMusicModel;
        public LiveDubbingAnchorModel liveDubbingAnchorModel_;
        /// <summary>
        /// Sample chosen for the order; playingSample is the one whose IsPlaying flag is currently
        /// set to "1".
        /// </summary>
        public LiveDubbingAnchorSampleModel orderSample;
        public LiveDubbingAnchorSampleModel playingSample;
        #region OSS
        public LiveDubbing()
        {
            InitializeComponent();
            DataContext = new LiveDubbingViewModel();
            // The background music chosen in the music dialog arrives through this delegate; until
            // one arrives, the order is sent with an empty music name and url.
            Delegate_BackgroundMusic.Get += delegate(BackgroundMusicModel backgroundMusicModel_)
            {
                backgroundMusicModel = backgroundMusicModel_;
                backgroundMusicName.Text = backgroundMusicModel_.name;
            };
        }
        #endregion

        #region 直播配音
        /// <summary>
        /// 主播详情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LiveDubbingAnchorDetail(object sender, MouseButtonEventArgs e)
        {
            ChangeStatus("0");
            LiveDubbingAnchorModel liveDubbingAnchorModel = (sender as FrameworkElement).DataContext as LiveDubbingAnchorModel;
            liveDubbingAnchorModel_ = liveDubbingAnchorModel;
            liveDubbingAnchorIcon.ImageSource = new BitmapImage(new System.Uri(liveDubbingAnchorModel.icon));
            liveDubbingAnchorName.Text = liveDubbingAnchorModel.name;
            liveDubbingAnchorIntroduce.Text = liveDubbingAnchorModel.introduce;
            // The price string is read as "unit,amount|...", and only the part before the first
            // '|' is used. For "100,5|..." the unit is "100", the amount 5, and the label reads
            // 每100字5元. A segment without a comma throws on the index [1], and a non-numeric amount
            // throws in ToInt32.
            var unit = liveDubbingAnchorModel.price.Split('|')[0].Split(',')[0];
            var perPrice = liveDubbingAnchorModel.price.Split('|')[0].Split(',')[1];
            price = System.Convert.ToInt32(perPrice);
            liveDubbingAnchorPrice.Text = "每" + unit + "字" + perPrice + "元";
            liveDubbingAnchorSampleList.ItemsSource = liveDubbingAnchorModel.liveDubbingAnchorSampleList;
        }
        /// <summary>
        /// 返回主播列表按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void GoBack(object sender, MouseButtonEventArgs e)
        {
            ChangeStatus("-1");
            // Called with null arguments to reuse the playback-stopped handling, which clears the
            // playing flag and stops the device.
            Device_OnPlaybackStopped(null, null);
        }
        /// <summary>
        /// 改变状态
        /// -1:主播列表状态
        /// 0:主播详情状态
        /// 1:模板选择状态
        /// 2:无试音订单状态
        /// 3:有试音订单状态
        /// </summary>
        /// <param name="status"></param>
        private void ChangeStatus(string status)
        {
            // Exactly one of the five panels is made visible for each known status; any other
            // value leaves every panel as it was.
            if ("-1" == status)
            {
                liveDubbingAnchorLists.Visibility = Visibility.Visible;
                liveDubbingAnchorDetail.Visibility = Visibility.Hidden;
                liveDubbingAnchorAction.Visibility = Visibility.Hidden;
                NoAuditionOrder.Visibility = Visibility.Hidden;
                AuditionOrder.Visibility = Visibility.Hidden;
            }
            else if ("0" == status)
            {
                liveDubbingAnchorLists.Visibility = Visibility.Hidden;
                liveDubbingAnchorDetail.Visibility = Visibility.Visible;
                liveDubbingAnchorAction.Visibility = Visibility.Hidden;
                NoAuditionOrder.Visibility = Visibility.Hidden;
                AuditionOrder.Visibility = Visibility.Hidden;
            }
            else if ("1" == status)
            {
                liveDubbingAnchorLists.Visibility = Visibility.Hidden;
                liveDubbingAnchorDetail.Visibility = Visibility.Hidden;
                liveDubbingAnchorAction.Visibility = Visibility.Visible;
                NoAuditionOrder.Visibility = Visibility.Hidden;
                AuditionOrder.Visibility = Visibility.Hidden;
            }
            else if ("2" == status)
            {
                liveDubbingAnchorLists.Visibility = Visibility.Hidden;
                liveDubbingAnchorDetail.Visibility = Visibility.Hidden;
                liveDubbingAnchorAction.Visibility = Visibility.Hidden;
                NoAuditionOrder.Visibility = Visibility.Visible;
                AuditionOrder.Visibility = Visibility.Hidden;
            }
            else if ("3" == status)
            {
                liveDubbingAnchorLists.Visibility = Visibility.Hidden;
                liveDubbingAnchorDetail.Visibility = Visibility.Hidden;
                liveDubbingAnchorAction.Visibility = Visibility.Hidden;
                NoAuditionOrder.Visibility = Visibility.Hidden;
                AuditionOrder.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 播放主播详情的示范视频
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrePlay(object sender, RoutedEventArgs e)
        {
            if (playingSample != null)
            {
                playingSample.IsPlaying = "0";
            }
            _device?.Pause();
            // The handler is detached first so the discarded device's stop event no longer reaches
            // Device_OnPlaybackStopped; _reader is disposed along with it because the two are
            // always created together.
            if (_device != null)
            {
                _device.PlaybackStopped -= Device_OnPlaybackStopped;
                _device.Dispose();
                _reader.Dispose();
            }
            LiveDubbingAnchorSampleModel liveDubbingAnchorSampleModel = (sender as FrameworkElement).DataContext as LiveDubbingAnchorSampleModel;
            playingSample = liveDubbingAnchorSampleModel;
            liveDubbingAnchorSampleModel.IsPlaying = "1";
            // MediaFoundationReader opens the sample straight from its url, and Init binds it to
            // the output device, which has to happen before Play.
            _reader = new NAudio.Wave.MediaFoundationReader(liveDubbingAnchorSampleModel.url);
            _device = new NAudio.Wave.WaveOutEvent();
            _device.Init(_reader);
            _device.PlaybackStopped += Device_OnPlaybackStopped;
            _device?.Play();
        }

        /// <summary>
        /// 下载播放结束后将播放按钮状态置为IsPlaying = "0"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Device_OnPlaybackStopped(object sender, NAudio.Wave.StoppedEventArgs e)
        {
            // Runs both as the device's PlaybackStopped event and as a direct call with null
            // arguments from GoBack and ShowLiveDubbingAnchorMode.
            if (playingSample != null)
            {
                playingSample.IsPlaying = "0";
            }
            _device?.Stop();
        }
        /// <summary>
        /// 播放主播详情的示范视频结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Playing(object sender, RoutedEventArgs e)
        {
            LiveDubbingAnchorSampleModel liveDubbingAnchorSampleModel = (sender as FrameworkElement).DataContext as LiveDubbingAnchorSampleModel;
            // The flag is cleared on the clicked sample itself; Stop leaves the device and reader
            // in place for the next PrePlay to dispose.
            liveDubbingAnchorSampleModel.IsPlaying = "0";
            _device?.Stop();
        }
        /// <summary>
        /// 使用主播，显示主播动作面板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowLiveDubbingAnchorAction(object sender, RoutedEventArgs e)
        {
            LiveDubbingAnchorSampleModel liveDubbingAnchorSampleModel = (sender as FrameworkElement).DataContext as LiveDubbingAnchorSampleModel;
            // Relies on LiveDubbingAnchorDetail having set liveDubbingAnchorModel_ and price; the
            // price shown here is the per-unit amount, not a total.
            orderSample = liveDubbingAnchorSampleModel;
            ChangeStatus("1");
            liveDubbingAnchorActionIcon.ImageSource = new BitmapImage(new System.Uri(liveDubbingAnchorModel_.icon));
            liveDubbingAnchorActionName.Text = liveDubbingAnchorModel_.name;
            liveDubbingAnchorActionIntroduce.Text = liveDubbingAnchorModel_.introduce;
            liveDubbingAnchorModeName.Text = liveDubbingAnchorSampleModel.name;
            textPrice.Text = price.ToString() + "元";
        }
        /// <summary>
        /// 点击上面的主播返回按钮，返回主播列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowLiveDubbingAnchorList(object sender, RoutedEventArgs e)
        {
            ChangeStatus("-1");
        }

        /// <summary>
        /// 点击背景音乐，显示背景音乐弹窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowBackground(object sender, RoutedEventArgs e)
        {

            // The chosen music comes back through the Delegate_BackgroundMusic.Get handler
            // attached in the constructor.
            DialogUtil.ShowBackgroundMusicDialog();
        }
        /// <summary>
        /// 点击切换配音模板，返回主播详情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowLiveDubbingAnchorMode(object sender, RoutedEventArgs e)
        {
            ChangeStatus("0");
            Device_OnPlaybackStopped(null, null);
        }
         /// <summary>
        /// 当配音内容发生变化时，更新 submitOrder 的 Content。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LiveDubbing_TextChanged(object sender, TextChangedEventArgs e)
        {
            var price = 0;
            if(text.Text.Count() != 0)
            {
                // Billing counts whole blocks of 100 characters plus one. With a per-unit price of
                // 5, 250 characters give (2 + 1) × 5 = 15, and 100 characters already give (1 + 1)
                // × 5 = 10. Empty text shows 0.
                price = (text.Text.Count() / 100 + 1) * this.price;
            }
            submitOrder.Content = "提交订单：￥" + price.ToString();
            textCount.Text = text.Text.Count().ToString();
        }
        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void clickGetCode(object sender, MouseButtonEventArgs e)
        {
            // Only the length of the trimmed input is checked, which must be exactly 11
            // characters.
            if (phoneNumber.Text.Trim().Length == 11)
            {
                var telephone = phoneNumber.Text.Trim();
                // The request runs on a separate thread while this handler counts down on the UI
                // thread. The received code is written to the static field whenever the reply
                // arrives, and a failure shows a message box from that thread.
                Thread thread = new Thread(async () =>
                {
                    try
                    {
                        JObject response = await RequestApi.sendAuthCode(new JObject 
                        {
                            { "telephone",telephone}
                        });
                        var authCode = response["authcode"].ToString();
                        code = authCode;
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("获取验证码失败，请稍后重试");
                    }
                });
                thread.Start();
                int waitingTime = 60;

                TextBlock textBlock = sender as TextBlock;

                string text = textBlock.Text.ToString();

                textBlock.IsEnabled = false;

                // Counts from 59 down to 0 with a one-second delay per step, about 60 seconds in
                // all, with the TextBlock disabled; its original text is restored afterwards.
                for (int i = waitingTime - 1; i >= 0; i--)
                {
                    textBlock.Text = "重新获取" + "(" + i.ToString() + "s" + ")";
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }

                textBlock.IsEnabled = true;

                textBlock.Text = text;
            }
            else
            {
                MessageBox.Show("请输入正确的手机号", "");
            }
        }
        /// <summary>
        /// 点击提交订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubmitOrder(object sender, RoutedEventArgs e)
        {

            // Checks run in order: a signed-in user id, non-empty text, a captcha equal to the
            // stored code, then a Yes/No choice about the paid audition.
            if (UserInfo.GetSettingString("userid") == null || "" == UserInfo.GetSettingString("userid"))
            {
                _mainWindow.ShowLoginPopup(null, null);
                return;
            }

            if ("" == text.Text)
            {
                MessageBox.Show("请输入配音内容");
                return;
            }
            else
            {
                if (captcha.Text != code)
                {
                    MessageBox.Show("请输入正确的验证码");
                    return;
                }
                else
                {
                    // Yes switches to the audition-order panel and sends status "1"; No switches
                    // to the plain-order panel and sends status "0".
                    MessageBoxResult result = MessageBox.Show("试音需额外支付10元", "您是否需要试音", MessageBoxButton.YesNo);
                    switch (result)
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
                }
            }
        }
        /// <summary>
        /// 是否为试音订单
        /// </summary>
        /// <param name="status">1:是，0:否</param>
        private async void SubmitOrder(string status)
        {
            // For an audition order, paid is the fixed 10 and fee is the text cost plus 10;
            // otherwise both equal the text cost. With 250 characters at 5 per unit, an audition
            // gives paid 10 and fee 25, and a plain order gives paid 15 and fee 15. The status
            // field is "1" for an audition and "3" otherwise.
            JObject response = await RequestApi.WXRealVoiceOrder(new JObject 
            {
                { "paid",status=="1" ? 10:(text.Text.Count()/100 + 1)*price},
                { "neednotifyadd", 1},
                { "giftcard", ""},
                { "originTradeNo", ""},
                { "text", text.Text},
                { "textlength", text.Text.Count()},
                { "anchorname", liveDubbingAnchorModel_.name},
                { "anchorid", liveDubbingAnchorModel_.id},
                { "sampleurl", orderSample.url},
                { "samplename", orderSample.name},
                { "bgmname",backgroundMusicModel==null? "":backgroundMusicModel.name},
                { "bgmurl", backgroundMusicModel==null? "":backgroundMusicModel.url},
                { "note", notes.Text},
                { "status",status == "1" ? "1" : "3"},
                { "telephone", phoneNumber.Text},
                { "fee", status == "1" ? ((text.Text.Count()/100 + 1)*price + 10):(text.Text.Count()/100 + 1)*price},
                { "isaudition", status}
            });
            // The noncestr value of the reply is shown as the order number. Two sets of fields
            // receive the same order details, the second adding a 元 suffix to the amount.
            orderId.Text = response["noncestr"].ToString();
            orderTextCount.Text = text.Text.Count().ToString();
            orderVideo.Text = orderSample.name;
            orderPrice.Text = "每100字" + price.ToString() + "元";
            // The amount repeats the fee formula: the text cost, plus 10 for an audition.
            orderAmount.Text = status == "1" ? (((text.Text.Count() / 100 + 1) * price) + 10).ToString() : ((text.Text.Count() / 100 + 1) * price).ToString();

            orderId_.Text = response["noncestr"].ToString();
            orderTextCount_.Text = text.Text.Count().ToString();
            orderVideo_.Text = orderSample.name;
            orderPrice_.Text = "每100字" + price.ToString() + "元";
            orderAmount_.Text = status == "1" ? (((text.Text.Count() / 100 + 1) * price) + 10).ToString() + "元" : ((text.Text.Count() / 100 + 1) * price).ToString() + "元";
        }
        #endregion
    }
}
