/*
 * Dialog with a close button, whose hyperlinks open outside the application.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
namespace CalriNia.Views
{
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute passes the address to the operating system's default handler.
            // Marking the event handled keeps the window from acting on it as well.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }
    }
}
