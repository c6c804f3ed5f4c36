/*
 * Stand-in for the HandyControl WPF control library, which no registry here serves. It holds only
 * what the program's XAML uses: hc:ScrollViewer, here a plain WPF ScrollViewer, and the XAML
 * namespace that maps the hc: prefix to it.
 */
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    public class ScrollViewer : System.Windows.Controls.ScrollViewer
    {
    }
}
