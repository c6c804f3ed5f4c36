/*
 * Loading indicator for login whose code only loads its markup, adding no behavior.
 */
using System.Windows.Controls;

namespace tts.UserComponent
{
    /// <summary>
    /// LoadingLogin.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingLogin : UserControl
    {
        public LoadingLogin()
        {
            InitializeComponent();
        }
    }
}
