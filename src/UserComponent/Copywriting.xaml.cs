/*
 * Shows copy templates to a logged-in user. ChangeStatus shows either the login prompt or the copy
 * panel, depending on the stored user id. It then loads the categories and the copies of the first
 * one. Clicking a category reloads the copy list for its id, and clicking a copy closes the panel
 * through MainWindow and passes its content on through Delegate_Text. The report, login and close
 * buttons only forward to MainWindow.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using tts.Api;
using tts.Common;
using tts.Models;
using tts.Utils;

namespace tts.UserComponent
{
    /// <summary>
    /// Copywriting.xaml 的交互逻辑（文案直达、素材库）
    /// </summary>
    public partial class Copywriting : UserControl
    {
        /// <summary>
        /// Looked up once, when the control is built: the first open window that is a MainWindow,
        /// or null if none is open.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public Copywriting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 按登录状态切换：未登录显示登录提示，已登录加载文案分类和文案
        /// </summary>
        public async void ChangeStatus()
        {
            if ("" == UserInfo.GetSettingString("userid"))
            {
                loginPanel.Visibility = Visibility.Visible;
                copyPanel.Visibility = Visibility.Collapsed;
                return;
            }
            loginPanel.Visibility = Visibility.Collapsed;
            copyPanel.Visibility = Visibility.Visible;
            // The raw JArray is bound as ItemsSource, so each category item's DataContext is a
            // JObject; ChooseType depends on this.
            JArray types = (JArray)(await RequestApi.GetTemplateTypes(null))["types"];
            typeList.ItemsSource = types;
            // With no categories, the copy list keeps whatever it showed before.
            if (types.Count > 0)
            {
                LoadCopies(types[0]["id"].ToString());
            }
        }

        /// <summary>
        /// 加载某一分类的文案
        /// </summary>
        private async void LoadCopies(string type)
        {
            JObject json = await RequestApi.getTemplateDatas(new JObject { { "type", type } });
            // ToObject maps each sample to a TemplateModel by property name, which ChooseCopy
            // expects as the item DataContext.
            copyList.ItemsSource = json["samples"].ToObject<List<TemplateModel>>();
        }

        private void ChooseType(object sender, RoutedEventArgs e)
        {
            LoadCopies(((sender as FrameworkElement).DataContext as JObject)["id"].ToString());
        }

        /// <summary>
        /// 选择文案，交给文本页面并关闭
        /// </summary>
        private void ChooseCopy(object sender, MouseButtonEventArgs e)
        {
            TemplateModel template = (sender as FrameworkElement).DataContext as TemplateModel;
            _mainWindow.CloseCopywriting();
            Delegate_Text.Send = template.content;
        }

        /// <summary>
        /// 举报文案
        /// </summary>
        private void ShowReport(object sender, RoutedEventArgs e)
        {
            _mainWindow.ShowReportPopup();
        }

        private void ShowLogin(object sender, RoutedEventArgs e)
        {
            _mainWindow.ShowLoginPopup(null, null);
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            _mainWindow.CloseCopywriting();
        }
    }
}
