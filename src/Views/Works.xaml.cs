/*
 * Lists the logged-in user's saved works from the server and opens a detail view for one of them.
 * SelectWorks fetches the list into worksList, or shows a hint when the user is not logged in, the
 * request fails or the list is empty. The detail panel takes the clicked work's JObject as its
 * DataContext, so play, download and delete read url, title and id from it. A successful delete
 * returns to the list and reloads it.
 */
using Newtonsoft.Json.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using tts.Api;
using tts.Utils;

namespace tts.Views
{
    /// <summary>
    /// Works.xaml 的交互逻辑
    /// </summary>
    public partial class Works : UserControl
    {
        public Works()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 查询我的作品
        /// </summary>
        public async void SelectWorks()
        {
            worksList.ItemsSource = null;
            // The list and hint are cleared first, so an earlier result never shows next to a new
            // hint.
            worksHint.Text = "";
            // With no stored user id, the hint is shown and no request is sent.
            if ("" == UserInfo.GetSettingString("userid"))
            {
                worksHint.Text = "登录后查看我的作品";
                return;
            }
            JObject json = await RequestApi.getUserWorks_new(null);
            if ("0" != json["status"].ToString())
            {
                worksHint.Text = json["message"].ToString();
                return;
            }
            JArray works = (JArray)json["works"];
            // The JArray is bound directly, so each row's DataContext is the work's JObject, which
            // the handlers below read.
            worksList.ItemsSource = works;
            if (works.Count == 0)
            {
                worksHint.Text = "暂无作品";
            }
        }

        /// <summary>
        /// 打开作品详情
        /// </summary>
        private void ShowEditWorks(object sender, MouseButtonEventArgs e)
        {
            // The clicked row's JObject becomes the detail panel's context, so buttons inside it
            // receive the same object.
            showEditWorks.DataContext = (sender as FrameworkElement).DataContext;
            showWorks.Visibility = Visibility.Collapsed;
            showEditWorks.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 返回作品列表并停止播放
        /// </summary>
        public void GoBack(object sender, MouseButtonEventArgs e)
        {
            // Playback is stopped on the way back so a work's audio does not keep playing over the
            // list.
            NAudioPlayerUtil.Instance.DisPose();
            showEditWorks.Visibility = Visibility.Collapsed;
            showWorks.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 播放作品
        /// </summary>
        private void PlayWorks(object sender, RoutedEventArgs e)
        {
            JObject work = (sender as FrameworkElement).DataContext as JObject;
            // Uses the shared preview player, so playing a work replaces any current preview
            // audio, and its natural end also raises Delegate_PlayStopped.
            NAudioPlayerUtil.Instance.Play(work["url"].ToString());
        }

        /// <summary>
        /// 下载作品
        /// </summary>
        private void DownloadWorks(object sender, RoutedEventArgs e)
        {
            JObject work = (sender as FrameworkElement).DataContext as JObject;
            DrarozoTools.DownloadSave(work["url"].ToString(), "mp3", work["title"].ToString());
        }

        /// <summary>
        /// 删除作品，成功后刷新列表
        /// </summary>
        private async void DeleteWorks(object sender, RoutedEventArgs e)
        {
            JObject work = (sender as FrameworkElement).DataContext as JObject;
            // The work is deleted by its id; a non-"0" status shows the server message and leaves
            // the detail view open.
            JObject json = await RequestApi.deleteWorks(new JObject { { "id", work["id"].ToString() } });
            if ("0" != json["status"].ToString())
            {
                MessageBox.Show(json["message"].ToString());
                return;
            }
            // Going back first stops playback of the deleted work, and the reload then removes it
            // from the list.
            GoBack(null, null);
            SelectWorks();
        }
    }
}
