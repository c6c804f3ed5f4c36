/*
 * Drives the main window: it builds the pages shown in the central frame and a set of overlays
 * drawn over the root element, and exposes show and close methods that other code reaches through
 * the static Instance. A menu click stops playback and navigates the frame to a page, remembering
 * the last page in MenuNo so closing the share overlay can return there. At startup an async
 * server check stores keys and may show the update overlay. Stored login settings decide button
 * visibility and the text length limit. The typed text is saved on Ctrl+S and on close, and
 * restored on load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using tts.Views;

namespace tts
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// The page and popup views are created once in MainWindow_Loaded and reused, so a page
        /// keeps its state between menu switches; until Loaded runs these fields are null.
        /// </summary>
        private Views.WorkSpace workSpace = null;
        private Views.DialogueDubbing dialogueDubbing = null;
        private Views.DubbingAnchor dubbingAnchor = null;
        private Views.SampleTemplate sampleTemplate = null;
        private Views.Works works = null;
        private UserComponent.UserInfoView userInfoView = null;
        private UserComponent.CutAudio cutAudio = null;
        private UserComponent.VipView vipView = null;
        private UserComponent.LoginView loginView = null;
        private UserComponent.PayRQCodePopup payRQCodePopup = null;
        private UserComponent.PolyphonicWord_All polyphonicWord_All = null;
        private UserComponent.Copywriting copywriting = null;
        private Views.VideoTools videoTools = null;
        private UserComponent.ToolsComponent.Loading loading = null;
        /// <summary>
        /// Taken from root in MainWindow_Loaded; every show and close method adds or removes an
        /// overlay on it, so none of them may run before the window has loaded.
        /// </summary>
        private AdornerLayer adornerLayer;
        /// <summary>
        /// Each overlay wraps one view and draws it over root; showing one means adding it to
        /// adornerLayer, and hiding it means removing it.
        /// </summary>
        private Models.OverlayAdorner adornerLogin;
        private Models.OverlayAdorner adornerVip;
        private Models.OverlayAdorner adornerLoadingLogin;
        private Models.OverlayAdorner adornerLoadingSynth;
        private Models.OverlayAdorner adornerLoadingMP4;
        private Models.OverlayAdorner adornerLoadingUpload;
        private Models.OverlayAdorner adornerLoadingSave;
        private Models.OverlayAdorner adornerSynth;
        private Models.OverlayAdorner adornerUserInfo;
        private Models.OverlayAdorner adornerUpdateMandatory;
        private Models.OverlayAdorner adornerLoading;
        private Models.OverlayAdorner adornerDubbingAnchor;
        private Models.OverlayAdorner adornerBackgroundMusic;
        private Models.OverlayAdorner adornerCopywriting;
        private Models.OverlayAdorner adornerShare;
        private Models.OverlayAdorner adornerRights;
        private Models.OverlayAdorner adornerReport;
        private Models.OverlayAdorner adornerPayRQCode;
        private Models.OverlayAdorner adornerSet;
        private Models.OverlayAdorner adornerPolyphonicWord_All;
        /// <summary>
        /// 静态实例
        /// </summary>
        public static MainWindow Instance { get; private set; }

        /// <summary>
        /// 从1开始
        /// 代表当前在那个Menu
        /// 对应点击过的按钮的Mune的下标
        /// </summary>
        string MenuNo= "1";
        /// <summary>
        /// 主界面构造
        /// </summary>
        public MainWindow()
        {
            // Must come first so that named elements such as root, frame and Menu1 exist before
            // the code below uses them.
            InitializeComponent();

            // Published before the rest of construction, so views can call back into the window
            // through MainWindow.Instance.
            Instance = this;

            // Not awaited: the constructor keeps running while the server request is pending, and
            // the rest of GetControl resumes on the UI thread once the reply arrives.
            GetControl();

            this.DataContext = new Common.CommonViewModel();

            this.Loaded += MainWindow_Loaded;

            // These four overlays are built here with their own new views; the DubbingAnchor drawn
            // in this overlay is a different instance from the dubbingAnchor page created in
            // Loaded.
            adornerDubbingAnchor = new Models.OverlayAdorner(root, new Views.DubbingAnchor());
            adornerBackgroundMusic = new Models.OverlayAdorner(root, new Views.BackgroundMusic());
            adornerShare = new Models.OverlayAdorner(root, new Views.Share());
            adornerRights = new Models.OverlayAdorner(root, new UserComponent.Equity());
        }

        /// <summary>
        /// 完成主界面加载事件
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            workSpace = new Views.WorkSpace();
            // Restores the text saved under "text" by Window_KeyDown or Window_Close in an earlier
            // session.
            workSpace.text.Text = Utils.UserInfo.GetSettingString("text");
            dialogueDubbing = new Views.DialogueDubbing();
            dubbingAnchor = new Views.DubbingAnchor();
            sampleTemplate = new Views.SampleTemplate();
            works = new Views.Works();
            userInfoView = new UserComponent.UserInfoView();
            cutAudio = new UserComponent.CutAudio();
            payRQCodePopup = new UserComponent.PayRQCodePopup();
            vipView = new UserComponent.VipView();
            loginView = new UserComponent.LoginView();
            polyphonicWord_All = new UserComponent.PolyphonicWord_All();
            copywriting = new UserComponent.Copywriting();
            videoTools= new Views.VideoTools();
            // Wraps the same payRQCodePopup instance whose fields ShowPayRQCodeLoadingPopup and
            // ShowPayRQCodePopup later change.
            adornerPayRQCode = new Models.OverlayAdorner(root, payRQCodePopup);

            //弹框_登录
            adornerLayer = AdornerLayer.GetAdornerLayer(root);
            // The login, VIP, user info, loading, polyphonic word and copywriting overlays wrap
            // the field instances created above, so methods can reach into those views; the other
            // overlays get fresh views that nothing else holds.
            adornerLogin = new Models.OverlayAdorner(root, loginView);
            adornerVip = new Models.OverlayAdorner(root, vipView);
            adornerLoadingLogin = new Models.OverlayAdorner(root, new UserComponent.LoadingLogin());
            adornerLoadingSynth = new Models.OverlayAdorner(root, new UserComponent.LoadingSynth());
            adornerLoadingMP4 = new Models.OverlayAdorner(root, new UserComponent.LoadingMP4());
            adornerLoadingUpload = new Models.OverlayAdorner(root, new UserComponent.LoadingUpload());
            adornerLoadingSave = new Models.OverlayAdorner(root, new UserComponent.LoadingSave());
            adornerSynth = new Models.OverlayAdorner(root, new UserComponent.Synth());
            adornerUserInfo = new Models.OverlayAdorner(root, userInfoView);
            adornerUpdateMandatory = new Models.OverlayAdorner(root, new UserComponent.Update_Mandatory());
            loading = new UserComponent.ToolsComponent.Loading();
            adornerLoading = new Models.OverlayAdorner(root, loading);
            adornerReport = new Models.OverlayAdorner(root, new UserComponent.ReportPopup());
            adornerSet = new Models.OverlayAdorner(root, new UserComponent.SetView());
            adornerPolyphonicWord_All = new Models.OverlayAdorner(root, polyphonicWord_All);
            adornerCopywriting = new Models.OverlayAdorner(root, copywriting);


            // Runs after every page exists, because it navigates to workSpace.
            checkedMenu_1();

            // Needs workSpace, copywriting and videoTools, which are only assigned just above, so
            // it has to stay at the end of Loaded.
            ChangeLoginStatus();
        }

        private async void GetControl()
        {
            // Deletes a leftover "tts.old" in the current directory at each start, if one exists.
            string oldfile = Path.Combine(Directory.GetCurrentDirectory(), "tts.old");
            if (File.Exists(oldfile))
            {
                File.Delete(oldfile);
            }

            //获取灰度开关
            Newtonsoft.Json.Linq.JObject json = await Api.RequestApi.GrayControl(null);
            // Only a reply whose status is "0" is used; any other status leaves the keys and
            // settings unchanged.
            if (json["status"].ToString().Equals("0"))
            {
                Common.APP.TxRecordKey = json["TxRecordKey"].ToString();
                Common.APP.TxRecordID = json["TxRecordID"].ToString();

                Utils.UserInfo.UpdateSettingString("LineAnchorDetailVersion", json["AnchorDetailVersion"].ToString());
            }

            if (json["status"].ToString().Equals("0"))
            {
                // The value has the form "version|flag". For "2.1.0|1", ver is "2.1.0" and Force
                // is "1".
                string newversioncode = json["newversioncode"].ToString();
                string ver = newversioncode.Split('|')[0];
                string Force = newversioncode.Split('|')[1];

                // Versions are compared by dropping the dots and parsing the digits: "2.1.0" gives
                // 210, and a local "2.0.5" gives 205, which is lower, so the update overlay is
                // shown.
                int iver = int.Parse(ver.Replace(".", ""));
                int local_iver = int.Parse(Common.APP.Version.Replace(".", ""));
                if (local_iver < iver)
                {
                    ShowUpdate_Mandatory();
                }
                // Stored whether or not an update is shown.
                Utils.UserInfo.UpdateSettingString("newversioncode", newversioncode);
            }
            
        }

        /// <summary>
        /// 转换视图
        /// </summary>
        private void checkedMenu(object sender, RoutedEventArgs e)
        {
            // Before any switch, both audio players are disposed and the works and cut-audio views
            // get the same calls that CloseCutVideoPlayer and the works back action make.
            Utils.NAudioPlayerUtil.Instance.DisPose();
            Utils.NAudioBgmPlayerUtil.Instance.DisPose();
            works.GoBack(null, null);
            cutAudio.Playing(null,null);

            // The menu number is taken from the sender's DataContext string: for "x-3.y", the part
            // after the first '-' is "3.y", and the part before its first '.' is "3".
            string index = ((sender as FrameworkElement).DataContext as string).Split('-')[1].Split('.')[0];
            // Item "8" only opens leftPopup and is not a page, so MenuNo keeps the last page and
            // CloseShare can still go back to it.
            if (index != "8")
            {
                MenuNo = index;
            }

            switch (index)
            {
                case "1":
                    frame.NavigationService.Navigate(workSpace);
                    break;
                case "2":
                    frame.NavigationService.Navigate(dialogueDubbing);
                    break;
                case "3":
                    frame.NavigationService.Navigate(dubbingAnchor);
                    break;
                case "4":
                    frame.NavigationService.Navigate(sampleTemplate);
                    break;
                case "5":
                    // Unlike the other pages, AudioTools is created new on each visit, so it keeps
                    // no state between visits.
                    frame.NavigationService.Navigate(new Views.AudioTools());
                    break;
                case "6":
                    frame.NavigationService.Navigate(videoTools);

                    break;
                case "7":
                    frame.NavigationService.Navigate(works);
                    // The works list is refreshed by SelectWorks on each visit.
                    works.SelectWorks();
                    break;
                case "8":
                    leftPopup.IsOpen = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 文本转语音
        /// </summary>
        public void checkedMenu_1()
        {
            // Checking Menu1 in code keeps the menu selection in step with the page, because
            // navigating the frame does not change which menu item is checked.
            Menu1.IsChecked = true;
            frame.NavigationService.Navigate(workSpace);
        }

        /// <summary>
        /// 我的作品
        /// </summary>
        public void checkedMenu_7()
        {
            Menu7.IsChecked = true;
            frame.NavigationService.Navigate(works);
            works.SelectWorks();
            // Also forces the works page back to its list view, hiding the edit view, which a menu
            // click does not do.
            works.showEditWorks.Visibility = Visibility.Collapsed;
            works.showWorks.Visibility = Visibility.Visible;

        }


        /// <summary>
        /// 显示登录弹框
        /// </summary>
        public void ShowLoginPopup(object sender, RoutedEventArgs e)
        {
            // Removing before adding means a repeated click re-shows the one login overlay rather
            // than trying to add it a second time.
            adornerLayer.Remove(adornerLogin);
            adornerLayer.Add(adornerLogin);
        }

        /// <summary>
        /// 关闭登录弹框
        /// </summary>
        public void CloseLogin()
        {
            adornerLayer.Remove(adornerLogin);
            // Stops the timer kept by the login view when the overlay closes.
            loginView.Timer_Stop();
        }


        /// <summary>
        /// 显示VIP弹框
        /// </summary>
        public async void ShowVipPopup(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The login overlay is taken down first so that it and the VIP overlay are not shown
            // together; the null check covers calls made before Loaded has created it.
            if (null != adornerLogin)
            {
                adornerLayer.Remove(adornerLogin);
            }
            //弹框临时
            adornerLayer.Remove(adornerVip);
            adornerLayer.Add(adornerVip);
            //埋点
            try
            {

                // Any exception from the click tracking is caught and ignored, so the popup stays
                // open either way.
                Utils.Advertisement.AdClickVip();
            }
            catch (Exception ex)
            { 
            }
        }

        /// <summary>
        /// 显示VIP弹框 到秒购
        /// </summary>
        public async void ShowVipPopup_Svip()
        {
            if (null != adornerLogin)
            {
                adornerLayer.Remove(adornerLogin);
            }
            //弹框临时
            adornerLayer.Remove(adornerVip);
            adornerLayer.Add(adornerVip);
            // Same as ShowVipPopup, without tracking, and then switches the VIP view to its SVIP
            // section.
            vipView.ShowSvip(null, null);
        }
        /// <summary>
        /// 显示VIP弹框 到声音包
        /// </summary>
        public async void ShowVipPopup_CharacterPack()
        {
            if (null != adornerLogin)
            {
                adornerLayer.Remove(adornerLogin);
            }
            //弹框临时
            adornerLayer.Remove(adornerVip);
            adornerLayer.Add(adornerVip);
            // Same as ShowVipPopup_Svip, but switches the VIP view to its character pack section.
            vipView.ShowCharacterPack(null, null);
        }

        /// <summary>
        /// 关闭VIP弹框
        /// </summary>
        public void CloseVip()
        {
            adornerLayer.Remove(adornerVip);
        }

        /// <summary>
        /// 修改登录状态
        /// </summary>
        public async void ChangeLoginStatus()
        {
            // Logged in means a non-null, non-empty "userId" setting; the name shown below comes
            // from the "userid" key, which LoginOut blanks.
            if (Utils.UserInfo.GetSettingString("userId") != null && "" != Utils.UserInfo.GetSettingString("userId"))
            {
                // Content and Tag of the login button hold visibility words as strings, and the
                // two branches swap them.
                this.loginBtnShow.Content = "Collapsed";
                this.loginBtnShow.Tag = "Visible";
                this.userName.Content = Utils.UserInfo.GetSettingString("userid");
                string isinsvip = Utils.UserInfo.GetSettingString("isinsvip");
                if ("1" == isinsvip)
                {
                    // A stored "isinsvip" of "1" passes "1" to the text length limit; any other
                    // value, and every logged-out state, passes "0".
                    workSpace.ChangeTextMaxLength("1");
                }
                else
                {
                    workSpace.ChangeTextMaxLength("0");
                }

                copywriting.ChangeStatus();

                // Copywriting and VideoTools are refreshed only on the logged-in path; LoginOut
                // refreshes VideoTools itself after logging out.
                videoTools.RefreshCopywriting();
            }
            else
            {
                this.loginBtnShow.Content = "Visible";
                this.loginBtnShow.Tag = "Collapsed";
                workSpace.ChangeTextMaxLength("0");
            }
        }

        /// <summary>
        /// 显示登录中的Loading
        /// </summary>
        public void ShowLoadingLogin()
        {
            // These show methods add without removing first, so each must be paired with its
            // matching close before it is shown again.
            adornerLayer.Add(adornerLoadingLogin);
        }

        /// <summary>
        /// 关闭登录中的Loading
        /// </summary>
        public void CloseLoadingLogin()
        {
            adornerLayer.Remove(adornerLoadingLogin);
        }

        /// <summary>
        /// 显示合成中的Loading
        /// </summary>
        public void ShowLoadingSynth()
        {
            adornerLayer.Add(adornerLoadingSynth);
        }

        /// <summary>
        /// 关闭合成中的Loading
        /// </summary>
        public void CloseLoadingSynth()
        {
            adornerLayer.Remove(adornerLoadingSynth);
        }

        /// <summary>
        /// 显示下载MP4中的Loading
        /// </summary>
        public void ShowLoadingMP4()
        {
            adornerLayer.Add(adornerLoadingMP4);
        }

        /// <summary>
        /// 关闭下载MP4中的Loading
        /// </summary>
        public void CloseLoadingMP4()
        {
            adornerLayer.Remove(adornerLoadingMP4);
        }

        /// <summary>
        /// 显示上传中的Loading
        /// </summary>
        public void ShowLoadingUpload()
        {
            adornerLayer.Add(adornerLoadingUpload);
        }

        /// <summary>
        /// 关闭上传中的Loading
        /// </summary>
        public void CloseLoadingUpload()
        {
            adornerLayer.Remove(adornerLoadingUpload);
        }

        /// <summary>
        /// 显示保存生成中的Loading
        /// </summary>
        public void ShowLoadingSave()
        {
            adornerLayer.Add(adornerLoadingSave);
        }

        /// <summary>
        /// 关闭保存生成中的Loading
        /// </summary>
        public void CloseLoadingSave()
        {
            adornerLayer.Remove(adornerLoadingSave);
        }

        /// <summary>
        /// 显示通用的Loading
        /// </summary>
        public void ShowLoading(string text)
        {
            adornerLayer.Add(adornerLoading);
            // The overlay is added before the text is set, so it first appears with whatever text
            // was set on the last call and then updates.
            loading.loadingText(text);
        }

        /// <summary>
        /// 关闭通用的Loading
        /// </summary>
        public void CloseLoading()
        {
            adornerLayer.Remove(adornerLoading);
        }

        /// <summary>
        /// 显示请勿点击全局的弹出层 Synth
        /// </summary>
        public void ShowSynth()
        {
            // Adds the overlay that covers the window while synthesis runs, blocking clicks on the
            // controls underneath until CloseSynth.
            adornerLayer.Add(adornerSynth);
        }
        /// <summary>
        /// 关闭请勿点击全局的弹出层 Synth
        /// </summary>
        public void CloseSynth()
        {
            adornerLayer.Remove(adornerSynth);
        }


        /// <summary>
        /// 显示UserInfo
        /// </summary>
        public void ShowUserInfo(string menu = "")
        {
            // The overlay is shown first; then menu "1" selects tab one and reloads user data, "2"
            // selects tab two, "4" selects tab four, and any other value, such as the default
            // empty string, leaves the current tab.
            adornerLayer.Add(adornerUserInfo);
            if ("1" == menu)
            {
                userInfoView.RadioButton1_Checked(null, null);
                userInfoView.FlushUserInfo();
            }
            if ("2" == menu)
            {
                userInfoView.RadioButton2_Checked(null, null);
            }
            if ("4" == menu)
            {
                userInfoView.RadioButton4_Checked(null, null);
            }
        }
        /// <summary>
        /// 关闭UserInfo
        /// </summary>
        public void CloseUserInfo()
        {
            adornerLayer.Remove(adornerUserInfo);
        }

        /// <summary>
        /// 显示升级弹窗
        /// </summary>
        public void ShowUpdate_Mandatory()
        {
            // Also called from GetControl when the server version is newer, which relies on
            // adornerLayer already being set by Loaded.
            adornerLayer.Add(adornerUpdateMandatory);
        }
        /// <summary>
        /// 关闭升级弹窗
        /// </summary>
        public void CloseUpdate_Mandatory()
        {
            adornerLayer.Remove(adornerUpdateMandatory);
        }

        /// <summary>
        /// 关闭主界面
        /// </summary>
        public void CloseWindow()
        {
            this.Close();
        }

        /// <summary>
        /// 显示主界面
        /// </summary>
        public void ShowWindow()
        {
            this.Show();
        }
        
        /// <summary>
        /// 关闭裁剪页面的播放 CloseCutVideoPlayer
        /// </summary>
        public void CloseCutVideoPlayer()
        {
            // Gives the cut-audio view the same call that checkedMenu makes before each page
            // switch.
            cutAudio.Playing(null, null);
        }

        /// <summary>
        /// 显示主播选择页面
        /// </summary>
        public void ShowDubbingAnchor()
        {
            // Shows the overlay built in the constructor, not the dubbingAnchor page instance.
            adornerLayer.Add(adornerDubbingAnchor);
        }

        /// <summary>
        /// 关闭主播选择页面
        /// </summary>
        public void CloseDubbingAnchor()
        {
            adornerLayer.Remove(adornerDubbingAnchor);
        }

        /// <summary>
        /// 显示背景音乐选择页面
        /// </summary>
        public void ShowBackgroundMusic()
        {
            adornerLayer.Add(adornerBackgroundMusic);
        }

        /// <summary>
        /// 关闭背景音乐选择页面
        /// </summary>
        public void CloseBackgroundMusic()
        {
            adornerLayer.Remove(adornerBackgroundMusic);
        }

        /// <summary>
        /// 显示文案直达页面
        /// </summary>
        public void ShowCopywriting()
        {
            adornerLayer.Add(adornerCopywriting);
        }
        /// <summary>
        /// 关闭文案直达页面
        /// </summary>
        public void CloseCopywriting()
        {
            adornerLayer.Remove(adornerCopywriting);
        }
        /// <summary>
        /// 显示分享页面
        /// </summary>
        public void ShowShare()
        {
            adornerLayer.Add(adornerShare);
        }
        /// <summary>
        /// 关闭分享页面
        /// </summary>
        public void CloseShare()
        {
            // Navigating to the share view never updates MenuNo, so after removing the overlay the
            // switch below checks the menu item and navigates back to the last page chosen in
            // checkedMenu.
            adornerLayer.Remove(adornerShare);
            //处理关闭后返回到上一界面的路由
            switch (MenuNo)
            {
                case "1":
                    Menu1.IsChecked = true;
                    frame.NavigationService.Navigate(workSpace);
                    break;
                case "2":
                    Menu2.IsChecked = true;
                    frame.NavigationService.Navigate(dialogueDubbing);
                    break;
                case "3":
                    Menu3.IsChecked = true;
                    frame.NavigationService.Navigate(dubbingAnchor);
                    break;
                case "4":
                    Menu4.IsChecked = true;
                    frame.NavigationService.Navigate(sampleTemplate);
                    break;
                case "5":
                    Menu5.IsChecked = true;
                    // As in checkedMenu, returning to page 5 creates a new AudioTools.
                    frame.NavigationService.Navigate(new Views.AudioTools());
                    break;
                case "6":
                    Menu6.IsChecked = true;
                    frame.NavigationService.Navigate(videoTools);
                    break;
                case "7":
                    Menu7.IsChecked = true;
                    frame.NavigationService.Navigate(works);
                    works.SelectWorks();
                    break;
                // MenuNo starts as "1" and only ever takes values from checkedMenu, so this branch
                // is reached only by an index outside 1 to 8.
                default:
                    break;
            }
        }

        /// <summary>
        /// 显示会员权益页面
        /// </summary>
        public void ShowRightsPopup()
        {
            adornerLayer.Add(adornerRights);
        }

        /// <summary>
        /// 关闭会员权益页面
        /// </summary>
        public void CloseRightsPopup()
        {
            adornerLayer.Remove(adornerRights);
        }

        /// <summary>
        /// 显示举报文章
        /// </summary>
        public void ShowReportPopup()
        {
            adornerLayer.Add(adornerReport);
        }

        /// <summary>
        /// 关闭举报文章
        /// </summary>
        public void CloseReportPopup()
        {
            adornerLayer.Remove(adornerReport);
        }

        /// <summary>
        /// 显示二维码的支付弹框
        /// </summary>
        public void ShowPayRQCodeLoadingPopup(string payWay,string status)
        {
            // Shows the popup in its waiting state: payWay "0" selects the WeChat text, any other
            // value the Alipay text, and the QR image stays hidden behind the loading indicator
            // until ShowPayRQCodePopup supplies it.
            adornerLayer.Add(adornerPayRQCode);
            if(payWay=="0"){
                payRQCodePopup.dscText.Text = "请使用微信扫一扫支付";
            }else{
                payRQCodePopup.dscText.Text = "请使用支付宝扫一扫支付";
            }
            payRQCodePopup.erImage.Visibility = Visibility.Collapsed;
            payRQCodePopup.qrLoading.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// 显示二维码的支付弹框
        /// </summary>
        public void ShowPayRQCodePopup(ImageSource rqCode)
        {
            // Does not add the overlay, so it must follow ShowPayRQCodeLoadingPopup; it swaps the
            // loading indicator for the given image.
            payRQCodePopup.erImage.Source = rqCode;
            payRQCodePopup.erImage.Visibility = Visibility.Visible;
            payRQCodePopup.qrLoading.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 关闭二维码的支付弹框
        /// </summary>
        public void ClosePayRQCodePopup()
        {
            adornerLayer.Remove(adornerPayRQCode);
        }
        /// <summary>
        /// 在VIP界面弹出充值成功弹窗
        /// </summary>
        public void vip_OrderFinish()
        {
            vipView.OrderFinish();
        }

        /// <summary>
        /// 设置 SetView
        /// </summary>
        public void ShowSetPopup()
        {
            // Closes the side popup opened by menu item "8" before showing settings on top.
            leftPopup.IsOpen = false;
            adornerLayer.Add(adornerSet);
        }

        /// <summary>
        /// 关闭设置 SetView
        /// </summary>
        public void CloseSetPopup()
        {
            adornerLayer.Remove(adornerSet);
        }

        /// <summary>
        /// 改变颜色
        /// </summary>
        public void ChangeColor()
        {
            // Reruns the text handler of the workspace with null arguments so it applies its
            // formatting to the current text again.
            workSpace.Text_TextChanged(null, null);
        }


        /// <summary>
        /// 显示多音字弹框
        /// </summary>
        private void ShowPolyphonicCharacterView(object sender, RoutedEventArgs e)
        {
            // Passes the current workspace text to the polyphonic word view and switches to the
            // workspace page, which is the page ReplaceAllPolyphonicWord writes into.
            adornerLayer.Add(adornerPolyphonicWord_All);
            polyphonicWord_All.SetText(workSpace.text.Text);
            checkedMenu_1();
        }
        /// <summary>
        /// 关闭多音字弹框
        /// </summary>
        public void ClosePolyphonicCharacterView(object sender, RoutedEventArgs e)
        {
            adornerLayer.Remove(adornerPolyphonicWord_All);
        }
        /// <summary>
        /// 多音字替换
        /// </summary>
        public void ReplaceAllPolyphonicWord(string t)
        {
            // Replaces all text in the workspace with the text returned by the polyphonic word
            // view.
            workSpace.text.Text = t;
            //重新解析文本框
            workSpace.Text_TextChanged(null, null);
        }

        #region 处理用户信息菜单三个不同的页面是否弹框
        /// <summary>
        /// 处理页面1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowUserInfo1(object sender, RoutedEventArgs e)
        {
            // These three handlers map to ShowUserInfo with "1", "2" and "4"; ShowUserInfo3 passes
            // "4".
            ShowUserInfo("1");
        }

        /// <summary>
        /// 处理页面2
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowUserInfo2(object sender, RoutedEventArgs e)
        {
            ShowUserInfo("2");
        }

        /// <summary>
        /// 处理页面4
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowUserInfo3(object sender, RoutedEventArgs e)
        {
            ShowUserInfo("4");
        }
        #endregion

        public void LoginOut(object sender, RoutedEventArgs e)
        {
            // Blanks every stored user field, then updates the window: with "userid" cleared,
            // ChangeLoginStatus shows the login button again if its "userId" read comes back
            // empty.
            Utils.UserInfo.UpdateSettingString("userid", "");
            Utils.UserInfo.UpdateSettingString("vipendtime", "");
            Utils.UserInfo.UpdateSettingString("vipStatus", "");
            Utils.UserInfo.UpdateSettingString("svipendtime", "");
            Utils.UserInfo.UpdateSettingString("isinsvip", "");
            Utils.UserInfo.UpdateSettingString("upsvipmonths", "");
            Utils.UserInfo.UpdateSettingString("viptextnum", "");
            Utils.UserInfo.UpdateSettingString("freetextnum", "");
            Utils.UserInfo.UpdateSettingString("viptextsize", "");
            Utils.UserInfo.UpdateSettingString("freetextsize", "");
            Utils.UserInfo.UpdateSettingString("userImage", "");
            Utils.UserInfo.UpdateSettingString("userName", "");
            Utils.UserInfo.UpdateSettingString("localUserImage", "");
            Utils.UserInfo.UpdateSettingString("telephone", "");
            // Clears the WeChat login QR code held by the login view, so the next login starts
            // with no old code.
            loginView.Clear_wxLoginQrcode();
            ChangeLoginStatus();

            // Needed here because ChangeLoginStatus refreshes VideoTools only for a logged-in
            // user.
            videoTools.RefreshCopywriting();
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift+S or Ctrl+Alt+S do not save; the
            // text is written to the "text" setting that MainWindow_Loaded reads back.
            if ((Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.S))
            {
                Utils.UserInfo.UpdateSettingString("text", workSpace.text.Text);
            }
        }

        /// <summary>
        /// Maximize, minimize and restore only set WindowState; Window_StateChanged then updates
        /// the title bar buttons.
        /// </summary>
        private void Window_Max(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Maximized;
        }
        private void Window_Min(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
        private void Window_Revert(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Normal;


        }
        private void Window_Close(object sender, RoutedEventArgs e)
        {
            // Saves the text before closing, so it is restored on the next start even without
            // Ctrl+S.
            Utils.UserInfo.UpdateSettingString("text", workSpace.text.Text);
            Close();
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Keeps exactly one of the maximize and restore buttons visible, however the state
            // changed, including a double click on the title bar.
            if (WindowState == WindowState.Maximized)
            {
                windowMax.Visibility = Visibility.Collapsed;
                windowRevert.Visibility = Visibility.Visible;
            }
            else
            {
                windowMax.Visibility = Visibility.Visible;
                windowRevert.Visibility = Visibility.Collapsed;
            }
        }
    }
}
