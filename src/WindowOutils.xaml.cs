/*
 * Opens a tools window whose text blocks launch an action when the mouse is released on them.
 */
using System.Windows;
using System.Windows.Input;

namespace RapidTools
{
    public partial class WindowOutils : Window
    {
        private ClassOutils Outils = new ClassOutils();

        public WindowOutils()
        {
            InitializeComponent();
        }

        private void TextBlockApplis_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The clicked block's own text is the argument to Run.
            Outils.Run(((System.Windows.Controls.TextBlock)sender).Text);
        }
    }
}
