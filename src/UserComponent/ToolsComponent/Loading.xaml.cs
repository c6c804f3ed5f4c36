/*
 * Loading overlay view whose only behaviour is replacing the text in tb_text whenever loadingText
 * is called.
 */
using System.Windows;
using System.Windows.Controls;

namespace tts.UserComponent.ToolsComponent
{
    /// <summary>
    /// Loading.xaml 的交互逻辑
    /// </summary>
    public partial class Loading : UserControl
    {
        public Loading()
        {
            InitializeComponent();          
        }
        public async void loadingText(string text) {                  
            this.tb_text.Text = text;
        }
    }
}
