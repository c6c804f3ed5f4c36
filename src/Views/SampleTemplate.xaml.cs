/*
 * Shows sample scripts as clickable cards whose bindings read a CommonViewModel, and hands the
 * clicked card's text to Common.Delegate_Text.Send.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using tts.Common;
using tts.Models;

namespace tts.Views
{
    /// <summary>
    /// SampleTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class SampleTemplate : UserControl
    {
        MainWindow _mainWindow = (System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow);

        #region 构造函数
        public SampleTemplate()
        {
            InitializeComponent();
            //初始化内容
            this.DataContext = new CommonViewModel();
        }
        #endregion
        private void ChooseTemplate(object sender, MouseButtonEventArgs e)
        {
            // The sender is the card's Border, whose DataContext is its bound item; an item that
            // isn't a TemplateModel yields null here and the next line throws.
            TemplateModel template = (sender as FrameworkElement).DataContext as TemplateModel;
            //回显
            Common.Delegate_Text.Send = template.content;
        }
    }
}
