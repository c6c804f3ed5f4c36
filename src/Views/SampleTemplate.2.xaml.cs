/*
 * Shows the sample templates from a CommonViewModel and, when one is clicked, publishes its
 * content through Delegate_Text.Send for other views to display.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using tts.Common;
using tts.Models;
using tts.Utils;

namespace tts.Views
{
    /// <summary>
    /// SampleTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class SampleTemplate : UserControl
    {
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public SampleTemplate()
        {
            InitializeComponent();
            CommonViewModel commonViewModel = new CommonViewModel();
            DataContext = commonViewModel;
            
        }

        /// <summary>
        /// 选择模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChooseTemplate(object sender, MouseButtonEventArgs e)
        {
            // The clicked element's DataContext must be a TemplateModel from the bound template
            // list; only its content is sent.
            TemplateModel templateModel = ((FrameworkElement)sender).DataContext as TemplateModel;
            //txtContent显示模板
            Delegate_Text.Send = templateModel.content;
        }
    }
}
