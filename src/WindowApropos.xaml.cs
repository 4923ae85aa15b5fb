/*
 * Shows the About window, with the running assembly's version under the title.
 */
using System.Reflection;
using System.Windows;

namespace RapidTools
{
    public partial class WindowApropos : Window
    {
        public WindowApropos()
        {
            InitializeComponent();
            TextBlockVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
